/*
 * Handles a little pig's collision avoidance and starts most of its state changes. The Avoid
 * methods run against the food, hole and box it currently collides with. They nudge
 * transform.localPosition directly, or hand off to get-on, grab or turn starters. DoAvoidParent
 * stores an AVOID target in _force_target, and StartTurn later reads it to pick _target. Most
 * Start methods follow one pattern: SetPrevState, then set _state and its sub-states, choose an
 * animation, collider and target, and finish with Utils.TurnTo. The d.IsMaster checks decide which
 * of the grab, get-on and jump behaviours are available at all.
 */
using UnityEngine;

public partial class LittlePig : Pig {
    // M4_: 어미돼지 장난감, Food물체와 충돌 시 사이드별로 회피방향 검사
    private void AvoidFood() {
        // Only acts while touching a food and not climbing. A food in APPEAR is always pushed away
        // from, and a NORMAL food may lead to a grab, a get-on or a push.
        if(_collision_food != null && !_climb) {
            if(_collision_food._food_state == Food.eFOOD_STATE.APPEAR) { // 일단 Food가 표시중이면 조심
                // The offset is added to the current local position, so calls on successive frames
                // keep adding to it.
                Vector2 avoid_pos = Utils.GetAvoidPosFromTarget(_collision_food.transform.localPosition, transform.localPosition);
                transform.localPosition = new Vector2(transform.localPosition.x + avoid_pos.x, transform.localPosition.y + avoid_pos.y);
            }
            else if(_collision_food._food_state == Food.eFOOD_STATE.NORMAL) {
                // Interaction needs all of these: not turning, a non-mini food nobody rides, this
                // pig riding and playing with nothing, and either moving or standing in a NORMAL
                // or STRUGGLE stay.
                if(_state != eSTATE.TURN && !_collision_food._food_mini && _collision_food._geton_obj == null && _geton_obj == null && _playful_obj == null &&
                    (IsMove() || (_stay_state == eSTAY.NORMAL || _stay_state == eSTAY.STRUGGLE ))) {
                    // The face position is tested in world space against the food's collider, so
                    // only a face touch starts an interaction.
                    if(_collision_food._collider.GetComponent<Collider2D>().OverlapPoint(PartsWorldPos(ePARTS.FACE))) {
                        // A true result means the playful grab has taken over and nothing else
                        // happens; a false result falls through to get-on or push.
                        if(StartPlayfulGrab(_collision_food)) ;
                        else {
                            // Random.Range with ints excludes the upper bound, so 0..9 gives a 1
                            // in 10 get-on chance when get-on is mastered; otherwise the pig is
                            // pushed away.
                            int random = Random.Range(0, 10);
                            if(IsMasterGeton() && random == 0)
                                StartGetOn(_collision_food);
                            else {
                                Vector2 avoid_pos = Utils.GetAvoidPosFromTarget(_collision_food.transform.localPosition, transform.localPosition);
                                transform.localPosition = new Vector2(transform.localPosition.x + avoid_pos.x, transform.localPosition.y + avoid_pos.y);
                            }
                        }
                        // Returning here keeps the general push below from also firing after an
                        // interaction was decided.
                        return;
                    }
                }

                // Reached when the face did not touch or interaction was not allowed; a pig
                // already riding or playing with this food is left in place.
                if(_collision_food._geton_obj != this && _collision_food._playful_obj != this) {  // 일단 _collision_food에 타고있진 않으면 조심
                    Vector2 avoid_pos = Utils.GetAvoidPosFromTarget(_collision_food.transform.localPosition, transform.localPosition);
                    transform.localPosition = new Vector2(transform.localPosition.x + avoid_pos.x, transform.localPosition.y + avoid_pos.y);
                }
            }
        }
    }

    /// <summary>
    /// Each overlapping hole adds its own offset in the same call, scaled by 5, so two holes give
    /// two stacked pushes.
    /// </summary>
    private void AvoidHole() {
		for (int k = 0; k < _collision_hole_list.Count; k++) {
			Hole hole = (Hole)_collision_hole_list [k];
			Vector2 avoid_pos = Utils.GetAvoidPosFromTarget(hole.transform.localPosition, transform.localPosition) * 5;
			transform.localPosition = new Vector2 (transform.localPosition.x + avoid_pos.x, transform.localPosition.y + avoid_pos.y);
		}
	}

	private void AvoidBox() {
		// Climbing, climbing a button, entering a box, feeding and sleeping each end the method
		// before any box is examined, logging the reason.
		if (_climb) {
			_log_4 ("Now Climbing Parent");
			return;
		}
		if (_climb_button != null) {
			_log_4 ("Now Climbing button: " + _climb_button);
			return;
		}
		if (_enter_box != null) {
			_log_4 ("Now BOX entering: " + _enter_box._box_state);
			return;
		}
		if (_state == eSTATE.FEED || _state == eSTATE.SLEEP) {
			// 자고 있을때는 아무것도 피하지 않음.
			_log_4 ("now SLEEPING or FEEDING: " + _state);
			return;
		}
		for (int k = 0; k < _collision_box_list.Count; k++) {
			PresentBox box = (PresentBox)_collision_box_list [k];
			// A null entry ends processing of the whole list, not just that entry.
			if (box == null) {
				return;
			}

			_log_4 (box.gameObject.name + " : " + box._box_state);
			// A box on a pedestal is only handled when the table is CONCAVE; any other table state
			// ends the method for all remaining boxes.
			if (box._pedestal != null) {
                if(box._pedestal._table_state != Table.eTABLE_STATE.CONCAVE) {
					_log_4 ("pedestal is " + box._pedestal._table_state + " END");
					return;
				}
			}
			bool ok_one = false;
			if (box.IsPossibleToEnter (this))
				ok_one = true;

			// Random.Range(0, 4) != 3 gives a 3 in 4 chance of entering when the box accepts this
			// pig and get-on is mastered. On the 1 in 4 miss, a mastered grab is tried instead.
			if (ok_one && IsMasterGeton () && UnityEngine.Random.Range(0, 4) != 3) {
				// _enter_box is set before StartGetOn, so the early return above skips box
				// avoidance on later calls while entering.
				_enter_box = box;
				_enter_state = eENTER_STATE.ENTER;
				StartGetOn (box);
				return;
			} else if (ok_one && IsMasterGrab()) {
                StartGrabItem(box);
                return;
			} else if (IsMove ()) {
                // With no usable route the pig stops. When a route exists but _enable_migration
                // differs from the current heading, it turns one step toward that route.
                if (ChkEnableMigration(_direction, _side, TargetWorldDistance(0.1f)) == false) {    // 상호 작용 불가.
					if (_state != eSTATE.STAY) {
						StartStay (_face_dir);
						_log_4 ("Collision, non route >> STAY");
					}
				} else if (_enable_migration.dir != _direction || _enable_migration.side != _side    // 가고자 하는 방향이 상호작용 방향이랑 다름.
                    ) {
					// No new turn is started while already turning, so an ongoing turn is not
					// restarted on every call.
					if (_state != eSTATE.TURN) {
						Utils.sMigration next = Utils.GetNextToTarget (_direction, _side, _enable_migration);
						_log_4 ("Collision, chk route >> TURN : " + next.dir + " " + next.side);
						StartTurn (next);
					}
				}
			}

			// M3_: 박스 피하기
			float x = 0;
			// The sideways push is 2 units away from the box. Example: box at x=3 and pig at x=1
			// gives x=-2, moving the pig to -1. The push runs even after the stay or turn branch
			// above.
			if (box.LocalPosition ().x > transform.localPosition.x) 
				x = -2f;
			else 
				x = 2f;

			float y = 0.5f;

			// M4_: 수정함, 랩에 들어가버림
			if(_pm._tab == PigManager.eTAB.MODE_4) {
				// In MODE_4 the shove shrinks to 0.1 sideways and 0.1 vertically.
				x *= 0.05f;
				y = 0.1f;
			}

			// A box above pushes the pig down. A box at the same height or below pushes it up.
			if (box.LocalPosition ().y > transform.localPosition.y)
				transform.localPosition = new Vector2 (transform.localPosition.x + x, transform.localPosition.y - y);
			else
				transform.localPosition = new Vector2 (transform.localPosition.x + x, transform.localPosition.y + y);
				

			// A moving pig gets a fresh target 5 units ahead along its current heading, measured
			// from the shoved position.
			if(IsMove())
				_target = Utils.GetPosFromDistanceAndAngle (transform.localPosition, 5f, Utils.GetStandardAngle (_direction, _side));
		}
	}

    /// <summary>
    /// The four mastery checks call d.IsMaster for this character with the same second argument and
    /// a different third one. The grab, get-on and jump checks gate branches in this file.
    /// </summary>
    public override bool IsMasterJump() {
        return d.IsMaster(DATA_ID, 14, 0);
    }

    public override bool IsMasterGrab() {
        return d.IsMaster(DATA_ID, 14, 3);
    }
    
    public override bool IsMasterGeton() {
        return d.IsMaster(DATA_ID, 14, 2);
    }

    public override bool IsMasterRolling() {
        return d.IsMaster(DATA_ID, 14, 1);
    }

	/// <summary>
	/// When not moving, returns (x, y) unchanged. When moving, the angle to _target picks one of
	/// twelve 30 degree sectors, and in each sector a component of a given sign is multiplied by 2
	/// or 3. Example: angle 15 with x=-1, y=1 gives (-3, 1). Angles outside 0..360 change nothing.
	/// </summary>
	public Vector2 SetAngleCorrect(float x, float y) {
		Vector2 result = new Vector2 (x, y);
		if (IsMove ()) {
			float angle = Utils.GetAngle ((Vector3)transform.localPosition, (Vector3)_target);
			if (0 <= angle && angle < 30) result.x = 	x < 0 ? result.x * 3 : result.x;
			else if (30 <= angle && angle < 60) {		result.x = 	x < 0 ? result.x * 2 : result.x;
														result.y = 	y < 0 ? result.y * 2 : result.y;
			}
			else if (60 <= angle && angle < 90) result.y = 	y < 0 ? result.y * 3 : result.y;
			else if (90 <= angle && angle < 120) result.y = 	y < 0 ? result.y * 3 : result.y;
			else if (120 <= angle && angle < 150) {		result.x = 	x > 0 ? result.x * 2 : result.x;
														result.y = 	y < 0 ? result.y * 2 : result.y;
			}
			else if (150 <= angle && angle < 180) result.x = 	x > 0 ? result.x * 3 : result.x;
			else if (180 <= angle && angle < 210) result.x = 	x > 0 ? result.x * 3 : result.x;
			else if (210 <= angle && angle < 240) {		result.x = 	x > 0 ? result.x * 2 : result.x;
														result.y = 	y > 0 ? result.y * 2 : result.y;
			}
			else if (240 <= angle && angle < 270) result.y = 	y > 0 ? result.y * 3 : result.y;
			else if (270 <= angle && angle < 300) result.y = 	y > 0 ? result.y * 3 : result.y;
			else if (300 <= angle && angle < 330) {		result.x = 	x < 0 ? result.x * 2 : result.x;
														result.y = 	y > 0 ? result.y * 2 : result.y;
			}
			else if (330 <= angle && angle <= 360) result.x = 	x < 0 ? result.x * 3 : result.x;
		}
		return result;
	}

	/// <summary>
	/// Each guard below returns with no effect, so avoidance happens only when no event runs and
	/// the pig is free of riding, climbing, rolling, feeding and sleeping.
	/// </summary>
	protected virtual void DoAvoidParent() {
		if (_pm._event != PigManager.eEVENT.NONE)
			return;
		if (_geton_obj != null)
			return;
		if (_climb)
			return;
		// A pig whose stomach[0] is under 10 while in forced tracking is not diverted.
		if (d.stomach [0] < 10 && _sub_state == eSUB_STATE.TRACKING_FORCE)
			return;
		if (_rolling_state != eROLLING_STATE.NONE)
			return;
		if (_state == eSTATE.FEED)
			return;
		if (_feed_state == eFEED_STATE.GOTO_BOOBS)
			return;
		if (_parent_pig._state == eSTATE.FEED)
			return;
		if (_state == eSTATE.SLEEP || _reserved_state == eSTATE.SLEEP)
			return;
		// When the parent sleeps, the pig stops and reserves sleep instead of avoiding. The
		// reservation is made only once, while _reserved_state is still NONE, and the method
		// returns either way.
		if (_parent_pig._state == eSTATE.SLEEP && _state != eSTATE.SLEEP && _state != eSTATE.TURN && _stay_state != eSTAY.PLAYFUL_TURN && _sleep_countdown == 0) {
			if (_reserved_state == eSTATE.NONE) {
				StartStay (_face_dir);
				// IGNORE clears any pending turn adjustment so it cannot override the stop.
				_adjust_turn_migration.dir = ExObject.eDIR.IGNORE;
				_reserved_state = eSTATE.SLEEP;
			}
			return;
		}

		// A zero force-target position counts as no force target, so a new avoid target is only
		// chosen when none is active.
		if (_force_target.pos == Vector2.zero) {
			_avoid_parent = true;
			// Without a core collision and with a sleeping parent, 1 in 3 calls skip the rest,
			// though _avoid_parent is already set.
			if (_core_collision == false) {
				if (_parent_pig._sleep_state == eSLEEP.SLEEPING && Random.Range (0, 3) == 0)
					return;
			}
            // The value from _angle is replaced at once by the angle from the parent's position to
            // this pig.
            float angle = _angle;
            angle = Utils.GetAngle (_parent_pig.transform.localPosition, transform.localPosition);

            // When the parent moves, turns or sleeps, or on a core collision, the escape angle's
            // migration is compared with the current heading. A roughly opposite match sets
            // _backward, which StartTurn uses to flip _angle.
            if (_parent_pig._state == ExObject.eSTATE.RUN ||
				_parent_pig._state == ExObject.eSTATE.WALK ||
				_parent_pig._state == ExObject.eSTATE.TURN ||
				_parent_pig._state == ExObject.eSTATE.SLEEP ||
				_core_collision == true) {
				_play_count = 0;
				Utils.sMigration m = Utils.GetMigration (angle);
				switch (_direction) {
				case ExObject.eDIR.UPWARD: 
					if (ExObject.eDIR.DOWNWARD == m.dir) _backward = true;
					break;
				case ExObject.eDIR.DIAGONAL_UPWARD: 
					if (_side != m.side)
						if (ExObject.eDIR.DOWNWARD_SIDE == m.dir)
							_backward = true;
					break;
				case ExObject.eDIR.HORIZONTAL_UPWARD: 
					if (_side != m.side)
						if (ExObject.eDIR.DIAGONAL_DOWNWARD == m.dir)
							_backward = true;
					break;
				case ExObject.eDIR.HORIZONTAL: 
					if (_side != m.side)
						if (ExObject.eDIR.HORIZONTAL == m.dir)
							_backward = true;
					break;
				case ExObject.eDIR.DIAGONAL_DOWNWARD: 
					if (_side != m.side)
						if (ExObject.eDIR.UPWARD == m.dir)
							_backward = true;
					break;
				case ExObject.eDIR.DOWNWARD_SIDE: 
					if (ExObject.eDIR.UPWARD == m.dir)
						_backward = true;
					else if (_side != m.side)
						if (ExObject.eDIR.UPWARD == m.dir)
							_backward = true;
					break;
				default: 
					if (ExObject.eDIR.UPWARD == m.dir)
						_backward = true;
					break;
				}
			}

			Vector2 pos;
			// Integer ranges: the target lies 5..9 units along the angle when the parent sleeps,
			// and 10..29 otherwise.
			if (_parent_pig._state == eSTATE.SLEEP) {
				pos = Utils.GetPosFromDistanceAndAngle (transform.localPosition, Random.Range (5, 10), angle);
			} else {
				pos = Utils.GetPosFromDistanceAndAngle (transform.localPosition, Random.Range (10, 30), angle);
			}
			// Tagged AVOID; StartTurn aims straight at this position once it is within 10 units.
			_force_target.Set (pos, Utils.ePURPOSE.AVOID);

			_target_over = false;
			// Resetting _target to the current position drops the old walk target until the force
			// target takes effect.
			_target = transform.localPosition;
			_play_count = 0;

			_chase_pig = 0xb;
			// Only with this mastery is the sub-state set to AVOID. _prev_state RUN, or DASH on a
			// core collision, then makes StartTurn choose a run or dash turn animation.
			if (d.IsMaster (DATA_ID, RUN_FR, 0)) {
				_sub_state = eSUB_STATE.AVOID;
				_prev_state = eSTATE.RUN;
				if (_core_collision == true) {
					_sub_state = eSUB_STATE.AVOID;
					_prev_state = eSTATE.DASH;
				}
			}
		}
	}

	/// <summary>
	/// The two log lines are diagnostic only; the turn goes ahead regardless.
	/// </summary>
	protected override void StartTurn(Utils.sMigration m) {
		if (_state == eSTATE.TURN && _sprite.AnimationCheckPlay ())
			Log ("NOW Tunning");
		if (_geton_obj != null && _geton_start)
			Log ("GETON_START");
		
		// _prev_state is read further down to choose the animation, so it is captured before
		// _state becomes TURN at the end.
		SetPrevState ();
		_adjust_turn_migration.dir = ExObject.eDIR.IGNORE;
		SetDirection (m.dir, m.side);
		// The new heading's standard angle, reversed when _backward was set by parent avoidance.
		_angle = Utils.GetStandardAngle (_direction, _side);
		
		if (_backward)
			_angle = Utils.GetTurnAngle (_angle);

		// A force target within 10 units becomes the target directly; a farther one is approached
		// through a point along _angle. Without a force target, the target is 10 units ahead.
		if (_force_target.pos != Vector2.zero) {
			if (10 > _force_target.Distance (transform.localPosition))
				_target = _force_target.pos;
			else
				_target = Utils.GetPosFromDistanceAndAngle (transform.localPosition, TargetDistance (10), _angle);
		} else {
			_target = Utils.GetPosFromDistanceAndAngle (transform.localPosition, 10, _angle);
		}
		

		// Coming from RUN or DASH, the face direction is derived from the previous and new
		// directions. DASH then picks between the dash and fast turn animations 50/50.
		if (_prev_state == ExObject.eSTATE.RUN || _prev_state == ExObject.eSTATE.DASH) {
			PigAnimation.eFACE_DIR tfd = GetTurnFaceDir (_prev_direction, _direction, _side);
			if (_face_dir != tfd) {
				_face_dir = tfd;
			}
			if (_prev_state == ExObject.eSTATE.RUN) {
				SetRunTurnAnimation ();
			} else if (_prev_state == ExObject.eSTATE.DASH) {
				if (UnityEngine.Random.Range (0, 2) == 0)
					SetDashTurnAnimation ();
				else
					SetFastTurnAnimation ();
			}
		} else {
			ExObject.eSTATE set_walk = (_prev_state == ExObject.eSTATE.WALK) ? _prev_state : ExObject.eSTATE.NONE;
			// When TurnAdjustFaceDir reports true, the method returns before _state is set to TURN
			// and before the transform is turned.
			if (TurnAdjustFaceDir (set_walk)) {
				return ;
			}
			SetTurnAnimation ();
		}
		
		_state = ExObject.eSTATE.TURN;
		SetPartsHideDefault ();
		// Unlike the other starters, this turns the transform toward _prev_side.
		Utils.TurnTo (_prev_side, transform);
	}

	protected override void StartSleep() {
        _on_walk_scratch = false;

        // A pig not facing front first stays, turns to FRONT and reserves sleep, with _play_count
        // 3.
        if (_face_dir != PigAnimation.eFACE_DIR.FRONT) {
			_state = ExObject.eSTATE.STAY;
			_to_face_dir = PigAnimation.eFACE_DIR.FRONT;
			_play_count = 3;
			_reserved_state = ExObject.eSTATE.SLEEP;
		} else if (_parent_pig._play_count > 10) {
			if (_reserved_state == ExObject.eSTATE.SLEEP)
				_reserved_state = ExObject.eSTATE.NONE;
			SetPrevState ();
			_state = ExObject.eSTATE.SLEEP;
			_sleep_state = eSLEEP.SLEEP_TO;
			// Example: a parent count of 20 gives this pig 12..15, since Random.Range(5, 9) yields
			// 5..8.
			_play_count = _parent_pig._play_count - Random.Range(5, 9);
			_face_dir = PigAnimation.eFACE_DIR.FRONT;

			// sleep_pose 설정.
			_sleep_pose = PigAnimation.eSLEEP_POSE.NORMAL_1;
			// The int range 0..2 is stored as a float; 0 keeps NORMAL_1.
			float rand = Random.Range(0, 3);
			if (rand == 1) _sleep_pose =  PigAnimation.eSLEEP_POSE.NORMAL_2;
			else if (rand == 2) _sleep_pose =  PigAnimation.eSLEEP_POSE.NORMAL_3;

			SetSleepToAnimation (PigAnimation.eSLEEP_POSE.IGNORE);
		} else {
			_play_count = 1;
			_reserved_state = ExObject.eSTATE.NONE;
		}
		Utils.TurnTo (_side, transform);
	}

	private void StartFeed() {
        _on_walk_scratch = false;
        InitGetonObj();
        InitPlayfulObj ();
		// The feed motion for this direction, side and feed position decides whether the pig must
		// reposition first.
		Boobs.sFeedMotion fm = _parent_pig._boobs.GetFeedMotion (_direction, _side, _feed_pos);

		// On a mismatch, the pig turns one step toward the motion's direction, targets the
		// corrected feeding position and returns. The true flag skips this check on the next call,
		// so the second call always feeds. Side only counts for non-vertical directions.
		if(_adjust_feed_pose == false) {
			// 이동 방향이 다르거나 방향이 같아도 이동할 방향이 다르면(단, 전방향,후방향 예외) 수정 요청후 챙기지 않기.
			if(fm.dir != _direction || (fm.dir == _direction && fm.side != (_side)
				&& ( fm.dir != ExObject.eDIR.UPWARD
				&& fm.dir != ExObject.eDIR.DOWNWARD
				))) {
				_adjust_feed_pose = true;

				// UPWARD and DOWNWARD take side value 0, whatever fm.side holds.
				Utils.sMigration now_direction = new Utils.sMigration(fm.dir, (ExObject.eSIDE)(
					fm.dir == ExObject.eDIR.UPWARD || fm.dir == ExObject.eDIR.DOWNWARD ? 0 : (int)fm.side));
				Utils.sMigration m = Utils.GetNextToTarget (_direction, _side, now_direction);
				_force_target.Set (_parent_pig._boobs.GetBoobsCorrectPosition(_feed_pos), _feed_pos);
				StartTurn(m);
				return;
			}
		}

		_adjust_feed_pose = false;
		SetPrevState ();
		_state = ExObject.eSTATE.FEED ;
		_sub_state = eSUB_STATE.NORMAL;
		_pushed_count = 0;
		_pushed_frame = 0;

		_parent_pig._boobs.DisableCorrectBoobs(no);		// 강제 false

		_feed_state = eFEED_STATE.START_FEED;
		_feed_type = Boobs.eFEED_TYPE.NORMAL;
		_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.NONE;
		_rolling_state = eROLLING_STATE.NONE;
		// Clearing the force target stops the earlier feed or avoid position from steering the
		// feeding pig.
		_force_target.Ignore ();
        _chk_collision_side = ExObject.eSIDE.IGNORE;

        SetStartFeedAnimation ();
		SetFeedCollider ();
		_parent_pig._boobs.StartSwayBoobs(_feed_pos, 1);

		Utils.TurnTo (_side, transform);
	}

	/// <summary>
	/// A shared reset for every rolling start. It drops riding and playful objects and clears the
	/// feed state, while callers set speed, target and animation.
	/// </summary>
	private void SetRollingState(eROLLING_STATE rolling_state, ExObject.eSIDE rolling_to) {
        _on_walk_scratch = false;
        SetPrevState ();
		_state = ExObject.eSTATE.ROLLING ;
		_rolling_to = rolling_to;
		_face_dir = PigAnimation.eFACE_DIR.FRONT;
		if(_geton_obj != null) {
			// The feed approach state is cleared only when riding; the stay reset below applies to
			// every call.
			if(Tag (ExObject.eSTAY.TAG_GETON, _stay_state) || _feed_go_boobs_state != eFEED_GO_BOOBS_STATE.NONE) {
				_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.NONE ;
				_stay_state = ExObject.eSTAY.NORMAL;
			}
			InitGetonObj();
		}
        InitPlayfulObj();
        _stay_state = ExObject.eSTAY.NORMAL;

        _rolling_state = rolling_state ;
        _feed_state = eFEED_STATE.NONE ;
        Utils.TurnTo (_side, transform);
	}

	private void StartRolling(ExObject.eSIDE rolling_to, float angle) {
        // rand 0..2: 2 starts a hard roll (1 in 3), 1 slide animation 1, and 0 slide animation 2.
        // Both slides go 5..14 units at speed 20.
        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 2)
            StartRollingHard(rolling_to, angle, eROLLING_STATE.ROLLING);
        else {
            SetRollingState(eROLLING_STATE.ROLLING, rolling_to);
            _angle = angle;
            if (rand == 1) {
                _rolling_speed = 20;
                _target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, Random.Range(5, 15), angle);
                SetRollingSlide1Animation(_rolling_to);
            } else {
                _rolling_speed = 20;
                _target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, Random.Range(5, 15), angle);
                SetRollingSlide2Animation(_rolling_to);
            }
            SetStayCollider();
        }
    }

	private void StartRollingHard(ExObject.eSIDE rolling_to, float angle, eROLLING_STATE rolling_state) {
        if (_state == eSTATE.FEED) {
            Log(" : StartRollingHard with FEED");
        }

        SetRollingState(rolling_state, rolling_to);
		

		_angle = angle;
		bool rolling_side = false;
        // IsPossibleToRolling fills _rolling_dir; a first element of IGNORE means a straight roll.
        IsPossibleToRolling(_rolling_to, out _rolling_dir, out rolling_side);
        if (_rolling_dir[0] != ExObject.eDIR.IGNORE) {
			// 꺾이는 경우
			_rolling_speed = 35;
			_target = Utils.GetPosFromDistanceAndAngle (transform.localPosition, Random.Range(40, 50), angle);
			// The turn speed is 1.2, made negative when the current direction differs from
			// _rolling_dir[0].
			_rolling_long_turn_speed = 1.2f;
			if (_direction != _rolling_dir [0])
				_rolling_long_turn_speed *= -1;
			if (_rolling_state == eROLLING_STATE.ROLLING_LONGER_START) {
				// _rolling_longer_type is 2 for the turning longer start and 1 for the straight
				// one.
				_rolling_longer_type = 0x2;
				SetRollingTurnLongerStartAnimation (_rolling_dir [0], _rolling_dir [1], _rolling_dir [2], _rolling_long_turn_speed);
			} else {
				SetRollingTurnAnimation (_rolling_dir [0], _rolling_dir [1], _rolling_dir [2], _rolling_long_turn_speed);
			}

			_prev_direction = _direction;
            // The new direction is whichever of _rolling_dir[1] and [2] is not the current one.
            // Example: if the current equals [1], it becomes [2].
            _direction = _rolling_dir[1] == _direction ? _rolling_dir[2] : _rolling_dir[1];
			ExObject.eSIDE prev_side = _prev_side;
			if (rolling_side) {
				_prev_side = _side;
				_side = _prev_side == ExObject.eSIDE.LEFT ? ExObject.eSIDE.RIGHT : ExObject.eSIDE.LEFT;
			}
			// Vertical directions always end on the LEFT side; when a RIGHT side is corrected,
			// _prev_side is put back to its value from before this roll.
			if (_direction == ExObject.eDIR.DOWNWARD || _direction == ExObject.eDIR.UPWARD) {
				if (_side == ExObject.eSIDE.RIGHT) {
					_side = ExObject.eSIDE.LEFT;
					_prev_side = prev_side;
				}
			}
			SetPartsVisibleAll ();
		} else {
			// 직진으로 롤링 2종류
			_rolling_speed = 35;
			_target = Utils.GetPosFromDistanceAndAngle (transform.localPosition, Random.Range(40, 50), angle);
			if (_rolling_state == eROLLING_STATE.ROLLING_LONGER_START) {
				_rolling_longer_type = 0x1;
				_rolling_creep_side = false;
				// The creep side of the straight longer start is a 50/50 choice.
				if (Random.Range (0, 2) == 0) {
					_rolling_creep_side = true;
				}
				SetRollingLongerStartAnimation (_rolling_to, _rolling_creep_side);
			} else {
				SetRollingAnimation (_rolling_to);
			}
			SetPartsVisibleAll ();
		}
		SetStayCollider ();
	}

	private void StartRollingForward() {
        SetRollingState(eROLLING_STATE.ROLLING, ExObject.eSIDE.IGNORE);
		_rolling_speed = 35;
		_angle = Utils.GetStandardAngle(_direction, _side);
		 _target = Utils.GetPosFromDistanceAndAngle (transform.localPosition, 20, _angle);
		SetRollingForwardAnimation ();
        // For these three headings, the direction is reversed after the forward animation is
        // chosen, with the old direction and side saved as previous.
        if (_direction == ExObject.eDIR.UPWARD ||
            _direction == ExObject.eDIR.HORIZONTAL ||
            _direction == ExObject.eDIR.HORIZONTAL_UPWARD)
        {
            Utils.sMigration m = Utils.GetMigration(Utils.GetTurnAngle(_angle));
            _prev_direction = _direction;
            _prev_side = _side;
            _direction = m.dir;
            _side = m.side;
        }
        SetPartsVisibleAll();
        SetStayCollider();
    }

	protected void StartLookin(StateObject other) {
		if (_enter_box != null && _enter_box._pedestal != null) {
			// The 1000 count applies only inside a box on a pedestal; otherwise the look lasts
			// 20..39.
			_play_count = 1000; // BOX에 들어갔고, 받침대가 있다면 그대로 유지.
		} else {
			_play_count = Random.Range (20, 40);
		}
		_stay_state = eSTAY.LOOKIN_START;
		_face_dir = PigAnimation.eFACE_DIR.UP;
		SetLookinStartAnimation ();
		// During a turn, _prev_state keeps the state from before the turn.
		if (_state != eSTATE.TURN) {
			_prev_state = _state;
		}
		SetPlayfulObj (other);
		_state = eSTATE.STAY;
		_stay_state = eSTAY.LOOKIN_START;
		_walk_speed = SetWalkSpeed ();
		Utils.TurnTo(_side, transform);
		SetStayCollider ();
		SetPartsHideDefault();
		_target = transform.localPosition;
	}

	private void DoPassiveGetOn(LittlePig geton_pig) {

		float angle = geton_pig._angle;
		// The pushed side comes from the angle of the pig getting on; rand 0..2 then picks the
		// reaction.
		ExObject.eSIDE pushed_side = GetPushedTo (angle);
		int rand = Random.Range (0, 3);
		// With no side and rand 2 the pig struggles. With a side and rand 1 it makes a longer hard
		// roll. Everything else crouches via CLOUCHY_START.
		if (pushed_side == ExObject.eSIDE.IGNORE && rand == 0x2) {	// 2종류 게이지 겨루기.
			StartStay (_face_dir);
			DoStayStruggle (transform);
		} else if (pushed_side != ExObject.eSIDE.IGNORE && rand == 0x1) {
			StartRollingHard (pushed_side, angle, eROLLING_STATE.ROLLING_LONGER_START);
			// Overrides StartRollingHard's target (40..49 units) and speed (35) with a 5 unit,
			// speed 10 roll.
			_target = Utils.GetPosFromDistanceAndAngle (transform.localPosition, 5, angle);
			_rolling_speed = 10;
		} else {
			SetPrevState ();
			_state = eSTATE.ROLLING;
			_rolling_state = eROLLING_STATE.CLOUCHY_START;
			_rolling_to = pushed_side;
			_face_dir = PigAnimation.eFACE_DIR.FRONT;
			_stay_state = eSTAY.NORMAL;
			_target = transform.localPosition;

            SetClouchyStartAnimation();
            SetStayCollider();
			Utils.TurnTo(_side, transform);
		}
    }

	private void PassiveGetOn(LittlePig geton_pig) {
        // 바운스, 슬라이드, 와글와글

        if (_state != eSTATE.FEED && _state != eSTATE.SLEEP && _state != eSTATE.ROLLING && _state != eSTATE.TURN) {
            DoPassiveGetOn(geton_pig);
        } else if (_state == eSTATE.TURN) {
            _prev_state = eSTATE.DASH;
        }
    }

    protected virtual void StartPlayful() {
        // Requires jump mastery, a NORMAL stay and no pending turn adjustment; otherwise nothing
        // changes.
        if (IsMasterJump() && _stay_state == ExObject.eSTAY.NORMAL && _adjust_turn_migration.dir == ExObject.eDIR.IGNORE) {
			_on_walk_scratch = false;
            SetPrevState ();
			_state = eSTATE.STAY;
			float angle = Utils.GetAngle (transform.localPosition, _parent_pig.transform.localPosition);
			Utils.sMigration m = Utils.GetMigration (angle);
			int rand = Random.Range (0, 6);
			// rand 0..5: 1 jumps 20 units toward the parent only when approached from the front
			// and already heading at the parent. Otherwise, 1 falls to the last branch, 2 plays a
			// turn, 3 and 4 play type 2, and 0 and 5 play the plain playful animation.
			if (rand == 1 && _from_front && m.dir == _direction && m.side == _side) {
				_face_dir = PigAnimation.eFACE_DIR.FRONT;
				_stay_state = eSTAY.PLAYFUL;
				SetPartsHideForeBody ();
				SetJumpAnimation ();
				_target = Utils.GetPosFromDistanceAndAngle (transform.localPosition, 20, angle);
				Utils.TurnTo (_side, transform);
			} else if (rand == 2) {
				_stay_state = eSTAY.PLAYFUL_TURN;
				SetPartsHideForeBody ();
				DoPlayfulTurn ();
			} else if (rand == 3) {
				_face_dir = PigAnimation.eFACE_DIR.FRONT;
				_stay_state = eSTAY.PLAYFUL;
				SetPlayfulType2Animation ();
				_target = transform.localPosition;
				Utils.TurnTo (_side, transform);
			} else if (rand == 4) {
				_face_dir = PigAnimation.eFACE_DIR.FRONT;
				_stay_state = eSTAY.PLAYFUL;
				SetPlayfulType2Animation ();
				_target = transform.localPosition;
				Utils.TurnTo (_side, transform);
			} else {
				_face_dir = PigAnimation.eFACE_DIR.UP;
				_stay_state = eSTAY.PLAYFUL;
				SetPlayfulAnimation ();
				_target = transform.localPosition;
				Utils.TurnTo (_side, transform);
			}
            // Happiness is reported on every call that passes the opening check, whichever branch
            // ran.
            _pm._hm.TimesOccurHappy(d.character[DATA_ID].node[14].data[0].point, "Tumble!\n");
		}
	}

	protected virtual void StartPlayfulClimb() {
		if (_stay_state == eSTAY.NORMAL) {
			_on_walk_scratch = false;
            // SetPrevState runs even when no branch below starts anything.
            SetPrevState ();

			float angle = Utils.GetAngle (transform.localPosition, _parent_pig.transform.localPosition);
			Utils.sMigration m = Utils.GetMigration (angle);
			if (m.dir == _direction && m.side == _side) {
				if (_parent_pig._sleep_state == eSLEEP.SLEEPING) {
					// rand 0..9: 0..3 grab (with front approach and grab mastery), then 0..4 climb
					// with get-on mastery. Example: rand 4 climbs, and rand 2 climbs only when
					// grab is not mastered. Anything else falls to a jump.
					int rand = Random.Range (0, 10);
					if (_from_front && rand <= 0x3 && IsMasterGrab ()) {	// 난도질(난폭하게 잡기).
						_climb = true;
						StartGrab (_parent_pig, PigAnimation.eFACE_DIR.UP, Random.Range(2, 20));
					} else if (_from_front && rand <= 0x4 && IsMasterGeton ()) {	// 이지로(포옹).
						StartClimb ();
						// A 1 in 6 chance marks the climb to end with getting off while the parent
						// sleeps.
						if (Random.Range(0, 6) == 1) _climb_get_off = true;		// 확률에 따라 자다가 내림.
					} else if (IsMasterJump()) {
						StartPlayful ();
						// The heart feeling is shown only when no milk feeling was set.
						if (SetFeelingMilk () == false)
							SetFeelingHeart (2, 20);
					}
				} else if (_parent_pig._state == eSTATE.STAY && _parent_pig._stay_state == eSTAY.SITTING) {
					// A sitting parent is only grabbed when this pig is nearer its hip than its
					// face and the side check passes; the grab chance is then 1 in 2.
					if (Vector2.Distance (transform.localPosition, _parent_pig.PartsPos (Pig.ePARTS.HIP)) < Vector2.Distance (transform.localPosition, _parent_pig.PartsPos (Pig.ePARTS.FACE))) { // 엉덩이쪽에서 등까지의 연장 라인이라면..
						if (Utils.ChkParentSittingEnableSide (_parent_pig, transform.localPosition)) {
							int rand = Random.Range (0, 2);
							if (rand == 0 && IsMasterGrab ()) { 	 // 난도질(난폭하게 잡기)
								_climb = true;
								StartGrab (_parent_pig, PigAnimation.eFACE_DIR.UP, Random.Range(2, 20));
							} else if (IsMasterJump()) {
								StartPlayful ();
								if (SetFeelingMilk () == false)
									SetFeelingHeart (2, 20);
							}
						} else {
							if (IsMasterJump()) {
								StartPlayful ();
								if (SetFeelingMilk () == false)
									SetFeelingHeart (2, 20);
							}
						}
					} else {
						if (IsMasterJump()) {
							StartPlayful ();
							if (SetFeelingMilk () == false)
								SetFeelingHeart (2, 20);
						}
					}
				} else {
					if (IsMasterJump()) {
						StartPlayful ();
						if (SetFeelingMilk () == false)
							SetFeelingHeart (2, 20);
					}
				}
			} else {
				if (IsMasterJump()) {
					StartPlayful ();
					if (SetFeelingMilk () == false)
						SetFeelingHeart (2, 20);
				}
			}
		}
	}
}
