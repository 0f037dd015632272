/*
 * Runs a baby pig's per-frame behaviour while it plays on a partner, dives or climbs toward a
 * mother's teat, and checks its path for obstacles. OnStayGrab steps through _stay_state
 * (GRAB_START, GRAB or GRAB_WALK, GRAB_END) using _playful_obj and _target. OnDashDiving and
 * OnDashGetOn both call ArrivalForceTarget and share _force_target, _feed_pos and
 * _feed_go_boobs_state with GoToBoobsCreepOrTurn. ChkCollision takes a parent distance, such as
 * one from GetParentRayDis, and casts rays along a candidate move, first at the parent, then at
 * siblings, then at other layers.
 */
using UnityEngine;


public partial class LittlePig : Pig {

	/// <summary>
	/// 何かに捕まった・停止している場合の処理
	/// </summary>
	void OnStayGrab() {
		// If the partner is gone in any state other than GRAB_END, play is aborted and the pig
		// heads 10 units out along the angle Utils.GetTurnAngle gives for its current facing.
		if( _stay_state != eSTAY.GRAB_END && _playful_obj == null ) {
			SetGrabEndAnimation();
			_stay_state = eSTAY.GRAB_END;
			float angle = Utils.GetStandardAngle( _direction, _side );
			_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 10f, Utils.GetTurnAngle( angle ) );
		}
		else if( _stay_state == eSTAY.GRAB_START ) {
			// The part chosen by _climb is only tested for contact; the move itself always drags
			// the shoulder.
			ePARTS parts = _climb ? ePARTS.BACK_SHOULDER : ePARTS.SHOULDER;
			float delta = 30f * Time.deltaTime;

			// 目的地が遊び相手の足の裏だったら動かない
			if( !_playful_obj._collider.GetComponent<Collider2D>().OverlapPoint( PartsWorldPos( parts ) ) ) {
				// Moves at 30 units per second, so the shoulder slides toward the partner until
				// the tested part lies inside the partner's collider.
				DoMoveTowardsForParts( PartsPos( ePARTS.SHOULDER ), _playful_obj.LocalPosition(), delta );
			}

			// 到着したら動きを止める & Play で ちゃんと乗る
			if(!_sprite.AnimationCheckPlay()) {
				bool overlap = false;
				Vector3[] pos = { PartsWorldPos( ePARTS.NOSE ), PartsWorldPos( ePARTS.FACE ) };
				if( Utils.OverlapPoint( _playful_obj._collider.GetComponent<Collider2D>(), pos ) ) {
					// For a partner whose no is 10, a nose or face hit counts only while
					// _parent_pig is sitting or sleeping; any other partner counts on any hit.
					if( _playful_obj.no == 10 ) {
						if( _parent_pig._state == eSTATE.STAY && _parent_pig._stay_state == eSTAY.SITTING ) {			// 親の気絶
							overlap = true;
						}
						else if( _parent_pig._state == eSTATE.SLEEP && _parent_pig._sleep_state == eSLEEP.SLEEPING ) {	// 親が眠っていた
							overlap = true;
						}
					}
					else {
						overlap = true;
					}
				}
				if( overlap ) {
					// A resting partner gives GRAB, using the walk animation while the shoulder is
					// not yet over it; a moving partner gives GRAB_WALK.
					if( _playful_obj._state == eSTATE.STAY || _playful_obj._state == eSTATE.SLEEP ) {
						if( !_playful_obj._collider.GetComponent<Collider2D>().OverlapPoint( PartsWorldPos( ePARTS.SHOULDER ) ) ) {
							SetGrabWalkAnimation();
						}
						else {
							SetGrabAnimation();
						}
						_stay_state = eSTAY.GRAB;
					}
					else {
						SetGrabWalkAnimation();
						_stay_state = eSTAY.GRAB_WALK;
					}
				}
				else {
					SetGrabEndAnimation();
					_stay_state = eSTAY.GRAB_END;
					float angle = Utils.GetStandardAngle( _direction, _side );
					_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 10f, Utils.GetTurnAngle( angle ) );
					// The partner is not grabbed here, so a staying baby partner drops its play
					// count and is queued to dash on its next state change.
					if( _playful_obj.IsLittlePig() ) {
						LittlePig pig = _playful_obj.gameObject.GetComponent<LittlePig>();
						if( pig._state == eSTATE.STAY ) {
						   // 親が起きたのでダッシュに切り替え！
							pig._play_count = 0;
							pig._reserved_state = eSTATE.DASH;
						}
					}
				}
			}
		}
		else if( _stay_state == eSTAY.GRAB || _stay_state == eSTAY.GRAB_WALK ) {
			if( _playful_obj.no == 10 ) {
				// SetFeelingMilk is tried first, and the heart feeling is shown only when it
				// returns false.
				if(!SetFeelingMilk()) {
					SetFeelingHeart( 2, 5 );
				}
			}
			else {
				SetFeelingHeart( 2, 5 );
			}

			bool walk = false;
			// The pig follows the partner at 5 units per second; walk is set only if the position
			// really changed this frame.
			if( _stay_state == eSTAY.GRAB_WALK || !_playful_obj._collider.GetComponent<Collider2D>().OverlapPoint( PartsWorldPos( ePARTS.SHOULDER ) ) ) {
				float delta = 5f * Time.deltaTime;
				Vector3 current = transform.localPosition;

				DoMoveTowardsForParts( PartsPos( ePARTS.SHOULDER ), _playful_obj.LocalPosition(), delta );

				if( current != transform.localPosition ) {
					walk = true;
				}
			}

			// 到着したら動きを止める & Play で ちゃんと乗る
			Vector3[] pos = { PartsWorldPos( ePARTS.NOSE ), PartsWorldPos( ePARTS.FACE ) };
			bool overlap = false;
			// A zero _play_count forces overlap false. Each finished animation lowers the count by
			// one, so a count of 2 allows two cycles, after which play ends on the next frame even
			// mid-animation.
			if( _play_count > 0 && Utils.OverlapPoint( _playful_obj._collider.GetComponent<Collider2D>(), pos ) ) {
				if( _playful_obj.no == 10 ) {
					if( _parent_pig._state == eSTATE.STAY && _parent_pig._stay_state == eSTAY.SITTING ) {			// 親の気絶
						overlap = true;
					}
					else if( _parent_pig._state == eSTATE.SLEEP && _parent_pig._sleep_state == eSLEEP.SLEEPING ) {	// 親が眠っていた
						overlap = true;
					}
				}
				else {
					overlap = true;
				}
			}

			if( overlap ) {
				if( !_sprite.AnimationCheckPlay() ) {
					_play_count -= 1;
					Pig pig = _playful_obj.gameObject.GetComponent<Pig>();
					// Without a Pig component on the partner there is no angle to follow, so the
					// pig stays in a plain GRAB.
					if( !walk || pig == null ) {
						SetGrabAnimation();
						_stay_state = eSTAY.GRAB;
					}
					else if( walk ) {
						// Walking on continues only if the partner's heading, mapped from its
						// _angle, matches this pig's direction and side; otherwise it lets go.
						Utils.sMigration mig_org = Utils.GetMigration( pig._angle );
						if( mig_org.dir == _direction && mig_org.side == _side ) {
							SetGrabWalkAnimation();
							_stay_state = eSTAY.GRAB_WALK;
						}
						else {
							SetGrabEndAnimation();
							_stay_state = eSTAY.GRAB_END;
							float angle = Utils.GetStandardAngle( _direction, _side );
							_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 10f, Utils.GetTurnAngle( angle ) );
						}
					}
				}
			}
			else {
				SetGrabEndAnimation();
				_stay_state = eSTAY.GRAB_END;
				float angle = Utils.GetStandardAngle( _direction, _side );
				// A failed overlap sends the pig a wider 50 units away, against 10 in the other
				// let-go branches.
				_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 50f, Utils.GetTurnAngle( angle ) );
				if( _playful_obj.IsLittlePig() && _playful_obj._state == eSTATE.STAY ) {
					LittlePig pig = _playful_obj.gameObject.GetComponent<LittlePig>();

					// 親が起きたので戻ってダッシュ
					pig._play_count = 0;
					pig._reserved_state = eSTATE.DASH;
				}
			}
		}
		else if( _stay_state == eSTAY.GRAB_END ) {
			int speed = _climb ? 30 : 30;
			// Slides toward the let-go target at 30 units per second while the let-go animation
			// plays.
			transform.localPosition = Vector2.MoveTowards( transform.localPosition, this._target, speed * Time.deltaTime );

			// Once the animation ends, climb and turn adjustment are reset before the next action
			// is picked.
			if(!_sprite.AnimationCheckPlay()) {
				_climb = false;
				_adjust_turn_migration.dir = eDIR.IGNORE;
				_stay_state = eSTAY.NORMAL;

				if( _playful_obj != null ) {
					if( _playful_obj.IsLittlePig() ) {
						// Random.Range with int bounds excludes 5, so this is a 1 in 5 chance of
						// mutual play with a baby partner.
						if( Random.Range( 0, 5 ) == 2 ) {
							LittlePig pig = _playful_obj.gameObject.GetComponent<LittlePig>();
							StartPlayfulEachOther( pig );
						}
						else {
							InitPlayfulObj();
							// In the other branches the pig turns to the direction Utils.GetNextTo
							// gives for its current and previous headings.
							Utils.sMigration mig = Utils.GetNextTo( this, _direction, _side, _prev_direction );
							StartTurn( mig );
						}
					}
					else {
						InitPlayfulObj();
						SetNextBehavior();
					}
				}
				else {
					Utils.sMigration mig = Utils.GetNextTo( this, _direction, _side, _prev_direction );
					StartTurn( mig );
				}
			}
		}
	}

	/// <summary>
	/// おっぱいに向かっている時の処理
	/// </summary>
	void OnDashDiving() {
		bool arrival;
		// ret holds the return value (within reach of the force target) and arrival holds the out
		// flag (teat reserved), the reverse of the names inside ArrivalForceTarget.
		bool ret = ArrivalForceTarget( out arrival );

		if( arrival ) {
			_to_face_dir = PigAnimation.eFACE_DIR.MAX;
			SetPartsHideDefault();
			StartFeed();
			return;
		}

		float delta = 0f;
		delta = _walk_speed * 1.5f * Time.deltaTime;
		// Diving runs at 1.5 times walking speed.
		MoveTowards( delta );

		// When reached, or when the plain target is within 0.01, the nearest teat is chosen again
		// and the target set so the nose lands on it.
		if( ret || 0.01f > Vector2.Distance( transform.localPosition, _target ) ) {
		   	// Boobs移動処理
			_feed_pos = _parent_pig._boobs.GetNearBoobs( no, PartsWorldPos( ePARTS.NOSE ), _force_target.boobs );
			_force_target.Set( _parent_pig._boobs.GetBoobsPosition( _feed_pos, this ), _feed_pos );
			_target = GetBoobsTargetFitNose();
			ret = true;
		}

		// The dive ends when its animation stops or the target was reached, with the force target
		// reset to the teat's correct position.
		if(!_sprite.AnimationCheckPlay() || ret ) {
			_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.NONE;
			_force_target.Set( _parent_pig._boobs.GetBoobsCorrectPosition( _feed_pos ), _feed_pos );
			SetNextBehavior();
			Log( " : DIVE finished --- next_state=" + _state + " " + _target);
		}
	}


	/// <summary>
	/// おっぱいに向かっている時の処理
	/// </summary>
	void OnDashGetOn() {
		bool arrival;
		bool ret = ArrivalForceTarget( out arrival );

		if( arrival ) {
			Utils.TurnTo( _side, transform );
			_to_face_dir = PigAnimation.eFACE_DIR.MAX;
			SetPartsHideDefault();
			StartFeed();
			return;
		}
		else if( _geton_obj == null && _feed_go_boobs_state != eFEED_GO_BOOBS_STATE.GETOFF ) {
		   	// なんらかの理由で乗りかかっている相手がいなくなったので、乗りからない
			StartGetOffOtherFeed();
			return;
		}

		if( ret || 0.01f > Vector2.Distance( transform.localPosition, _target ) ) {
		   	// Boobs移動処理
			_feed_pos = _parent_pig._boobs.GetNearBoobs( no, PartsWorldPos( ePARTS.NOSE ), _force_target.boobs );
			_force_target.Set( _parent_pig._boobs.GetBoobsPosition( _feed_pos, this ), _feed_pos );
			ret = true;
		}
		else {
			// Speed depends on the animation frame. With a walk speed of 20, GETON frames 9 to 11
			// move at 40 per second and other frames at 20. GETOFF uses 10, 30 and 100 for frames
			// 0 to 5, 6 to 7 and 8 to 11; any other frame leaves delta at 0.
			int frame = GetFrameNow( _sprite );
			float delta = 0f;
			if( _feed_go_boobs_state == eFEED_GO_BOOBS_STATE.GETON ) {
				if( frame >= 9 && frame < 12 ) {
					delta = _walk_speed * 2.0f * Time.deltaTime;
				}
				else {
					delta = _walk_speed * 1.0f * Time.deltaTime;
				}
			}
			else if( _feed_go_boobs_state == eFEED_GO_BOOBS_STATE.CREEPING ) {
				delta = _walk_speed * 2.0f * Time.deltaTime;
			}
			else if( _feed_go_boobs_state == eFEED_GO_BOOBS_STATE.GETOFF ) {
				if( frame >= 0 && frame < 6 ) {
					delta = _walk_speed * 0.5f * Time.deltaTime;
				}
				else if( frame >= 6 && frame < 8 ) {
					delta = _walk_speed * 1.5f * Time.deltaTime;
				}
				else if( frame >= 8 && frame <= 11 ) {
					delta = _walk_speed * 5.0f * Time.deltaTime;
				}
			}

			MoveTowards( delta );
		}

		if( _feed_go_boobs_state == eFEED_GO_BOOBS_STATE.GETON ) {
			if(!_sprite.AnimationCheckPlay()) {
				// The creep counter and start point are reset here so that the stall check below
				// measures only this climb.
				_cleeping_count = 0;
				_cleeping_start_pos = transform.localPosition;

				Utils.TurnTo( _side, transform );
				SetStayCollider();
				GoToBoobsCreepOrTurn();
			}
		}
		else if( _feed_go_boobs_state == eFEED_GO_BOOBS_STATE.CREEPING ) {
			if(!_sprite.AnimationCheckPlay()) {
				_turn_animation = false;
				AnimationStop();
				Utils.TurnTo( _side, transform );
				SetStayCollider();

				LittlePig geton = _geton_obj.gameObject.GetComponent<LittlePig>();

				// A sibling in its own turn animation is not pushed.
				if( geton._turn_animation == false ) {
				   	// turn_animation じゃない場合に限り、push する
					// push の方向は、乗られてるおっぱいの角度の補正値を加えて Bodyの角度を参照する
					// おっぱいの角度はすなわちターゲットの角度だから、こっちで処理してもいい
					eSIDE to = GetPushedTo( Utils.GetTurnAngle( _angle ) );
					geton.PushedOnFeeding( to );
				}

				_cleeping_count += 1;

				// After more than 10 creep cycles with under 1 unit of progress from the start
				// point, the pig gives up and lands 20 units from the correct teat position, at
				// the angle Utils.GetParentSleepAvoidAngle returns.
				if( _cleeping_count > 10 && Vector2.Distance( transform.localPosition, _cleeping_start_pos ) < 1f ) {
				   	// かなり進んでない 乗られながらの授乳はあきらめる
					_target = Utils.GetPosFromDistanceAndAngle( _parent_pig._boobs.GetBoobsCorrectPosition( _feed_pos ), 20f,
																					Utils.GetParentSleepAvoidAngle( _parent_pig, transform.position ) );
					StartGetOffOtherFeed();
				}
				else if( !Utils.ColliderContains( geton._collider.GetComponent<Collider2D>(), transform.position ) ) {
				   	// 重なってない 乗られながらの授乳はあきらめる
					// 他に重なっている子豚がいれば、そっちに行って乗りに行く
					bool go_out = true;
					if( _collider_count > 0 ) {
						for( int i = 0; i < _collider_count; i++ ) {
							if( _collider_list[i] ) {
								// Entries of _collider_list line up by index with
								// _parent_pig._little_pig, so a flagged slot gives the sibling at
								// the same index.
								LittlePig pig = (LittlePig)_parent_pig._little_pig[i];
								// Only a sibling that is feeding, is not climbing anyone itself,
								// and whose collider contains this pig is picked as the
								// new one to climb, so there is no chain of climbers.
								if( pig != null && pig._state == eSTATE.FEED && pig._geton_obj == null && Utils.ColliderContains( pig._collider.GetComponent<Collider2D>(), transform.position ) ) {
									Log( " : GetonGoBoobs - CREEPING --- new geton : " + pig.gameObject.name );
									SetGetonObj( pig );
									go_out = false;

									_feed_pos = _parent_pig._boobs.GetNearBoobs( no, PartsWorldPos( ePARTS.NOSE ), _force_target.boobs );
									_force_target.Set( _parent_pig._boobs.GetBoobsPosition( _feed_pos, this ), _feed_pos);
									_target = GetBoobsTargetFitNose();
									GoToBoobsCreepOrTurn();
									break;
								}
							}
						}
					}
					if( go_out ) {
						StartGetOffOtherFeed();
						Utils.TurnTo( _side, transform );
					}
				}
				else if( ChkTargetDeltaAngle( _parent_pig._boobs.GetBoobsCorrectPosition( _feed_pos ), 45f, -45f ) ) {
					GoToBoobsCreepOrTurn();
				}
				else {
					// These angles are computed only for the log line; the pig gets off either
					// way.
					float angle_stan = Utils.GetStandardAngle( _direction, _side );
					float angle_target = Utils.GetAngle( transform.localPosition, _parent_pig._boobs.GetBoobsCorrectPosition( _feed_pos ) );
					float angle = Mathf.DeltaAngle( angle_stan, angle_target );
					Log( "" + angle_stan + " " + angle_target + " " + angle );
					StartGetOffOtherFeed();
				}
			}
		}
		else if( _feed_go_boobs_state == eFEED_GO_BOOBS_STATE.GETOFF ) {
			if(!_sprite.AnimationCheckPlay()) {
				_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.NONE;
				InitGetonObj();
				// After getting off, a parent within 45 degrees of the facing leads straight to
				// the next behaviour; otherwise the pig rolls forward or rolls hard, by the angle
				// from the parent to it.
				if( ChkTargetDeltaAngle( _parent_pig.transform.localPosition, 45f, -45f ) ) {
					SetNextBehavior();
				}
				else {
					float angle = Utils.GetAngle( _parent_pig.transform.localPosition, transform.localPosition );
					if( IsRollingForward( angle ) ) {
						StartRollingForward();
					}
					else {
						eSIDE to = GetPushedTo( angle );
						StartRollingHard( to, angle, eROLLING_STATE.ROLLING );
					}
				}
			}
		}
	}

	/// <summary>
	/// Boobs にしがみつきに行く処理か、ターンする処理か
	/// </summary>
	void GoToBoobsCreepOrTurn() {
		// Compares the heading to the force target with the current facing to choose between a
		// turning creep and a straight creep.
		Utils.sMigration mig = _force_target.GetMigration( transform.localPosition );

		if( mig.dir != _direction || mig.side != _side ) {
		   	// 目的地への向きと違っていたらターンしながらしがみつきアニメーション
			Utils.sMigration mig_turn = Utils.GetNextToTarget( _direction, _side, mig );
			SetDirection( mig_turn.dir, mig_turn.side );
			_angle = Utils.GetStandardAngle( _direction, _side );

			_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.CREEPING;
			_face_dir = PigAnimation.eFACE_DIR.FRONT;
			_turn_animation = true;

			float a = Utils.GetAngle( transform.localPosition, _force_target.pos );
			// The nose offset is subtracted so the nose, not the centre, lands on the teat. With
			// the teat 40 units off and the nose 12 from the centre, the target is 28 units along
			// angle a.
			float d = _force_target.Distance( transform.localPosition ) - Vector2.Distance( PartsPos( ePARTS.NOSE ), transform.localPosition );
			_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, d, a );

			SetCreepTurnAnimation();
		}
		else {
			_turn_animation = false;
			_target = GetBoobsTargetFitNose();
			StartCreepOtherFeed();
		}
	}

	/// <summary>
	/// 自分の足先の角度と目標地点の差角度を求める(自分の足先から目的地方向をプラスマイナスで返す内積みたいなもの)
	/// </summary>
	/// <returns>差角度が delta_limit_minus ～ delta_limit_plus の範囲内なら true</returns>
	bool ChkTargetDeltaAngle( Vector2 target_pos, float delta_limit_plus, float delta_limit_minus ) {
		float angle_stan = Utils.GetStandardAngle( _direction, _side );
		float angle_target = Utils.GetAngle( transform.localPosition, target_pos );
		// Mathf.DeltaAngle gives a signed difference from -180 to 180. Facing 90 with the target
		// at 120 gives 30, inside plus or minus 45; the strict compare makes exactly 45 false.
		float angle = Mathf.DeltaAngle( angle_stan, angle_target );

		if( angle < delta_limit_plus && angle > delta_limit_minus ) {
			return true;
		}
		return false;
	}

	/// <summary>
	///	到着した時の処理
	/// </summary>
	void ArrivalTarget() {
		_to_face_dir = PigAnimation.eFACE_DIR.MAX;
		SetNextBehavior();
	}

	/// <summary>
	/// 衝突を回避してターゲット地点に到着した時の処理 && おっぱいシステムへの特別処理戻り用
	/// </summary>
	/// <param name="end"> おっぱいシステムへの特別処理終了用引数 </param>
	/// <returns> 目的地に到着したらtrueを返す </returns>
	bool ArrivalForceTarget( out bool end ) {
		// end is set only when a teat reservation succeeds; the return value says only that the
		// force target is within reach.
		end = false;
		bool arrival = false;
		float dis = 0.01f;
		Vector2 position = transform.localPosition;

		// For a teat, reach is measured from the nose with a 1 unit margin, or 10 units when the
		// correct position is valid, against 0.01 from the centre for other targets.
		if( _force_target.boobs != Boobs.ePOS.IGNORE ) {
		   	// 自分の鼻先をターゲットに合わせちゃうので、マージンが大きくなる場合があるのでその調整
			position = PartsPos( ePARTS.NOSE );
			dis = 1.00f;

			// おっぱいの目的地が補正用おっぱいだったら、マージン大きくしちゃう
			if( _parent_pig._boobs.IsValidCurrectPosition( this, _feed_pos ) ) {
				dis = 10f;
			}
		}

		// A zero force target means none is set, so it never counts as reached.
		if( _force_target.pos != Vector2.zero && dis > _force_target.Distance( position ) ) {
			if( _force_target.boobs != Boobs.ePOS.IGNORE && _feed_state == eFEED_STATE.GOTO_BOOBS ) {
			   	// Reaching a substitute position swaps in the correct position and reports arrival
			   	// without end, so the pig moves on to the real spot.
			   	if( _force_target.pos != _parent_pig._boobs.GetBoobsCorrectPosition( _feed_pos ) ) {
			   		// 正規位置ではないターゲットなので、正規位置に戻す
					_parent_pig._boobs.EnableCorrectBoobs( no );
					_force_target.Set(_parent_pig._boobs.GetBoobsCorrectPosition(_feed_pos), _feed_pos);
				}
				else {
					if( _parent_pig._boobs.ReservedBoobs( _feed_pos, this ) ) {
						Log(" NOW!! ArrivalForceTarget!! - " + _feed_pos + " " + position + " " + _force_target.pos + " " + _force_target.boobs);
					   	// 予約出来た
						end = true;
					}
					else {
					   	// 乳房を予約できなかったので違う乳房を目標に変更
						Boobs.ePOS save = _feed_pos;
						// On a failed reservation the nearest other teat becomes the target.
						_feed_pos = _parent_pig._boobs.GetNearBoobs( no, PartsWorldPos( ePARTS.NOSE ), _force_target.boobs );
						_force_target.Set(_parent_pig._boobs.GetBoobsPosition(_feed_pos, this), _feed_pos);
						_chase_pig = 11;
						Log(" goto Other Boobs! -- old=" + save + " new=" + _feed_pos );
					}
				}
			}
			else {
				// Outside teat approach the force target is simply dropped on arrival.
				_force_target.Ignore();
			}

			arrival = true;
			// Any arrival also clears _backward.
			_backward = false;
		}

		return arrival;
	}

	protected override int GetStayPlayCount() {
		// Random.Range with ints excludes the upper bound, giving 1 to 3 cycles, or 1 to 2 while
		// heading to a teat; otherwise the base count is used.
		if( !d.IsMaster( DATA_ID, STUP_DW, 0 ) ) {
			return Random.Range( 1, 4 );
		}
		else if( _force_target.boobs != Boobs.ePOS.IGNORE ) {
			return Random.Range( 1, 3 );
		}
		return base.GetStayPlayCount();
	}

	/// <summary>
	/// レイで判定するお互いの間の距離を算出
	/// </summary>
	float GetParentRayDis( Vector2 position ) {
	   	// 親Pigが自分より先に居たらちょっと離しておかないと親に衝突しちゃう
		float parent_ray_dis = 0f;

		// Each empty branch leaves the distance at 0, which makes ChkCollision skip the parent
		// check: no force target, avoiding, tracking into the parent's core collider, or chase
		// mode 10 within 50 units.
		if( _force_target.pos == Vector2.zero ) {
		}
		else if( _sub_state == eSUB_STATE.AVOID ) {
		}
		else if( _sub_state == eSUB_STATE.TRACKING_FORCE && _parent_pig._core_collider.GetComponent<Collider2D>().OverlapPoint( Utils.InverseToWorldPosition( _force_target.pos ) ) ) {
		}
		else if( _chase_pig == 10 && 50f > _force_target.Distance( Utils.InverseToLocalPosition( position ) ) ) {
		}
		else {
			parent_ray_dis = Vector2.Distance( position, Utils.InverseToWorldPosition( _force_target.pos ) );
			// Longer distances are halved so the ray stops short of the parent. A 3 unit gap gives
			// a 1.5 unit ray, while 0.4 stays 0.4.
			if( parent_ray_dis > 0.5f ) {
				parent_ray_dis *= 0.5f;
			}
		}
		return parent_ray_dis;
	}

	/// <summary>
	/// 子豚同士の衝突検知処理オーバーライド
	/// </summary>
	protected override bool ChkCollision( float dis, float parent_dis, Utils.sMigration m, Color ray_color ) {

		bool ret = false;
		_log_2( "ray_distance=" + dis + ", parent_distance=" + parent_dis );

		// 画面外検知
		if( AreaLimit._screen_left - 30f > transform.localPosition.x || AreaLimit._screen_right + 30f < transform.localPosition.x ) {
			_log_2( "Screen Over : " + transform.localPosition.x );
			return false;
		}

		float angle = Utils.GetStandardAngle( m.dir, m.side );
		Vector2 target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 100f, angle );
		// The ray starts 20 units ahead of the pig in the candidate direction and aims at a point
		// 100 units out, both turned into world space.
		Vector2 start  = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 20f,  angle );

		Vector2 direction = (Vector2)Utils.InverseToWorldPosition( target ) - (Vector2)transform.position;
	
		// かなり強制の場合、自分の中心位置と親の距離をもう近づけちゃいけないので
		// 自身のColliderから ray を飛ばして、衝突検知しない行動を先にとるようにする
		if( _core_collision && _sub_state == eSUB_STATE.AVOID ) {
		}
		else {
			if( parent_dis != 0f ) {
				ret = ChkCollisionParent( transform.position, parent_dis, angle, Utils.Color( 213f, 132f, 224f, 1f ) );
				// The parent result goes through a virtual hook, and a hit returns before any
				// sibling is checked.
				ret = ChkCollisionParentResult( ret );
				_log_2( "ChkParent : " + ret );
				if( ret ) {
					return ret;
				}
			}

			// ここから 各LayerMask 別判定 ////

			// LittlePig 同士のみの判定
			_collision_little_pig = null;
			RaycastHit2D hit = Physics2D.Raycast( Utils.InverseToWorldPosition( start ), direction.normalized, dis, _layerMask );
			if( hit.collider != null ) {
				// The hit collider's parent object is expected to carry the LittlePig component.
				_collision_little_pig = hit.collider.GetComponent<Collider2D>().transform.parent.gameObject.GetComponent<LittlePig>();
				_log_2( hit.collider.gameObject.transform.parent.gameObject.name );
				ret = true;
			}
		}

		if( ret ) {
		   	// 自分の子豚 same Boobs の場合で audlt_pig は子豚を邪魔しないポジションに移動してるので、子豚の衝突では停止しない
			if( _force_target.boobs != Boobs.ePOS.IGNORE ) {
				Boobs.ePOS pos = _collision_little_pig._feed_pos;
				if( _collision_little_pig._state == eSTATE.FEED || ( pos != Boobs.ePOS.IGNORE && _collision_little_pig._force_target.pos == _parent_pig._boobs.GetBoobsCorrectPosition( pos ) ) ) {
					_log_2( _collision_little_pig.gameObject.name );
					_collision_little_pig = null;
					ret = false;
				}
			}
		}
		else {
			_log_2( _force_target.pos + " " + _other_layerMask.ToString("x") );
			// Other layers are checked only while a force target is set, and only the first hit
			// with a collider decides.
			if( _force_target.pos != Vector2.zero ) {
				RaycastHit2D[] hits = Physics2D.RaycastAll( Utils.InverseToWorldPosition( start ), direction.normalized, dis, _other_layerMask );
				for( int i=0; i<hits.Length; i++ ) {
					RaycastHit2D hit2 = hits[i];
					_log_2( "hit.collider=" + ( hit2.collider==null?"null":hit2.collider.gameObject.name ) );
					if( hit2.collider != null ) {
						ret = true;
						_log_2( "hits.Length=" + hits.Length + "(" + i + ") --- " + hit2.collider.gameObject.transform.parent.gameObject.name + " " + LayerMask.LayerToName( hit2.collider.gameObject.layer ) );

						// イベントの適正位置にいる Chick は当たり判定を無視する
						Chick chick = hit2.collider.gameObject.GetComponent<Chick>();
						if( chick != null ) {
							// A chick at its event position is ignored, and the scan stops there.
							if( chick.IsEventAdequatePosition() ) {
								_log_2( "" + chick.gameObject.name + " is EventAdequatePosition" );
								ret = false;
							}
							break;
						}
						else if( _pm._tab != global_data.rule.eTAB.NONE ) {
						   	// ステータスタブが有る場合は判定あり
							StatusButton b = hit2.collider.gameObject.GetComponent<StatusButton>();
							if( b != null ) {
								// An idle or pressed-in status button is passed over, and the scan
								// moves on to the next hit.
								if( !b.running || b._table_state == Table.eTABLE_STATE.CONCAVE ) {
								   	// 稼動していない場合もしくは凹んでいるので当たり判定はなし
									_log_2( "" + b.gameObject.name + " StatusTab : Button is not running or CONCAVE" );
									ret = false;
									continue;
								}
								ret = true;
								break;
							}
						}
						// Any other collider counts as a hit and ends the scan.
						break;
					}
				}
			}
		}

		_log_2( "ret=" + ret + " " + m.dir + " " + m.side + " " + parent_dis );

		return ret;
	}

	/// <summary>
	/// ChkCollision で親Pigの衝突結果を判定しないように拡張している
	/// </summary>
	/// <param name="ret">ChkCollision での衝突結果ret</param>
	protected virtual bool ChkCollisionParentResult( bool ret ) {
		// Returns the parent result unchanged; a derived class can override it to filter that
		// result.
		return ret;
	}

	/// <summary>
	/// デバッグ対象の子豚の場合のみログを出力する
	/// </summary>
	/// <param name="str">ログ文字列</param>
	void _log_2( string str ) {
		// Logs only for the pig whose no equals _debug_chk_log_no.
		if( no == _debug_chk_log_no ) {
			Log2( str );
		}
	}
}
