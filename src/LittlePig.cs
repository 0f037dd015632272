/*
 * Runs the per-frame behaviour of a little pig while it feeds from the parent pig, rolls or is
 * tickled, wakes from hibernation, turns, stands, walks, runs, dashes and sleeps. Most branches
 * move the pig by Time.deltaTime-scaled steps, then wait until the current sprite animation has
 * finished before choosing the next animation or state. They share _feed_state, _rolling_state,
 * _stay_state, the face-direction pair _face_dir/_to_face_dir, _target and the forced target
 * _force_target. Several handlers end by calling SetNextBehavior, StartFeed or ArrivalTarget to
 * move to another state.
 */
using UnityEngine;

public partial class LittlePig : Pig
{
//--------------------------------------------------------
//授乳中の食事のし方
//--------------------------------------------------------
	protected
	void	OnFeed(){
		// Start of a feed: while the pre-latch animation plays, the nose top is pulled toward this
		// pig's teat position at twice walk speed. For example, a walk speed of 100 at 60 fps
		// moves it about 3.3 units per frame.
		if(_feed_state == eFEED_STATE.START_FEED){																//飲み始め
			if(_sprite.AnimationCheckPlay() == true){	//飲む前のパク途中
				float move = _walk_speed*2.0f*Time.deltaTime;														//速度設定
				DoMoveTowardsForParts(PartsPos(ePARTS.NOSE_TOP), _parent_pig._boobs.GetBoobsCorrectPosition(_feed_pos), move);
			}else{
				// Once the start animation ends, the pig faces its side and either begins steady
				// feeding or lets ChgFeedAnimation decide whether a turn or a change of suck
				// position comes first.
				Utils.TurnTo(_side, transform);
				// A _collider_count of zero goes straight to continue_feeding, which switches
				// _feed_state to FEEDING.
				if(_collider_count==0){
					continue_feeding();
				}else{
					ChgFeedAnimation();
				}
				// The happiness event fires on the frame the start animation ends, with its point
				// value read from node 16 of this character's data.
				if(d.opening==0){
					Log("Yummiy milk!");
					_pm._hm.TimesOccurHappy(d.character[DATA_ID].node[16].data[0].point, "Yummy milk!!\n");
				}
			}
		}else if(_feed_state == eFEED_STATE.FEEDING){															//飲んでいる状態
			// While feeding, the nose is drawn back only when it is more than 1.5 units from the
			// teat and no specific-feed animation is running. The speed is a fixed 50 units per
			// second, independent of _walk_speed.
			if(Vector2.Distance(_parent_pig._boobs.GetBoobsCorrectPosition(_feed_pos), PartsPos(ePARTS.NOSE_TOP))>1.5f && !_specific_feeding){		//口が離れていたらおっぱいに前進
				float move = 50.0f*Time.deltaTime;																//基本スピード設定
				DoMoveTowardsForParts(PartsPos(ePARTS.NOSE_TOP), _parent_pig._boobs.GetBoobsCorrectPosition(_feed_pos), move);
			}

			if(_sprite.AnimationCheckPlay() == true){															//アニメ中
			}else{

				// Same branching as the start of a feed, repeated each time a feeding loop
				// animation finishes.
				if(_collider_count==0){
					continue_feeding();
				}else{
					ChgFeedAnimation();
				}
				if(ParentPig.Tag(ParentPig.eFEED.TAG_TROUBLE, _parent_pig._feed_state)==true){			//あまり飲んでくれてない?
					// Random.Range(0, 20) returns 0 to 19, so the unpleasant bubble has a 1-in-20
					// chance per finished loop, and only when no bubble is already visible.
					if(_feelings._visible==false && UnityEngine.Random.Range(0, 20)==1){								//怒る確率
						_feelings.FeelingsUnpleasant(_direction, 1);									//ふきだしで怒る
					}
				}else{
					if(d.opening==0) SetFeelingHeart(1, 20);								//嬉しい
				}
			}
		}else if(_feed_state == eFEED_STATE.PUSHED){														//押された
			// While pushed, the current frame is stored in _pushed_frame and the nose creeps back
			// at 20 units per second. When the push animation ends, the frame is reset to 0,
			// feeding resumes and ChgFeedAnimation re-checks the feed motion.
			if(_sprite.AnimationCheckPlay()){
				_pushed_frame = GetFrameNow(_sprite);
				float move = 20.0f*Time.deltaTime;
				DoMoveTowardsForParts(PartsPos(ePARTS.NOSE_TOP), _parent_pig._boobs.GetBoobsCorrectPosition(_feed_pos), move);
			}else{
				_pushed_frame = 0;
				_feed_state = eFEED_STATE.FEEDING;
				ChgFeedAnimation();
			}
		}
	}

//--------------------------------------------------------
//クロール、よつんばい中(遊び中）
//--------------------------------------------------------
	public
	void	OnRolling(){
		// The position moves toward _target every frame in all rolling states, end states
		// included.
		transform.localPosition = Vector2.MoveTowards(transform.localPosition, _target, _rolling_speed*1.0f*Time.deltaTime);		//速度設定

		if(_rolling_state == eROLLING_STATE.ROLLING){
			if(_sprite.AnimationCheckPlay() == false){
				// A plain tumble ends as soon as its single animation finishes, after a happiness
				// event from node 14.
				_pm._hm.TimesOccurHappy(d.character[DATA_ID].node[14].data[1].point, "Tumble!\n");
				FinishedRolling();
			}
		}else if(_rolling_state == eROLLING_STATE.CLOUCHY_START){
			if(_sprite.AnimationCheckPlay() == false){
				// The crouch continues only while the object in _geton_obj still points back at
				// this pig. If it is null or holds something else, the crouch-end animation starts
				// instead.
				if(_geton_obj == null || _geton_obj._geton_obj != this){
					_rolling_state = eROLLING_STATE.CLOUCHY_END;										//アニメ中にくすぐるのをやめた
					SetClouchyEndAnimation();
				}else{
					SetClouchyAnimation();
				}
			}
		}else if(_rolling_state == eROLLING_STATE.CLOUCHY_END){
			if(_sprite.AnimationCheckPlay() == false){													//アニメ中にくすぐるのをやめた
				FinishedRolling();
			}
		}else if(_rolling_state == eROLLING_STATE.ROLLING_LONGER_START){
			if(_sprite.AnimationCheckPlay() == false){
				_rolling_state = eROLLING_STATE.ROLLING_LONGER;
				// _rolling_longer_type 1 selects the creeping animation and 2 the turning one,
				// with _rolling_dir supplying the three turn parameters.
				if(_rolling_longer_type == 1){
					SetRollingLongerAnimation(_rolling_creep_side);
				}else if(_rolling_longer_type == 2){
					SetRollingTurnLongerAnimation(_rolling_dir[0], _rolling_dir[1], _rolling_dir[2], _rolling_long_turn_speed);
				}
			}
		}else if(_rolling_state == eROLLING_STATE.ROLLING_LONGER){
			if(_sprite.AnimationCheckPlay() == false){
				// The long roll repeats while something is still on the pig and the stay state is
				// not GET_OFF. Otherwise the matching end animation is played.
				if(_geton_obj != null && _stay_state != ExObject.eSTAY.GET_OFF){							//くすぐられてる状態
					if(_rolling_longer_type == 1){
						SetRollingLongerAnimation(_rolling_creep_side);
					}else if(_rolling_longer_type == 2){
						SetRollingTurnLongerAnimation(_rolling_dir[0], _rolling_dir[1], _rolling_dir[2], _rolling_long_turn_speed);
					}
				}else{
					_rolling_state = eROLLING_STATE.ROLLING_LONGER_END;										//いつの間にかくすぐるのをやめた
					if(_rolling_longer_type == 1){
						SetRollingLongerEndAnimation(_rolling_to, _rolling_creep_side);
					}else if(_rolling_longer_type == 2){
						SetRollingTurnLongerEndAnimation(_rolling_dir[0], _rolling_dir[1], _rolling_dir[2], _rolling_long_turn_speed);
					}
				}
			}
		}else if(_rolling_state == eROLLING_STATE.ROLLING_LONGER_END){								//遊び終了
			if(_sprite.AnimationCheckPlay() == false){
				FinishedRolling();
			}
		}else{																								//え!?
			// Any rolling state not matched above, including NONE, ends rolling at once.
			FinishedRolling();
		}
	}

	/// <summary>
	/// Resets rolling and climb state and clears _target to zero. If the parent is feeding, a
	/// forced target is placed 50 to 99 units away (the int overload of Random.Range excludes 100),
	/// along the angle Utils.GetAngle gives for the parent and this pig.
	/// </summary>
	void	FinishedRolling(){
		_rolling_state = eROLLING_STATE.NONE;
		_climb = false;				//登っていた状態も終わり
		_climb_button = null;

		_target = Vector2.zero;
		if(_parent_pig._state == eSTATE.FEED){
			float angle;
			angle = Utils.GetAngle(_parent_pig.transform.localPosition, transform.localPosition);
			_force_target.Set(Utils.GetPosFromDistanceAndAngle(transform.localPosition, UnityEngine.Random.Range(50, 100), angle), Utils.ePURPOSE.NONE);
			_chase_pig = 11;
		}
		Utils.TurnTo(_side, transform);		//反対側に移動したあとにとおりがかるとターンがおかしくなるので向きを戻す

		// Parts visibility is restored before SetNextBehavior chooses what follows.
		SetPartsHideDefault();
		SetNextBehavior();
	}

//--------------------------------------------------------
//授乳モーションを変える
//--------------------------------------------------------
	void	ChgFeedAnimation(){
		// Clears both animation flags, then asks the parent's boobs for the motion that fits the
		// current direction, side and feed position.
		_turn_animation = false;
		_specific_feeding = false;

		Boobs.sFeedMotion feed_motion = _parent_pig._boobs.GetFeedMotion(_direction, _side, _feed_pos);
		if(_feed_type == Boobs.eFEED_TYPE.NORMAL){						//Cポジションに移行するとき
			// For NORMAL feeding, a body turn is needed when the direction differs, or when the
			// side differs and the target direction is neither UPWARD nor DOWNWARD. The new
			// direction and side come from Utils.GetNextToTargetFeed.
			if(	feed_motion.dir != _direction ||										//からだの向きを変えなければならならい
				(feed_motion.side != _side && 											//向きが変わらないときは、feed_motion.sideの判定をしない
				 feed_motion.dir != ExObject.eDIR.UPWARD && feed_motion.dir != ExObject.eDIR.DOWNWARD)){		//上を向いているときは左右の判定をしない
				Utils.sMigration migra = Utils.GetNextToTargetFeed(_direction, _side, new Utils.sMigration(feed_motion.dir, feed_motion.side));
				SetDirection(migra.dir, migra.side);

				if(migra.dir == ExObject.eDIR.UPWARD || migra.dir == ExObject.eDIR.DOWNWARD){
					_side = ExObject.eSIDE.LEFT;		//上を向いているときは左右の判定をしていないので、ここで左右を決める
				}

				// These two transitions flip the scale directly instead of playing a turn.
				if(_prev_direction == ExObject.eDIR.UPWARD && _prev_side == ExObject.eSIDE.RIGHT && _direction == ExObject.eDIR.UPWARD){
					Utils.TurnTo(_side, transform);					//左右スケール転換はターンしていないように見えるので、テレっと変える
				}else if(_prev_direction == ExObject.eDIR.DOWNWARD_SIDE && _prev_side == ExObject.eSIDE.RIGHT && _direction == ExObject.eDIR.DOWNWARD){
					Utils.TurnTo(_side, transform);					//左右スケール転換はターンしていないように見えるので、テレっと変える
				}

				_feed_type  = Boobs.eFEED_TYPE.NORMAL;
				float speed = 1.0f;
				SetPartsHideFeed();
				SetFeedTurnAnimation(speed);								//からだの向きを変えなければならならい
				SetFeedCollider();
				// Returning here skips the feed-position check below while the turn animation
				// runs.
				return ;
			}
		}

		if(feed_motion.type != _feed_type){							//吸う位置が違う
			if(_collider_count == 0){									//吸っている途中なら（押されていたりとかしていると吸っている途中じゃなくてもここまで来る）
				continue_feeding();
			}else{
				Boobs.eFEED_TYPE from = _feed_type;
				// Going from NORMAL straight to B is replaced by A, so B is entered only from a
				// type other than NORMAL.
				if(from == Boobs.eFEED_TYPE.NORMAL && feed_motion.type == Boobs.eFEED_TYPE.B)
					feed_motion.type = Boobs.eFEED_TYPE.A;
				_side      = feed_motion.side;
				_feed_type = feed_motion.type;
				if(_feed_type != Boobs.eFEED_TYPE.NORMAL){
					// The sprite is mirrored toward the new side, except when facing UPWARD or
					// DOWNWARD.
					if(_direction != ExObject.eDIR.UPWARD && _direction != ExObject.eDIR.DOWNWARD){
						Utils.TurnTo(_side, transform);						//上を向いているとき以外、反対側を向けるときはターン
					}
					// NORMAL to A uses the start animation; every other change uses the change
					// animation with the old type and sets _turn_animation.
					if(from == Boobs.eFEED_TYPE.NORMAL && feed_motion.type == Boobs.eFEED_TYPE.A){
						float speed = 1.0f;
						SetPartsHideFeed();
						SetFeedTypeStartAnimation(speed);						//吸い方が変わる
					}else{
						float speed = 1.0f;
						SetPartsHideFeed();
						SetFeedChgAnimation(speed, from);						//吸い方を変えなければならならい
						_turn_animation = true;
					}
				}
				SetFeedCollider();
			}
		}else{
			continue_feeding();
		}
	}

	void	continue_feeding(){
	// The speed is a random float from 1.5 to 2.0, so repeated feeding loops vary in pace.
	float speed;

		_feed_state = eFEED_STATE.FEEDING;
		speed = UnityEngine.Random.Range(1.5f, 2.0f);

		// NORMAL feeding uses the default parts and plain feed animation; A and B use the
		// feed-type parts and animation.
		if(_feed_type == Boobs.eFEED_TYPE.NORMAL){
			SetPartsHideDefault();
			SetFeedAnimation(speed);
		}else{
			SetPartsHideFeed();
			SetFeedTypeAnimation(speed);
		}

		Utils.TurnTo(_side, transform);				//おっぱい変わってすぐはターン
	}

	protected
	void	OnHiber(){
		// Acts only when _hiber_to_stand is set and the upper sprite animation has ended. It then
		// returns to STAY facing front, clears the flag and calls UnlockCallback.
		if(_hiber_to_stand == true && _upper_sprite.AnimationCheckPlay()==false){
			_state = ExObject.eSTATE.STAY;
			_face_dir = PigAnimation.eFACE_DIR.FRONT;
			SetNextBehavior();
			_hiber_to_stand = false;
			_pm._status.UnlockCallback();			//オリから出してもよい
		}
	}

	protected override
	void	OnTurn(){
		// When not feeding and not on a button, the pig drifts toward _target at 0.3 times walk
		// speed. After RUN or DASH the step is also scaled by _tracking_walk_speed.
		if(_feed_state == eFEED_STATE.NONE && _climb_button == null){							//ターン
			if(_prev_state == ExObject.eSTATE.RUN || _prev_state == ExObject.eSTATE.DASH){
				transform.localPosition = Vector2.MoveTowards(transform.localPosition, _target, _walk_speed*0.3f*Time.deltaTime*_tracking_walk_speed);		//走ってきたとき、なんか歯止めが利かず親豚の目の前を通らずに写真の後ろに消えていくので歩きモードにする
			}else{
				transform.localPosition = Vector2.MoveTowards(transform.localPosition, _target, _walk_speed*0.3f*Time.deltaTime);
			}
		}else if(_feed_state == eFEED_STATE.GOTO_BOOBS && _force_target.boobs!=Boobs.ePOS.IGNORE && _climb_button==null){
			// While the feed pose is being adjusted, the nose snaps toward position at 1000 units
			// per second. Otherwise the body drifts only when the forced target is within 30 units
			// of the nose.
			if(_adjust_feed_pose == true){												//授乳のポーズを修正する
				float move = 1000f*Time.deltaTime;												//基本スピード設定
				MoveTowardsForParts(Pig.ePARTS.NOSE, move);
			}else if(_force_target.Distance(PartsPos(Pig.ePARTS.NOSE)) < 30){
				float move = _walk_speed*1f*Time.deltaTime;												//基本スピード設定
				transform.localPosition = Vector2.MoveTowards(transform.localPosition, _target, _walk_speed*0.3f*Time.deltaTime*_tracking_walk_speed);
			}
			// When the turn animation ends, arrival is assumed during pose adjustment and checked
			// otherwise. On arrival feeding starts and the generic turn ending below is skipped.
			if(_sprite.AnimationCheckPlay() == false){
				OnTurnSetFaceDir();
				bool arrival = false;
				if(_adjust_feed_pose == true){										//授乳のポーズを修正する
					arrival = true;
					Log("_adjust_feed_pose == true");
				}else{
					ArrivalForceTarget(out arrival);
				}
				if(arrival == true){
					StartFeed();
					return;
				}
			}
		}
		SetTurnCollider();

		// A turn that ended without a feed arrival faces the side and pins _target to the current
		// position so no further drift happens. An unfinished pose adjustment releases the teat
		// and drops the forced target before the next behavior.
		if(_sprite.AnimationCheckPlay() == false){
			Utils.TurnTo(_side, transform);

			OnTurnSetFaceDir();
			_target = transform.localPosition;
			if(_adjust_feed_pose == true){						//授乳のポーズを調整していた
				Log("_adjust_feed_pose == true : non feeding");
				_adjust_feed_pose = false;
				_parent_pig._boobs.ReleaseBoobs(_feed_pos);
				_force_target.Ignore();
			}
			SetNextBehavior();
		}
	}

	protected override
	void	OnStay(){
		//----吸い付きに向かっている状態----------------------------
		if(_feed_state == eFEED_STATE.GOTO_BOOBS){
			// Checks run in order: feed arrival, then climb get-off, then table get-off. Each one
			// returns early if it handled the frame.
			bool just;																			//目的地ジャスト到着
			ArrivalForceTarget(out just);
			if(just == true){
				StartFeed();
				return;
			}
		}

		//----自分から登っていってるとき----------------------------
		if(_climb == true){
			if(	_stay_state==ExObject.eSTAY.NONE || _stay_state==ExObject.eSTAY.STRUGGLE || _stay_state==ExObject.eSTAY.SITTING){
				if(ClimbGetOff(_direction, _side)==true){
					return;
				}
			}
		}

		//----テーブルに登ってる時----------------------------
		if(_climb_button != null){
			if(	_stay_state==ExObject.eSTAY.NONE || _stay_state==ExObject.eSTAY.STRUGGLE  || _stay_state==ExObject.eSTAY.SITTING){
				if(ClimbButtonGetOff()==true){
					return;
				}
			}
		}

		//----通常立っている状態----------------------------
		if(_stay_state == ExObject.eSTAY.NONE){					//アセスメント
			if(_sprite.AnimationCheckPlay() == false){
				// Each finished animation uses up one of _play_count. At zero, pending adjusted
				// moves are tried in priority order: turn, walk, run, sitting.
				if(_play_count != 0){
					_play_count--;
					// With no reserved state, the face direction is updated before the animation
					// is chosen. With a reserved state it is updated afterwards, so the change
					// animation starts from the old face.
					if(_reserved_state == ExObject.eSTATE.NONE){
						if(_to_face_dir != PigAnimation.eFACE_DIR.MAX){
							_face_dir = _to_face_dir;
							_to_face_dir = PigAnimation.eFACE_DIR.MAX;
						}else{
							_to_face_dir = SetStayNextFaceDir(_face_dir);		//ずっとその状態なら　次の顔向きを決める
						}
					}
					
					if(_to_face_dir == PigAnimation.eFACE_DIR.MAX || _to_face_dir == _face_dir){		//ひっかきチャンス！目的地もターンもなければ引っ掻けるかも
						// A scratch is possible only when no face change is pending. When
						// IsMaster(DATA_ID, 14, 0) is true, an extra 1-in-4 roll (Range(0, 4)==1)
						// must also pass.
						if((d.IsMaster(DATA_ID, 14, 0)==false || UnityEngine.Random.Range(0, 4)==1) && IsPossibleToScratch(_face_dir)==true){	//おしりふき期はひっかきの確率が低くなる
							BetweenDoScratch();
						}else if(IsMasterJump()==true && _face_dir == PigAnimation.eFACE_DIR.FRONT && UnityEngine.Random.Range(0, 10)==1){											//運動にガッツ！
							SetPlayfulType2Animation();
						}else if(d.born[0]==1 && UnityEngine.Random.Range(0, 5)==1){
							StartPlayful();					//体操
						}else{
							SetStayAnimation(_direction, _face_dir);		//きをつけしたまま立ち続ける
						}
					}else{
						SetStayChgAnimation(_direction, _face_dir, _to_face_dir);		//立っているポーズ切り替え
					}
					if(_reserved_state != ExObject.eSTATE.NONE){
						if(_to_face_dir != PigAnimation.eFACE_DIR.MAX){
							_face_dir = _to_face_dir;
							_to_face_dir = PigAnimation.eFACE_DIR.MAX;
						}
					}
				}else{			//----動き変えます----
					if(_to_face_dir != PigAnimation.eFACE_DIR.MAX){
						_face_dir = _to_face_dir;
					}
					if(_adjust_turn_migration.dir != ExObject.eDIR.IGNORE){							//立っている状態から向き合わせターンをするとき
						StartTurn(_adjust_turn_migration);
					}else if(_adjust_walk_face_dir != PigAnimation.eFACE_DIR.MAX){			//あるいてるとき
						_adjust_walk_face_dir = PigAnimation.eFACE_DIR.MAX;
						StartWalk();
					}else if(_adjust_run_face_dir != PigAnimation.eFACE_DIR.MAX){			//走ってるとき
						_adjust_run_face_dir = PigAnimation.eFACE_DIR.MAX;
						StartRun();
					}else if(_adjust_sitting_face_dir != PigAnimation.eFACE_DIR.MAX){		//座っているとき
						_adjust_sitting_face_dir = PigAnimation.eFACE_DIR.MAX;
						StartSitting();
					}else{
						_to_face_dir = PigAnimation.eFACE_DIR.MAX;
						SetNextBehavior();
					}
				}
			}else{
				// While an animation still plays, a failed OnStayChkContinue cancels the remaining
				// play count and moves the pig off the parent.
				if(OnStayChkContinue()==false){
					_play_count = 0;
					DoAvoidParent();							//重なっているので落ちる
				}
			}
		}else if(_stay_state == ExObject.eSTAY.STRUGGLE){		//もがき
			if(_sprite.AnimationCheckPlay() == false){
				// Clearing the turn migration stops a struggle that ended facing the other way
				// from triggering a turn back.
				_adjust_turn_migration.dir = ExObject.eDIR.IGNORE;				//もがいて反対側を向いたときに反対側ターンして振り返らないようにする
				_stay_state = ExObject.eSTAY.NORMAL;
				SetStayAnimation(_direction, _face_dir);				//きをつけしたまま立ち続ける
			}
		}else if(Tag(ExObject.eSTAY.TAG_PLAYFUL, _stay_state)==true){	//以下はループするのでアニメが終わったら配置結果に戻る
			OnStayPlayful();
		}else if(Tag(ExObject.eSTAY.TAG_GRAB, _stay_state)==true){
			OnStayGrab();
		}else if(Tag(ExObject.eSTAY.TAG_SITTING, _stay_state)==true){
			OnStaySitting();
		}else if(Tag(ExObject.eSTAY.TAG_LOOKIN, _stay_state)==true){
			OnStayLookin();
		}else if(Tag(ExObject.eSTAY.TAG_GETON, _stay_state)==true){
			// Climbing onto the parent takes priority, then a box the pig has entered, then any
			// other get-on state.
			if(_climb == true){
				OnStayGetOnParent();				//親豚に登ります
			}else if(_enter_box != null){
				OnStayEnterBox();					//入った下駄箱を出たり入ったりします
			}else{
				OnStayGetOn();						//何かに捕まっていた
			}
		}
	}

	protected
	virtual
	bool	OnStayChkContinue(){
		
		// Returns false only when a core collision is flagged while the pig is not climbing.
		if(_core_collision==true && _climb==false){
			return false;		//配置停止して、壁を素通りしたり親豚から落ちていた
		}
		return	true;
	}

//--------------------------------------------------------
//いろんなさんぽ
//--------------------------------------------------------
	protected override
	void	OnWalk(){
		//----登っている状態----------------------------
		if(_climb == true && ClimbGetOff(_direction, _side)==true){
			return;
		}
		//----テーブルに登ってる時----------------------------
		if(_climb_button != null && ClimbButtonGetOff()==true){
			return;
		}

		//----さんぽ移動----------------------------
		if(IsValidMove()==true){
			// Walking uses 0.8 times walk speed; running and dashing use 1.4.
			float move = _walk_speed*0.8f*Time.deltaTime;								//速度設定
			MoveTowards(move);
		}

		//----さんぽ処理----------------------------
		bool just;																			//目的地ジャスト到着
		// An exact arrival at the feed target starts feeding. Otherwise, on an ordinary arrival or
		// within 0.01 units of _target, the position is snapped only when ArrivalForceTarget
		// reported no arrival.
		bool arrival = ArrivalForceTarget(out just);
		if(just == true){
			StartFeed();
		}else if(arrival==true || Vector2.Distance(transform.localPosition, _target) <= 0.01f){
			if(_to_face_dir != PigAnimation.eFACE_DIR.MAX){
				_face_dir = _to_face_dir;
			}
			if(arrival == false){
			//目的地ぴったりにいるのに気にせず移動処理しているので目的地にぴったり置く
				transform.localPosition = _target;
			}
			ArrivalTarget();
		}else if(_sprite.AnimationCheckPlay()==false){
			_on_walk_scratch = false;
			PigAnimation.eFACE_DIR	prev_dir = _face_dir;
			PigAnimation.eFACE_DIR	to_dir = _to_face_dir;
			if(to_dir != PigAnimation.eFACE_DIR.MAX){
				_face_dir = _to_face_dir;
			}
			// If the next face direction equals the current one, it is cleared to MAX so the plain
			// walk animation plays instead of a change animation.
			_to_face_dir = SetWalkNextFaceDir(to_dir);		//次の顔向きを決める
			if(_to_face_dir == _face_dir)	_to_face_dir = PigAnimation.eFACE_DIR.MAX;
			if(_to_face_dir == PigAnimation.eFACE_DIR.MAX){
				// The start frame depends on the previous and pending face directions, so the walk
				// continues smoothly after a face change.
				int		frame = GetWalkChgFrame(_direction, prev_dir, to_dir);
				if(d.IsMaster(DATA_ID, 14, 0)==false || UnityEngine.Random.Range(0, 4)==1){	//おしりふき期はひっかきの確率が低くなる
					if(IsPossibleToScratch(_face_dir)==true){
						BetweenDoScratch();
						// A successful scratch returns without a walk animation; _on_walk_scratch
						// marks that the walk resumes afterwards.
						_on_walk_scratch = true;		//向きは変えられないが引っ掻ければさんぽに戻る
						return;
					}
				}
				SetWalkAnimation(_direction, _face_dir, frame);
			}else{
				SetWalkChgAnimation(_direction, _face_dir, _to_face_dir);
			}
		}else{
			if(OnStayChkContinue()==false){					//配置によって立ち止まる
				// A forced target that is a teat is kept when the pig stops; any other forced
				// target is dropped.
				if(_force_target.boobs==Boobs.ePOS.IGNORE){	//おっぱいは止まった位置でだまってて
					_force_target.Ignore();
				}
				DoAvoidParent();							//重なっているので落ちる
			}
		}
	}

//--------------------------------------------------------
//走る
//--------------------------------------------------------
	protected override
	void	OnRun(){
		//----登っている状態----------------------------
		if(_climb == true && ClimbGetOff(_direction, _side)==true){
			return;
		}
		//----テーブルに登ってる時----------------------------
		if(_climb_button != null && ClimbButtonGetOff()==true){
			return;
		}

		//----走る移動----------------------------
		if(IsValidMove()==true){
			float move = _walk_speed*1.4f*Time.deltaTime;								//速度設定
			MoveTowards(move);
		}

		//----走る処理----------------------------
		bool just;																			//目的地ジャスト到着
		bool arrival = ArrivalForceTarget(out just);
		if(just == true){
			StartFeed();
		}else if(arrival==true){
			ArrivalTarget();
		}else if(Vector2.Distance(transform.localPosition, _target) <= 0.01f){
			transform.localPosition = _target;
			ArrivalTarget();
		}else if(_sprite.AnimationCheckPlay()==false){
			_on_walk_scratch = false;
			PigAnimation.eFACE_DIR	to_dir = SetRunNextFaceDir();							//次の顔向き
			if(to_dir!=PigAnimation.eFACE_DIR.MAX && _face_dir != to_dir){
				SetRunChgAnimation(_direction, _face_dir, to_dir);
				_face_dir = to_dir;			//ターンのアニメが終わったら、向きが変わっている
			}else{
				SetRunAnimation(_direction, _face_dir);
			}
		}else{
			if(OnStayChkContinue()==false){					//配置によって立ち止まる
				if(_force_target.boobs==Boobs.ePOS.IGNORE){	//おっぱいは止まった位置でだまってて
					_force_target.Ignore();
				}
				DoAvoidParent();							//重なっているので落ちる
			}
		}
	}

//--------------------------------------------------------
//ダッシュで走る
//--------------------------------------------------------
	protected
	void	OnDash(){
		//----登っている状態----------------------------
		if(_climb == true && ClimbGetOff(_direction, _side)==true){
			return;
		}
		//----テーブルに登ってる時----------------------------
		if(_climb_button != null && ClimbButtonGetOff()==true){
			return;
		}

		//----ダイビング！----------------------------
		if(_feed_go_boobs_state == eFEED_GO_BOOBS_STATE.DIVE){
			OnDashDiving();
			return;
		}

		//----ぶったおれ中----------------------------
		if(_feed_go_boobs_state != eFEED_GO_BOOBS_STATE.NONE){
			OnDashGetOn();
			return;
		}

		//----ダッシュで走る移動----------------------------
		if(IsValidMove()==true){
			float move = _walk_speed*1.4f*Time.deltaTime;								//速度設定
			MoveTowards(move);
		}

		//----ダッシュで走る処理----------------------------
		bool just;																			//目的地ジャスト到着
		bool arrival = ArrivalForceTarget(out just);
		if(just == true){
			StartFeed();
		}else if(arrival==true){
			ArrivalTarget();
		}else if(Vector2.Distance(transform.localPosition, _target) <= 0.01f){
			ArrivalTarget();					//あそぶ or つかまる
		}else if(_sprite.AnimationCheckPlay()==false){
			_on_walk_scratch = false;
			// A zero forced-target position leaves dist at 9999, so the random face change below
			// can still happen.
			float dist = 9999f;
			if(_force_target.pos != Vector2.zero){
				dist = _force_target.Distance(PartsPos(Pig.ePARTS.NOSE));
			}
			// When farther than 10 units, there is a 1-in-10 chance (Range(0, 10)==3) of a face
			// change. From FRONT it tries FRONT_L with even odds if that is mastered, else FRONT_R
			// if that is mastered. Any other face direction turns back to FRONT.
			if(dist > 10 && UnityEngine.Random.Range(0, 10)==3){
				PigAnimation.eFACE_DIR	to_dir = PigAnimation.eFACE_DIR.FRONT;
				if(_face_dir == PigAnimation.eFACE_DIR.FRONT){												//１１目的目的地に着くまでは前方面斜め向きはゆるい
					if(d.IsMaster(DATA_ID, RUN_FR, d.FaceToID(PigAnimation.eFACE_DIR.FRONT_L))==true && UnityEngine.Random.Range(0, 2)==0){
						to_dir = PigAnimation.eFACE_DIR.FRONT_L;
					}else if(d.IsMaster(DATA_ID, RUN_FR, d.FaceToID(PigAnimation.eFACE_DIR.FRONT_R))==true){
						to_dir = PigAnimation.eFACE_DIR.FRONT_R;
					}
				}
				if(_face_dir != to_dir){
					SetDashChgAnimation(_direction, _face_dir, to_dir);
				}else{
					SetDashAnimation(_direction, _face_dir);
				}
				_face_dir = to_dir;			//ターンのアニメが終わったら、向きが変わっている
			}else{
				// Near a teat the face is forced to FRONT. For example, a nose 8 units from the
				// teat skips the random change and dashes facing front.
				if(_force_target.boobs!=Boobs.ePOS.IGNORE && dist < 10){			//１１目的目的地に着くまでは前方面斜め向きはゆるい
					_face_dir = PigAnimation.eFACE_DIR.FRONT;
				}
				SetDashAnimation(_direction, _face_dir);
			}
		}else{
			if(OnStayChkContinue()==false){					//配置によって立ち止まる
				if(_force_target.boobs==Boobs.ePOS.IGNORE){	//おっぱいは止まった位置でだまってて
					_force_target.Ignore();
				}
				DoAvoidParent();							//重なっているので落ちる
			}
		}
	}

	protected override
	void	OnSleep(){
		// While deeply asleep, each finished animation with no bubble showing has a 1-in-2 chance
		// of a bubble. base.OnSleep runs on every call.
		if(_sleep_state==eSLEEP.SLEEPING && _sprite.AnimationCheckPlay()==false && _feelings._visible==false){
			if(UnityEngine.Random.Range(0, 2)==0){		//熟睡中の鼻ちょうちん確率
				_feelings.FeelingsBubble(_direction, 2);
			}
		}
		base.OnSleep();
	}
}
