/*
 * Drives a LittlePig's per-frame behaviour while it stays in place: climbing onto another object
 * or a parent pig and getting off again, entering and leaving a box, playful approach, sitting and
 * looking in. Each handler branches on _stay_state. It moves transform toward a target at a speed
 * set by the current sprite frame, and when AnimationCheckPlay reports the animation finished it
 * moves to the next substate or calls SetNextBehavior. The usual order is GET_ON, then CREEPING,
 * then GET_OFF, then NORMAL. The handlers share _geton_obj, _climb_target, _target, _enter_box,
 * _enter_state, _climb_button, _OnStay_creep_count and _play_count.
 */
using UnityEngine;

public partial class LittlePig : Pig
{
	//-------------------------------------------------------------------------
	void OnStayGetOn()
	{
		// If the object being climbed is gone, the climb is abandoned at once by starting get-off,
		// and a pig that has mastered rolling may also roll instead.
		if ( null == _geton_obj ) {
			// 乗りたい物体
			StartGetOff();
			if (IsMasterRolling()) {
				// The standard angle of the current direction and side decides both whether the
				// roll goes forward and which side GetPushedTo reports for a hard roll.
				float ang_std = Utils.GetStandardAngle(_direction, _side);
				if (IsRollingForward (ang_std)) {
					// 前に転がる
					StartRollingForward ();
				} else {
					eSIDE s = GetPushedTo (ang_std);
					StartRollingHard (s, ang_std, eROLLING_STATE.ROLLING);
				}
			}
		} else {
			// The current animation frame index picks the movement speed phase in each substate
			// below.
			int frame_now = GetFrameNow( _sprite );

			// Get-on moves toward the object at 1x walk speed on frames 3–8, 3x on frames 9–11 and
			// 0.5x otherwise; for example, walk speed 20 at 60 ticks per second moves 1 unit per
			// tick on frame 10.
			if ( eSTAY.GET_ON == _stay_state ) {
				// 乗り移り開始
				if ( 3 <= frame_now && 9 > frame_now ) {
					// 遅く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _geton_obj.LocalPosition(), _walk_speed * 1.0f * Time.deltaTime );
				}
				else
				if ( 9 <= frame_now && 12 > frame_now ) {
					// 速く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _geton_obj.LocalPosition(), _walk_speed * 3.0f * Time.deltaTime );
				}
				else {
					// とても遅く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _geton_obj.LocalPosition(), _walk_speed * 0.5f * Time.deltaTime );
				}
				// Only once the get-on animation ends does the pig turn to its side, switch to the
				// stay collider and begin creeping; happiness points come from the character data
				// for DATA_ID.
				if ( false==_sprite.AnimationCheckPlay() ) {
					Utils.TurnTo( _side, transform );
					SetStayCollider();
					StartCreep();
					_pm._hm.TimesOccurHappy( Pig.d.character[DATA_ID].node[14].data[2].point, "Climbing up!\n" );// HAPPY
				}
			} else
			if ( eSTAY.CREEPING == _stay_state ) {
				// のりあがり中
				float spd = _walk_speed * 2.0f * Time.deltaTime;

				// Creeping always moves at 2x walk speed toward the object's centre, whatever the
				// frame.
				transform.localPosition = Vector2.MoveTowards( transform.localPosition, _geton_obj.LocalPosition(), spd );
				// The decision to stay or leave is made once per creep animation loop, not every
				// tick.
				if ( false==_sprite.AnimationCheckPlay() ) {
					SetStayCollider();
					bool leftstay = false;

					// More than 4 creep loops forces leaving. Without the random turn, a count
					// starting at 0 becomes 2, 3 (turn), 5, and the fourth loop leaves.
					if ( _OnStay_creep_count > 4 ) {
						leftstay = true;
					}
					else
					if ( _geton_obj.IsLittlePig() ) {
						// On another little pig, this pig leaves when that pig is in core
						// collision or this pig's face point lies outside its collider.
						LittlePig target_lp = _geton_obj.gameObject.GetComponent< LittlePig >();

						if ( target_lp._core_collision || false==Utils.ColliderContains( target_lp._collider.GetComponent<Collider2D>(), PartsWorldPos(Pig.ePARTS.FACE) )) {
							// 誰もいなくなった
							leftstay = true;
						}
					}
					else
					if ( _geton_obj.IsButton() ) {
						// Range(0, 5) returns 0 to 4, so this is a 1-in-5 chance. It also needs
						// the pig still inside the button's range per CanKeepGetOnButton, and then
						// it settles back into a stay on the button.
						if ( 3 == UnityEngine.Random.Range(0, 5) && null != _climb_button && CanKeepGetOnButton(_climb_button) ) {
							// たまに、ボタンの上に留まり直す。
							StartStay( _face_dir );		// ここに入ると、グラデの場合は振り向き判定が入ってしまう！
							_sub_state = eSUB_STATE.NORMAL;		// ここで NORMAL を設定しないと停止状態になります
						} else
						if ( false==_geton_obj._collider.GetComponent<Collider2D>().OverlapPoint( PartsWorldPos(Pig.ePARTS.NOSE) )) {
							// 前の領域にいない。→ポインター使用時、横の領域の真ん中通過時に判定間違いあり！
							leftstay = true;
						}
					}
					else {
						// Props
						StateObject so = _geton_obj.gameObject.GetComponent< StateObject >();
						// For props, leaving happens once the face point is no longer over the
						// prop's collider.
						if ( false==so._collider.GetComponent<Collider2D>().OverlapPoint( PartsWorldPos(Pig.ePARTS.FACE) )) {
							// 誰もいなくなった
							leftstay = true;
						}
					}

					// A leaving pig with rolling mastered that is more than 20 units from the
					// object's centre rolls, forward or hard on a coin flip. Otherwise it aims 50
					// units ahead along its facing for the get-off walk.
					if ( leftstay ) {
						StartGetOff();
						if ( IsMasterRolling() && Vector2.Distance (transform.localPosition, _geton_obj.LocalPosition ()) > 20 ) {
							if (UnityEngine.Random.Range (0, 2) == 0) {
								StartRollingForward ();
							} else {
								float ang_std = Utils.GetStandardAngle (_direction, _side);
								eSIDE s = GetPushedTo (ang_std);
								StartRollingHard (s, ang_std, eROLLING_STATE.ROLLING );
							}
						} else {
							_angle = Utils.GetStandardAngle( _direction, _side );
							// _target is the destination the GET_OFF branch moves toward.
							_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 50.0f, _angle );
							Utils.TurnTo( _side, transform );
						}
					}
					else {
						// The count rises once here on every non-leaving loop.
						_OnStay_creep_count++;
						// The turn happens when the count hits exactly 3 or on a 1-in-10 roll, and
						// never on buttons, so a button climb only ends through the checks above.
						if ( ( 3 == _OnStay_creep_count || 1 == UnityEngine.Random.Range(0, 10) ) && false==_geton_obj.IsButton() ) {
							// たまに、離れる方向にいく。 たまに、時々、どっかを廻る
							Utils.sMigration mig = Utils.GetNextTo( this, _direction, _side, _prev_direction );
							// The new direction comes from GetNextTo using the previous direction,
							// and creeping continues with a turn animation.
							SetDirection( mig.dir, mig.side );
							_angle = Utils.GetStandardAngle( _direction, _side );
							SetCreepTurnAnimation();
						}
						else {
							// 緩やかにそのまま乗りあがる
							_OnStay_creep_count++;
							// This branch has already added a second increment, so plain creeping
							// reaches the leave limit faster than turning loops do.
							StartCreep();
							Utils.TurnTo( _side, transform );
						}
					}
				}
			} else
			if ( eSTAY.GET_OFF == _stay_state ) {
				// 乗り降り開始
				if ( 0 <= frame_now && 6 > frame_now ) {
					// 遅く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _target, _walk_speed * 1.0f * Time.deltaTime );
				}
				else
				if ( 6 <= frame_now && 8 > frame_now ) {
					// 速く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _target, _walk_speed * 4.0f * Time.deltaTime );
				}
				else
				if ( 8 <= frame_now && 12 > frame_now ) {
					// 早く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _target, _walk_speed * 8.0f * Time.deltaTime );
					// During the 8–11 frame phase (the walk speeds for get-off are 1x, 4x and 8x
					// for frames 0–5, 6–7 and 8–11), leaving another little pig pushes it into a
					// roll. This happens on frame 8 only, and only if it is not turning,
					// playful-turning, rolling, feeding or sleeping.
					if ( _geton_obj.IsLittlePig() ) {
						LittlePig lp = _geton_obj.gameObject.GetComponent< LittlePig >();
						if (8 == frame_now 
							&& eSTATE.TURN != lp._state 
							&& eSTAY.PLAYFUL_TURN != lp._stay_state
							&& eSTATE.ROLLING != lp._state 
							&& eSTATE.FEED != lp._state
							&& eSTATE.SLEEP != lp._state)
						{	// たまに
							// 転がせる
							float an_std = Utils.GetTurnAngle(Utils.GetStandardAngle( _direction, _side ));
							// The push angle is Utils.GetTurnAngle of this pig's standard angle,
							// and GetPushedTo turns it into the side passed to the other pig.
							eSIDE side = GetPushedTo( an_std );
							lp.StartRolling( side, an_std );
						}
					}
				}

				// ボタンから別のボタンへ移り変わる為の確認
				if ( null != _geton_obj &&  _geton_obj.IsButton() ) {
					// While stepping off a button, the pig looks for another running, non-playmate
					// button in CONVEX or SUNKEN state under its nose, and if it finds one it
					// starts creeping onto it.
					for ( int i=0; i<_collision_status_list.Count; i++ ) {
						// Every entry in _collision_status_list must be a Table for this cast to
						// succeed.
						Table t = (Table)_collision_status_list[i];
						if ( !IsPlaymate( t ) && t.running ) {
							if ( (Table.eTABLE_STATE.CONVEX == t._table_state) || (Table.eTABLE_STATE.SUNKEN == t._table_state) ) {
								if ( (t._box_collider as BoxCollider2D).OverlapPoint( PartsWorldPos(Pig.ePARTS.NOSE) ) ) {
									Log( "Getoff new Button : " + t.gameObject.name );
									SetGetonObj( t );
									_climb_button = t;
									Utils.TurnTo( _side, transform );
									SetStayCollider();
									StartCreep();
									// Returning here skips the end-of-animation reset below, so
									// the pig does not drop back to NORMAL.
									return;
								}
							}
						}
					}
				}

				// When the get-off animation ends the climb is fully cleared: stay state, geton
				// object and button.
				if ( false==_sprite.AnimationCheckPlay() ) {
					_stay_state = eSTAY.NORMAL;
					InitGetonObj();
					_climb_button = null;
					if ( _feed_state != eFEED_STATE.FEEDING ) {
						// Feedのアニメ演出に必要です。
						SetPartsHideDefault();
					}
					// The roll chance is 1 in 10 when not already rolling, then a coin flip for a
					// forward roll. If that flip fails, neither a roll nor SetNextBehavior starts
					// on this tick.
					if ( IsMasterRolling() && eSTATE.ROLLING != _state 
						&& (UnityEngine.Random.Range(0, 10) == 1 )) {
						// Rollingに入る可能性のある状態か
						if (UnityEngine.Random.Range (0, 2) == 0) {
							// 前方へ転がる
							StartRollingForward ();
						}
					} else {
						SetNextBehavior();
					}
				}
			}
		}
	}

	/// <summary>
	/// Climbing onto a parent pig uses _climb_target and fixed speeds in units per second instead
	/// of multiples of _walk_speed.
	/// </summary>
	void OnStayGetOnParent()
	{
		int frame_now = GetFrameNow( _sprite );

		// Get-on speed is 20 on frames 3–8, 40 on frames 9–11 and 15 otherwise.
		if ( eSTAY.GET_ON == _stay_state ) {
			// 乗り移り開始
			if ( 3 <= frame_now && 9 > frame_now ) {
				// 遅く移動
				transform.localPosition = Vector2.MoveTowards( transform.localPosition, _climb_target, 20.0f * Time.deltaTime );
			}
			else
				if ( 9 <= frame_now && 12 > frame_now ) {
					// 速く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _climb_target, 40.0f * Time.deltaTime );
				}
				else {
					// とても遅く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _climb_target, 15.0f * Time.deltaTime );
				}
			// At the end of get-on the creep count is reset to 0. With _climb_get_off set, the pig
			// leaves at once toward a point 100 units along GetTurnAngle of its facing; otherwise
			// it creeps.
			if ( false==_sprite.AnimationCheckPlay() ) {
				_pm._hm.TimesOccurHappy( d.character[DATA_ID].node[14].data[2].point, "Climbing up!\n" );	// HAPPY
				_OnStay_creep_count = 0;
				Utils.TurnTo( _side, transform );
				SetStayCollider();
				if ( _climb_get_off ) {
					StartGetOff();
					float an_std = Utils.GetTurnAngle( Utils.GetStandardAngle( _direction, _side ) );
					_climb_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 100.0f, an_std );
					Log( " : CLIMB_GET_OFF --- " + _climb_target );
				}
				else {
					StartCreep();
				}
			}
		} else
		if ( eSTAY.CREEPING == _stay_state ) {
			// のりあがり中
			float spd = 20.0f * Time.deltaTime;

			transform.localPosition = Vector2.MoveTowards( transform.localPosition, _climb_target, spd );
			// Arriving within 0.1 units of _climb_target ends the climb as a stay on top of the
			// parent, with _climb set.
			if ( 0.1f > Vector2.Distance( transform.localPosition, _climb_target ) ) {
				StartStay( _face_dir );

				_climb = true;
				_sub_state = eSUB_STATE.NORMAL;		// ここで NORMAL を設定しないと停止状態になります
				Log( " : GetOnParent --- " + _play_count );

				// If the parent is fully asleep, a sleep countdown under 30 is cut to 0, unless it
				// holds 9999.
				if ( eSTATE.SLEEP == _parent_pig._state && eSLEEP.SLEEPING == _parent_pig._sleep_state ) {
					if ( 9999 != _sleep_countdown && _sleep_countdown <30 )
						_sleep_countdown = 0;
				}
			}
			else
			if ( false==_sprite.AnimationCheckPlay() ) {
				// Creep loops only count while the pig's collider count is above zero.
				if ( _collider_count > 0 ) {
					_OnStay_creep_count++;
				}
				Utils.TurnTo( _side, transform );
				SetStayCollider();
				// The pig leaves after more than 6 counted loops, or when ChkTargetDeltaAngle
				// rejects the target for the ±80 limits, and then aims 100 units ahead.
				if ( _OnStay_creep_count > 6 || false==ChkTargetDeltaAngle( _climb_target, 80.0f, -80.0f ) ) {
					// 降りる
					StartGetOff();
					_angle = Utils.GetStandardAngle( _direction, _side );
					_climb_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 100.0f, _angle );
				}
				else {
					// The angle to the target is turned into a direction and side. If that differs
					// from the current facing, GetNextToTarget picks the next step toward it.
					Utils.sMigration mig = Utils.GetMigration( Utils.GetAngle( transform.localPosition, _climb_target ) );
					if ( mig.dir != _direction || mig.side != _side ) {
						// 転回あり
						mig = Utils.GetNextToTarget( _direction, _side, mig );
						SetDirection( mig.dir, mig.side );
						_angle = Utils.GetStandardAngle( _direction, _side );
						// When the parent is asleep and the pig is on its flat collider, run
						// animations replace the creep animations.
						if ( eSLEEP.SLEEPING == _parent_pig._sleep_state && _flat_collision ) {
							// 寝てる時に、操作で押されたら。
							_face_dir = GetTurnFaceDir( _prev_direction, _direction, _side );
							SetRunTurnAnimation();
						}
						else {
							SetCreepTurnAnimation();
						}
					}
					else {
						if ( eSLEEP.SLEEPING == _parent_pig._sleep_state && _flat_collision ) {
							// 寝てる時に、操作で押されたら。
							SetRunAnimation( _direction, _face_dir );
						}
						else {
							// 転回なし
							StartCreep();
						}
						// The side is applied to the transform in both the run and creep cases.
						Utils.TurnTo( _side, transform );
					}
				}
			}
		} else
		if ( eSTAY.GET_OFF == _stay_state ) {
			// 降り開始
			if ( 0 <= frame_now && 6 > frame_now ) {
				// 遅く移動
				transform.localPosition = Vector2.MoveTowards( transform.localPosition, _climb_target, 10.0f * Time.deltaTime );
			}
			else
				if ( 6 <= frame_now && 8 > frame_now ) {
					// 速く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _climb_target, 40.0f * Time.deltaTime );
				}
				else
					if ( 8 <= frame_now && 12 > frame_now ) {
						// 早く移動
						transform.localPosition = Vector2.MoveTowards( transform.localPosition, _climb_target, 80.0f * Time.deltaTime );
					}
			// Get-off from the parent moves at 10, 40 and 80 units per second for frames 0–5, 6–7
			// and 8–11. At the end, a pig in core collision with rolling mastered rolls forward or
			// hard on a coin flip, and otherwise it picks its next behaviour.
			if ( false==_sprite.AnimationCheckPlay() ) {
				_stay_state = eSTAY.NORMAL;
				SetPartsHideDefault();
				_climb = false;

				if (_core_collision && IsMasterRolling () ) {
					if (UnityEngine.Random.Range (0, 2) == 0)
						StartRollingForward ();
					else {
						float ang_std = Utils.GetStandardAngle (_direction, _side);
						eSIDE s = GetPushedTo (ang_std);
						StartRollingHard (s, ang_std, eROLLING_STATE.ROLLING);
					}
				} else {
					SetNextBehavior ();
				}
			}
			else
			if ( eSTATE.SLEEP == _parent_pig._state && !_from_front && !_flat_collision ) {
				// クリックなどで、振り向いたので転がる！
				if ( IsMasterRolling() ) {
					// 前か、後ろへ転がる
					if (UnityEngine.Random.Range (0, 2) == 0)
						StartRollingForward ();
					else {
						float ang_std = Utils.GetStandardAngle (_direction, _side);
						eSIDE s = GetPushedTo (ang_std);
						StartRollingHard (s, ang_std, eROLLING_STATE.ROLLING);
					}
				}
				// This branch runs on each tick of the get-off animation while the parent sleeps
				// and the pig is neither _from_front nor on the flat collider. A pig with rolling
				// mastered starts a roll, and _climb is cleared either way.
				_climb = false;
			}
		}
	}

	//-------------------------------------------------------------------------
	void OnStayEnterBox()
	{
		// A missing box, or one in EXIT, PAUSE or NONE state, aborts the box visit.
		if ( null==_enter_box || eBOX_STATE.EXIT == _enter_box._box_state || eBOX_STATE.PAUSE == _enter_box._box_state || eBOX_STATE.NONE == _enter_box._box_state ) {
			Log( "_enter_box == null or invalid state" );
			StartGetOff();

			// When entering, the pig backs out 50 units along GetTurnAngle of its facing; when
			// exiting, it leaves the box and walks 50 units forward.
			if ( eENTER_STATE.ENTER == _enter_state )
				_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 50.0f, Utils.GetTurnAngle( Utils.GetStandardAngle( _direction, _side ) ) );
			else {
				// The box can be null here, so it is checked before ExitBox.
				if ( null != _enter_box )
					_enter_box.ExitBox( this );
				_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 50.0f, Utils.GetStandardAngle( _direction, _side ) );
			}
			if (IsMasterRolling()) {
				float ang_std = Utils.GetStandardAngle( _direction, _side );
				if (IsRollingForward (ang_std)) {
					// 前に転がる
					StartRollingForward ();
				} else {
					eSIDE s = GetPushedTo (ang_std);
					StartRollingHard (s, ang_std, eROLLING_STATE.ROLLING);
				}
			}
		} else {
			int frame_now = GetFrameNow( _sprite );

			// Movement during get-on happens only when entering, toward the box position raised 5
			// units, at 1x, 3x or 0.5x walk speed by frame. An exiting pig stays put until the
			// animation ends.
			if ( eSTAY.GET_ON == _stay_state ) {
				if ( eENTER_STATE.ENTER == _enter_state ) {
					Vector2 v = _enter_box.LocalPosition();
					v.y += 5;	// ハードコーディングです
					// 乗り移り開始
					if ( 3 <= frame_now && 9 > frame_now ) {
						// 遅く移動
						transform.localPosition = Vector2.MoveTowards( transform.localPosition, v, _walk_speed * 1.0f * Time.deltaTime );
					}
					else
						if ( 9 <= frame_now && 12 > frame_now ) {
							// 速く移動
							transform.localPosition = Vector2.MoveTowards( transform.localPosition, v, _walk_speed * 3.0f * Time.deltaTime );
						}
						else {
							// とても遅く移動
							transform.localPosition = Vector2.MoveTowards( transform.localPosition, v, _walk_speed * 0.5f * Time.deltaTime );
						}
				}
				// Get-on ends straight into get-off. For an entry the box's EnterBox supplies the
				// in-box target; for an exit the target is 50 units ahead after the box releases
				// the pig.
				if ( false==_sprite.AnimationCheckPlay() ) {
					Utils.TurnTo( _side, transform );

					StartGetOff();
					if ( eENTER_STATE.ENTER == _enter_state ) {
						_target = _enter_box.EnterBox( this );
					}
					else {
						_enter_box.ExitBox( this );
						_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 50.0f, Utils.GetStandardAngle( _direction, _side ) );
					}

					_pm._hm.TimesOccurHappy( Pig.d.character[DATA_ID].node[14].data[2].point, "Climbing up!\n" );// HAPPY
				}
			} else
			if ( eSTAY.GET_OFF == _stay_state ) {
				// 乗り降り開始
				if ( 0 <= frame_now && 6 > frame_now ) {
					// 遅く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _target, _walk_speed * 1.0f * Time.deltaTime );
				}
				else
				if ( 6 <= frame_now && 8 > frame_now ) {
					// 速く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _target, _walk_speed * 4.0f * Time.deltaTime );
				}
				else
				if ( 8 <= frame_now && 12 > frame_now ) {
					// 早く移動
					transform.localPosition = Vector2.MoveTowards( transform.localPosition, _target, _walk_speed * 4.0f * Time.deltaTime );
				}
				// Box get-off moves at 1x, 4x and 4x walk speed for frames 0–5, 6–7 and 8–11.
				if ( false==_sprite.AnimationCheckPlay() ) {
					SetPartsHideDefault();
					_stay_state = eSTAY.NORMAL;
					InitGetonObj();
					if ( eENTER_STATE.ENTER == _enter_state ) {
						// _target is saved and restored around StartLookin so the in-box target
						// from EnterBox survives the call.
						Vector2 target = _target;
						StartLookin( _enter_box );
						_target = target;
						// Setting EXIT makes the later StartGetOn(_enter_box) from OnStayLookin
						// take the exit path of the GET_ON branch.
						_enter_state = eENTER_STATE.EXIT;
					}
					else {
						// 普段の挙動ループ
						_enter_state = eENTER_STATE.NONE;
						_enter_box = null;
						// Same 1-in-10 roll chance as after a normal get-off; a failed inner coin
						// flip starts nothing.
						if ( IsMasterRolling() && eSTATE.ROLLING != _state 
							&& (UnityEngine.Random.Range(0, 10) == 1 ) ) {
							// Rollingに入る可能性のある状態か
							if (UnityEngine.Random.Range (0, 2) == 0) {
								// 前方へ転がる
								StartRollingForward ();
							}
						} else {
							SetNextBehavior();
						}
					}
				}
			}
		}
	}

	//-------------------------------------------------------------------------
	bool ClimbGetOff( eDIR dir, eSIDE side )
	{
		// This only acts while the parent sleeps. It returns true after starting get-off when the
		// pig is off the flat collider or its body point is outside it, aiming 100 units toward an
		// angle from GetParentSleepAvoidAngle.
		if ( _parent_pig._state == eSTATE.SLEEP ) {
			if ( !_flat_collision || false==Utils.ColliderContains( _parent_pig._flat_collider.GetComponent<Collider2D>(), PartsWorldPos(Pig.ePARTS.BODY) ) ) {
				StartGetOff();
				_state = eSTATE.STAY;
				int a = Utils.GetParentSleepAvoidAngle( _parent_pig, transform.position ); // 腹からランダムで外側
				_climb_target = Utils.GetPosFromDistanceAndAngle( transform.localPosition, 100.0f, a );
				return true;
			}
		}
		return false;
	}

	//-------------------------------------------------------------------------
	bool CanKeepGetOnButton( Table b )
	{
		// The pig must be strictly within dx horizontally and dy vertically of the button. For
		// example, an offset of (50, 10) keeps it on a MEAL button (100 by 15) but not on other
		// buttons (10 by 5).
		Vector2 vbtn = b.LocalPosition();
		int dx = 10;
		int dy = 5;
		if ( Table.eBUTTON.MEAL == b._type ) {
			dx = 100;
			dy = 15;
		}
		if ( Mathf.Abs( transform.localPosition.x - vbtn.x ) < dx ) {
			if ( Mathf.Abs( transform.localPosition.y - vbtn.y ) < dy ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// _climb_button must be non-null, since CanKeepGetOnButton reads it. The method returns true
	/// whenever the pig is out of range, including when GetOffButton only forgets the button.
	/// </summary>
	bool ClimbButtonGetOff()
	{
		if ( !CanKeepGetOnButton( _climb_button ) ) {
			GetOffButton( _climb_button );
			return true;
		}
		return false;
	}

	public void GetOffButton( Table b )
	{
		// Only the button currently climbed is handled; any other is logged and ignored.
		if ( _climb_button == b ) {
			// In CONVEX or SUNKEN state the button becomes the geton object and the pig walks 100
			// units forward off it.
			if (Table.eTABLE_STATE.CONVEX == b._table_state || Table.eTABLE_STATE.SUNKEN == b._table_state) {
				_log_4("凸 : " + b._table_state + " >> GETOFF");
				SetGetonObj (b);
				StartGetOff ();
				_state = eSTATE.STAY;
				_target = Utils.GetPosFromDistanceAndAngle (transform.localPosition, 100.0f, Utils.GetStandardAngle (_direction, _side));
			} else {
				// スイッチたちの凹凸状態が何かしらのセットで行われている途中！
				_climb_button = null;
			}
		} else {
			Log( "Button who are you? " + _climb_button );
		}
	}

	/// <summary>
	/// Only the box the pig is in can release it: playful target and box are cleared and the pig
	/// returns to STAY.
	/// </summary>
	public void ExitBox( PresentBox box )
	{
		if ( _enter_box == box ) {
			InitPlayfulObj();
			_enter_box = null;
			Utils.TurnTo( _side, transform );
			_state = eSTATE.STAY;
		} else {
			Log( "Box who are you? " + _enter_box );
		}
	}

	//-------------------------------------------------------------------------
	void OnStayPlayful()
	{
		// While a playful target exists, the nose-top part drifts toward _target at 5 units per
		// second.
		if ( null != _playful_obj ) {
			float spd = 5.0f * Time.deltaTime;
			DoMoveTowardsForParts( PartsPos(Pig.ePARTS.NOSE_TOP), _target, spd );
		}

		// 聞き耳を立てた直後、遊びの目標に向かう挙動
		if ( ( eSTAY.PLAYFUL == _stay_state ) || ( eSTAY.PLAYFUL_TURN == _stay_state ) ) {
			// Only PLAYFUL moves the body, at 10 units per second; PLAYFUL_TURN holds position.
			if ( eSTAY.PLAYFUL == _stay_state ) {
				float f = 10.0f * Time.deltaTime;
				transform.localPosition = Vector2.MoveTowards( transform.localPosition, _target, f );
			}
			// When the animation ends: with another little pig, Range(0, 3) != 1 gives a 2-in-3
			// chance to play again. With a fixed object there is a 1-in-5 chance of a playful
			// turn, otherwise the pig returns to NORMAL.
			if ( false==_sprite.AnimationCheckPlay() ) {
				_adjust_turn_migration.dir = eDIR.IGNORE;
				Utils.TurnTo( _side, transform );
				if ( null!=_playful_obj && _playful_obj.IsLittlePig() ) {
					_stay_state = eSTAY.NORMAL;
					LittlePig pig = _playful_obj.GetComponent< LittlePig >();
					Utils.TurnTo( _side, transform );
					if ( 1 != UnityEngine.Random.Range(0, 3) ) {
						// 遊び直し
						StartPlayfulEachOther( pig );
					}
					else {
						// そのまま振り向いて終了
						InitPlayfulObj();
						SetStayAnimation( _direction, _face_dir );
					}
				}
				else {
					// 遊ぶ相手は固定物。
					if ( UnityEngine.Random.Range(0, 5) == 0 ) {
						DoPlayfulTurn();
						_stay_state = eSTAY.PLAYFUL_TURN;
					}
					else {
						_stay_state = eSTAY.NORMAL;
						Utils.TurnTo( _side, transform );
						SetStayAnimation( _direction, _face_dir );
					}
				}
			}
		}
	}

	//-------------------------------------------------------------------------
	void OnStaySitting()
	{
		// The sitting start animation leads into the repeating SITTING loop.
		if ( eSTAY.SITTING_START == _stay_state ) {
			if ( false == _sprite.AnimationCheckPlay() ) {
				SetSittingAnimation();
				_stay_state = eSTAY.SITTING;
			}
		} else
		if ( eSTAY.SITTING == _stay_state ) {
			if ( false == _sprite.AnimationCheckPlay() ) {
				// Stopping from an UP face first changes face, and the next loop then ends
				// sitting, so _play_count is incremented rather than decremented on that loop.
				if ( IsNeedStop() ) {
					if ( eFACE_DIR.UP != _face_dir ) {
						SetSittingEndAnimation();
						_stay_state = eSTAY.SITTING_END;
					}
					else {
						_play_count ++;
						// UpR か UpL かランダムに
						eFACE_DIR next = eFACE_DIR.FRONT;	// up 以外なら正面にしておく
						// With both up faces mastered, the choice is 50% UP_L and 50% UP_R. With
						// only UP_L mastered it is 50% UP_L and 50% FRONT; with neither it is
						// FRONT.
						if ( d.IsMaster( DATA_ID, SITTING_UP, d.FaceToID(eFACE_DIR.UP_L) ) && (UnityEngine.Random.Range(0, 2) == 0) ) {
							next = eFACE_DIR.UP_L;
						}
						else
						if ( d.IsMaster( DATA_ID, SITTING_UP, d.FaceToID(eFACE_DIR.UP_R) ) ) {
							next = eFACE_DIR.UP_R;
						}
						SetSittingChgAnimation( _face_dir, next );
						_face_dir = next;
					}
				} else {
					// Each non-stopping loop picks the next face, replaying the sitting animation
					// if unchanged, and lowers _play_count by one.
					eFACE_DIR n = SetSittingNextFaceDir( _face_dir );
					if ( n == _face_dir ) {
						SetSittingAnimation();
					} else {
						SetSittingChgAnimation( _face_dir, n );
						_face_dir = n;
					}
					_play_count --;
				}
			}
		} else
		if ( eSTAY.SITTING_END == _stay_state ) {
			// After the end animation the pig returns to a normal stay, with the adjust-turn
			// migration disabled.
			if ( false == _sprite.AnimationCheckPlay() ) {	// idle終了へ段階遷移
				_adjust_turn_migration.dir = eDIR.IGNORE;
				_stay_state = eSTAY.NORMAL;
				SetStayAnimation( _direction, _face_dir );
			}
		}
	}

	//-------------------------------------------------------------------------
	void OnStayLookin()
	{
		// Losing the playful object outside LOOKIN_END forces an up face and either the box get-on
		// or the look-in end. The early return skips the substate handling.
		if ( null == _playful_obj && eSTAY.LOOKIN_END != _stay_state ) {
			_face_dir = eFACE_DIR.UP;
			if ( _enter_box != null ) {
				// どこかに入る挙動
				StartGetOn( _enter_box );
			}
			else {
				// 余所見終わり
				SetLookinEndAnimation();
				_stay_state = eSTAY.LOOKIN_END;
				SetPartsHideDefault();
			}
			return;
		}

		if ( eSTAY.LOOKIN_START == _stay_state ) {
			// Look-in start moves toward _target at 30 units per second and hides parts for
			// look-in from frame 3 onward.
			transform.localPosition = Vector2.MoveTowards( transform.localPosition, _target, 30.0f * Time.deltaTime );
			if ( false == _sprite.AnimationCheckPlay() ) {
				SetLookinAnimation();
				_stay_state = eSTAY.LOOKIN;
			}
			else
			if ( GetFrameNow( _sprite ) >= 3 ) {
				SetPartsHideLookin();
			}
		} else
		if ( eSTAY.LOOKIN == _stay_state ) {
			// Inside a box the position snaps to the box's EnterTarget every tick.
			if ( _enter_box != null ) {
				// 箱専用の繰り返しループ。 カメラは気にしない
				_target = _enter_box.EnterTarget( this );
				transform.localPosition = _target;
			}

			if ( false == _sprite.AnimationCheckPlay() ) {
				// The pig stops when IsNeedStop holds or it is more than 0.1 units from _target. A
				// pig not facing up first turns up, so finishing takes at least one more loop.
				if ( IsNeedStop() 
					|| 0.1f < Vector2.Distance( transform.localPosition, _target ) ) {
					// ある程度のレベルで行動可能時刻なら
					if ( _face_dir == eFACE_DIR.UP ) {
						// 上向きだったら、見上げ終わり
						if ( _enter_box != null ) {
							// どこかに入る挙動
							Log( _enter_state );
							StartGetOn( _enter_box );
						}
						else {
							// 余所見終わり
							SetLookinEndAnimation();
							_stay_state = eSTAY.LOOKIN_END;
							SetPartsHideDefault();
						}
					} else {
						// 上を見てなかったら、上向きに変化
						_play_count ++;
						SetLookinChgAnimation( eFACE_DIR.UP );
						_face_dir = eFACE_DIR.UP;
					}
				} else {
					// 行動可能でない時刻 
					eFACE_DIR n = SetLookinNextFaceDir( _face_dir );
					if ( n == _face_dir ) {
						SetLookinAnimation();
					} else {
						SetLookinChgAnimation( n );
						_face_dir = n;
					}
					_play_count --;
				}
			}
		} else
		if ( eSTAY.LOOKIN_END == _stay_state ) {
			// Finishing look-in clears the playful object, button and box, and resets _play_count
			// to 1.
			if ( false == _sprite.AnimationCheckPlay() ) {	// idle終了へ段階遷移
				_adjust_turn_migration.dir = eDIR.IGNORE;
				_stay_state = eSTAY.NORMAL;
				InitPlayfulObj();
				_climb_button = null;
				if ( _enter_box != null ) {
					_enter_box.ExitBox( this );
					_enter_box = null;
				}
				_play_count = 1;
				SetStayAnimation( _direction, _face_dir );
			}
		}
	}

	/// <summary>
	/// From UP, Range(0, 5) gives 1 in 5 UP_R, 1 in 5 UP_L and 3 in 5 unchanged. From any other
	/// face there is a 1-in-5 chance of returning to UP.
	/// </summary>
	protected eFACE_DIR SetLookinNextFaceDir( eFACE_DIR now )
	{
		eFACE_DIR next = now;
		if ( now == eFACE_DIR.UP ) {
		//下向きの時 上向きになる抽選。
			// 自分の下を見ている時は、上に戻りやすい
			int lot = UnityEngine.Random.Range( 0, 5 );
			if ( lot == 1 ) {
				next = eFACE_DIR.UP_R;
			} else
			if ( lot == 2 ) {
				next = eFACE_DIR.UP_L;
			}
		} else {
			if ( UnityEngine.Random.Range( 0, 5 ) == 1 ) {
				next = eFACE_DIR.UP;
			}
		}
		return next;
	}
}
