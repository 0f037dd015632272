/*
 * Drives the sitting, scratching and "lookin" animations, places the pig's collider for each
 * movement state, plays an occasional oink, and settles contacts between little pigs that share a
 * parent. Each animation method applies one call with one shared ratio to the four layers _sprite,
 * _upper_sprite, _shadow and _upper_shadow, so the layers stay in step. Avoid walks the
 * _collider_list contact flags against the parent's _little_pig list and hands each running pig to
 * AvoidIndividual. AvoidIndividual picks a reaction from both pigs' states (nudging localPosition,
 * rolling, getting on, playful grabs, sleeping, stopping or turning) and returns false to stop
 * Avoid from checking the remaining pigs. The methods share the pig's state fields, such as
 * _state, _stay_state, _feed_pos, _target and _force_target.
 */
using System;
using UnityEngine;
using Cute;

public partial class LittlePig : Pig
{
////////////////////////////////////////////////////////////////////////

	protected override void SetSittingStartAnimation()
	{
		// Start, change and end use ratio 0.9 while the sitting loop uses 1.0; leaving out any of
		// the four calls would leave that layer on its previous animation.
		float ratio = 0.9f;
		SetSittingStart( _sprite, _direction, _face_dir, ratio );
		SetSittingStart( _upper_sprite, _direction, _face_dir, ratio );
		SetSittingStart( _shadow, _direction, _face_dir, ratio );
		SetSittingStart( _upper_shadow, _direction, _face_dir, ratio );
	}

	protected override void SetSittingAnimation()
	{
		float ratio = 1.0f;
		// A repeat of 1 and ratio 1.0 go unchanged to all four layers.
		int repeat = 1;
		SetSitting( _sprite, _direction, _face_dir, ratio, repeat );
		SetSitting( _upper_sprite, _direction, _face_dir, ratio, repeat );
		SetSitting( _shadow, _direction, _face_dir, ratio, repeat );
		SetSitting( _upper_shadow, _direction, _face_dir, ratio, repeat );
	}

	/// <summary>
	/// The turn runs between the given from and to directions, not _face_dir; this method does not
	/// update _face_dir.
	/// </summary>
	protected override void SetSittingChgAnimation( PigAnimation.eFACE_DIR from, PigAnimation.eFACE_DIR to )
	{
		float ratio = 0.9f;
		SetSittingChg( _sprite, _direction, from, to, ratio );
		SetSittingChg( _upper_sprite, _direction, from, to, ratio );
		SetSittingChg( _shadow, _direction, from, to, ratio );
		SetSittingChg( _upper_shadow, _direction, from, to, ratio );
	}

	protected override void SetSittingEndAnimation()
	{
		float ratio = 0.9f;
		SetSittingEnd( _sprite, _direction, _face_dir, ratio );
		SetSittingEnd( _upper_sprite, _direction, _face_dir, ratio );
		SetSittingEnd( _shadow, _direction, _face_dir, ratio );
		SetSittingEnd( _upper_shadow, _direction, _face_dir, ratio );
	}

	protected override void SetScratchAnimation( ExObject.eSIDE legs )
	{
		// Scratching only plays when the SIT_SCRATCH master check passes; otherwise it logs an
		// empty string and leaves all four layers as they were.
		if( !d.IsMaster( DATA_ID, (int)eMASTER.SIT_SCRATCH, 0 ) ){
			Log( string.Empty );
			return;
		}

		float ratio = 0.9f;
		SetScratch( _sprite, _direction, legs, ratio );
		SetScratch( _upper_sprite, _direction, legs, ratio );
		SetScratch( _shadow, _direction, legs, ratio );
		SetScratch( _upper_shadow, _direction, legs, ratio );
	}

////////////////////////////////////////////////////////////////////////

	protected void SetLookinStartAnimation()
	{
		// The lookin methods are not overrides and all use ratio 1.0; start and end take no face
		// direction, while the loop uses the current _face_dir.
		float ratio = 1.0f;
		SetLookinStart( _sprite, _direction, ratio );
		SetLookinStart( _upper_sprite, _direction, ratio );
		SetLookinStart( _shadow, _direction, ratio );
		SetLookinStart( _upper_shadow, _direction, ratio );
	}

	protected void SetLookinAnimation()
	{
		float ratio = 1.0f;
		SetLookin( _sprite, _direction, _face_dir, ratio );
		SetLookin( _upper_sprite, _direction, _face_dir, ratio );
		SetLookin( _shadow, _direction, _face_dir, ratio );
		SetLookin( _upper_shadow, _direction, _face_dir, ratio );
	}

	protected void SetLookinChgAnimation( PigAnimation.eFACE_DIR to )
	{
		float ratio = 1.0f;
		// Turns from the current _face_dir to the given one; _face_dir itself is not changed here.
		SetLookinChg( _sprite, _direction, _face_dir, to, ratio );
		SetLookinChg( _upper_sprite, _direction, _face_dir, to, ratio );
		SetLookinChg( _shadow, _direction, _face_dir, to, ratio );
		SetLookinChg( _upper_shadow, _direction, _face_dir, to, ratio );
	}

	protected void SetLookinEndAnimation()
	{
		float ratio = 1.0f;
		SetLookinEnd( _sprite, _direction, ratio );
		SetLookinEnd( _upper_sprite, _direction, ratio );
		SetLookinEnd( _shadow, _direction, ratio );
		SetLookinEnd( _upper_shadow, _direction, ratio );
	}

////////////////////////////////////////////////////////////////////////

	protected override void SetTurnCollider()
	{
		// Runs only when _end_frame is positive. It passes the current frame of _sprite and the
		// span _end_frame - _start_frame, together with the previous and new direction and side,
		// to PigCollider.
		if( _end_frame > 0 ){
			int now_frame = GetFrameNow( _sprite );
			PigCollider.SetLittlePigTurn( _prev_direction, _prev_side, _direction, _side, _collider.transform, now_frame, ( _end_frame - _start_frame ) );
		}
	}

	protected override void SetWalkCollider()
	{
		PigCollider.SetLittlePigWalk( _direction, _collider.transform );
	}

	protected override void SetRunCollider()
	{
		// Running uses the same collider layout as walking.
		PigCollider.SetLittlePigWalk( _direction, _collider.transform );
	}

	protected override void SetStayCollider()
	{
		PigCollider.SetLittlePigStay( _direction, _collider.transform );
	}

	/// <summary>
	/// Because nothing is set here, the collider keeps the placement it had before sleep began.
	/// </summary>
	protected override void SetSleepCollider()
	{
		// 寝ている時はコライダー設定しない
	}

	private void SetFeedCollider()
	{
		// A NORMAL feed places the collider from this pig's direction and _feed_pos alone; every
		// other feed type also passes the feed type itself.
		if( _feed_type == Boobs.eFEED_TYPE.NORMAL ){
			PigCollider.SetLittlePigFeedNormal( _direction, _collider.transform, _feed_pos );
		} else{
			// 親の方向を使う
			PigCollider.SetLittlePigFeedType( _parent_pig._direction, _direction, _collider.transform, _feed_type, _feed_pos );
		}
	}

////////////////////////////////////////////////////////////////////////

	private void DoOink()
	{
		// 空腹状態の訴え
		if( no < 5 ){
			// Only pigs with no below 5 oink, only after the opening has fully ended, and never
			// while asleep. The counter rises once per call, and at 50 there is one 1-in-10 roll
			// (Range(0,10) gives 0 to 9). The counter resets whether or not the sound played, so
			// an oink comes on average once per 500 calls, at a pitch between 0.8 and 1.0.
			if( d.opening == Data.eOPENING.END_ALL ){
				if( _state != eSTATE.SLEEP ){
					_oink_counter++;
					if( _oink_counter >= 50 ){
						if( UnityEngine.Random.Range( 0, 10 ) == 1 ){
							_audio_oink.pitch = 1.0f - UnityEngine.Random.Range( 0.0f, 0.2f );
							PlayOink( 1, 4, 0 );
						}
						_oink_counter = 0;
					}
				}
			}
		}
	}

	protected virtual void DoStayStruggle( Transform other_t )
	{
		// Reacts only while not climbing, not in a playful turn, not turning, in a NONE stay state
		// and with no pending turn adjustment. Setting STRUGGLE before choosing a reaction makes
		// later calls fall out at the NONE check until the stay state is reset.
		if( !_climb ){
			if( _stay_state != eSTAY.PLAYFUL_TURN ){
				if( _state != eSTATE.TURN ){
					if( _stay_state == eSTAY.NONE ){
						if( _adjust_turn_migration.dir == eDIR.IGNORE ){
							_stay_state = eSTAY.STRUGGLE;

							// ぐるぐる戻る
							int modoru = UnityEngine.Random.Range( 0, 5 );
							if( _geton_obj != null && modoru == 3 && IsMasterRolling() ){
								Utils.TurnTo( _side, this.transform );
								SetRollingSlide1Animation( ExObject.eSIDE.IGNORE );		// 引数はダミー
								InitGetonObj();
								InitPlayfulObj();
							} else if( modoru == 2 && IsMasterRolling() ){
								InitGetonObj();
								InitPlayfulObj();
								// The angle between the other pig and this one decides the move: a
								// forward-roll angle plus a 1-in-5 roll starts a forward roll.
								// Otherwise the pushed side is used, with a 1-in-20 chance of a
								// full roll and a sideways slide the rest of the time.
								float angle = Utils.GetAngle( other_t.localPosition, this.transform.localPosition );
								if( IsRollingForward( angle ) && UnityEngine.Random.Range( 0, 5 ) == 1 ){
									StartRollingForward();
									InitGetonObj();
									InitPlayfulObj();
								} else{
									ExObject.eSIDE pushed = GetPushedTo( angle );
									if( UnityEngine.Random.Range( 0, 20 ) == 10 ){
										StartRolling( pushed, angle );
									} else{
										Utils.TurnTo( _side, transform );
										SetRollingSlide2Animation( pushed );
									}
								}
							} else if( d.IsMaster( DATA_ID, RUN_FR, 0 ) ){
								InitGetonObj();
								InitPlayfulObj();
								Utils.TurnTo( _side, this.transform );
								SetDashAnimation( _direction, _face_dir );
							}
						}
					}
				}
			}
		}
	}

	// tes3 eventは安定期版しか無い
	protected virtual void DoStayStruggleStable( Transform other_t )
	{
		// Unlike DoStayStruggle, this checks the RUN_FR master first and has only the dash
		// reaction, so no rolling or sliding is chosen.
		if( d.IsMaster( DATA_ID, RUN_FR, 0 ) ){
			if( !_climb ){
				if( _stay_state != eSTAY.PLAYFUL_TURN ){
					if( _state != eSTATE.TURN ){
						if( _stay_state == eSTAY.NONE ){
							if( _adjust_turn_migration.dir == eDIR.IGNORE ){
								InitGetonObj();
								InitPlayfulObj();
								_stay_state = eSTAY.STRUGGLE;
								Utils.TurnTo( _side, this.transform );
								SetDashAnimation( _direction, _face_dir );
							}
						}
					}
				}
			}
		}
	}

	protected virtual void Avoid()
	{
		// The same index i is used for _collider_list and the parent's _little_pig, so flag i must
		// refer to list entry i. Each entry is cast to EventLittlePig, and only running pigs are
		// handled. A false result ends the loop for this call, leaving later indices unchecked.
		if( _parent_pig._little_pig.Count > 0 ){
			if( _collider_count > 0 ){
				for( int i = 0; i < (int)eNUM.MAX; i++ ){
					EventLittlePig other = null;
					if( _collider_list[i] == true ){
						other = (EventLittlePig)_parent_pig._little_pig[i];
						if( other.running == true ){
							if( AvoidIndividual( other, i ) == false ){
								break;
							}
						}
					}
				}
			}
		}
	}

	// 他のLittlePigに対する判定
	protected virtual bool AvoidIndividual( EventLittlePig other, int index )
	{
		_chase_pig = 11;		// これは専用の子豚で使うので、ここに入れておく

		// While feeding, every path ends by returning true, so a feeding pig never stops Avoid's
		// loop.
		if( _state == eSTATE.FEED ){
			if( other._rolling_state != eROLLING_STATE.NONE ){
				if( _feed_state == eFEED_STATE.FEEDING ){
					// 他の子豚がフィード中にコロコロしてきた場合の判定
					if( other._prev_state == eSTATE.FEED ){
						// 自分に向かってコロコロしてきた場合
						if( IsRollingForward( other._angle ) ){
							// 避けない
							if( _feed_pos != Boobs.ePOS.IGNORE ){
								// The teat is stopped and released and _feed_pos is set to IGNORE
								// before rolling starts. This is the same order as in the sideways
								// branch below, so the pig never rolls off while still holding a
								// position.
								_parent_pig._boobs.StopSwayBoobs( _feed_pos );
								_parent_pig._boobs.ReleaseBoobs( _feed_pos );
								_feed_pos = Boobs.ePOS.IGNORE;
							}
							StartRollingForward();
						} else{
							ExObject.eSIDE pushed = GetPushedTo( other._angle );
							if( pushed != ExObject.eSIDE.IGNORE ){
								if( _feed_pos != Boobs.ePOS.IGNORE ){
									_parent_pig._boobs.StopSwayBoobs( _feed_pos );
									_parent_pig._boobs.ReleaseBoobs( _feed_pos );
									_feed_pos = Boobs.ePOS.IGNORE;
								}
								StartRolling( pushed, other._angle );
							}
						}
						return true;
					} else{
						// The other pig is rolling but was not feeding: this pig does not roll. It
						// only counts the push and switches to the side-change animation.
						// _turn_animation blocks repeats while that animation plays, because
						// PushedOnFeeding sets it.
						ExObject.eSIDE pushed = GetPushedTo( other._angle );
						if( pushed != ExObject.eSIDE.IGNORE ){
							// 押された数をカウント
							if( _turn_animation == false ){
								_pushed_count++;
								// アニメLR版に変更
								PushedOnFeeding( pushed );
							}
						}
						return true;
					}
				}
			}
			// While still starting to feed, it is the other, already feeding pig that is switched
			// to the side-change animation. The side comes from this pig's angle turned around.
			if( _feed_state == eFEED_STATE.START_FEED ){
				if( other._state == eSTATE.FEED ){
					if( other._feed_state == eFEED_STATE.FEEDING ){
						if( other._turn_animation == false ){
							// 親豚を挟んでいたらアニメLR版に変更
							ExObject.eSIDE pushed = GetPushedTo( Utils.GetTurnAngle( _angle ) );
							other.PushedOnFeeding( pushed );
							return true;
						}
					}
				}
			}
		} else{
			// A lookin stay returns false, so Avoid checks no further pigs this call.
			if( Tag( eSTAY.TAG_LOOKIN, _stay_state ) ){
				return false;
			}

			if( _state == eSTATE.SLEEP && _climb ){
				// 何もしない
			} else{
				// When climbing, the nudge away from the other pig is scaled by 0.3. When both
				// pigs are grabbing, an unscaled push away from the parent pig is added as well.
				if( _climb ){
					if( Tag( eSTAY.TAG_GRAB, _stay_state ) ){
						if( other._climb ){
							if( Tag( eSTAY.TAG_GRAB, other._stay_state ) ){
								Vector2 apo   = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition ) * 0.3f;
								Vector2 apoo  = Utils.GetAvoidPosFromTarget( _parent_pig.transform.localPosition, transform.localPosition );
								transform.localPosition = new Vector2( transform.localPosition.x + apo.x + apoo.x, transform.localPosition.y + apo.y + apoo.y );
							}
						}
					} else{
						Vector2 ap = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition ) * 0.3f;
						transform.localPosition = new Vector2( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y );
					}
				} else if( other._climb && Tag( eSTAY.TAG_GRAB, other._stay_state ) ){
					// If the other pig grabs while climbing, this pig gets the 0.3-scaled nudge,
					// plus the parent push only when it is also climbing and grabbing.
					Vector2 apo   = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition ) * 0.3f;
					if( _climb ){
						if( Tag( eSTAY.TAG_GRAB, _stay_state ) ){
							Vector2 apoo  = Utils.GetAvoidPosFromTarget( _parent_pig.transform.localPosition, transform.localPosition );
							apo += apoo;
						}
					}
					transform.localPosition = new Vector2( transform.localPosition.x + apo.x, transform.localPosition.y + apo.y );
				} else if( _stay_state == eSTAY.PLAYFUL_TURN ){
					Vector2 ap = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition ) * 0.3f;
					transform.localPosition = new Vector2( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y );
				} else{
					// While rolling, this pig only moves if the other is also rolling; otherwise
					// nothing changes here.
					if( _state == eSTATE.ROLLING ){
						if( other._rolling_state != eROLLING_STATE.NONE ){
							// コロコロ中にコロコロした時
							Vector2 ap = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition ) * 0.3f;
							transform.localPosition = new Vector2( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y );
						}
					} else{	
						// 自分がｽﾀﾝﾌﾟ中で、相手がｽﾀﾝﾌﾟ中で親豚から離れている場合、避ける( fightで結構ぶつかるし )
						if( other._state == eSTATE.STAY ){
							if( other._stay_state == eSTAY.GET_OFF ){
								// Once the other pig's get-off animation reaches frame 8, a
								// standing or moving pig reacts with a struggle if a pushed side
								// exists. It returns true either way.
								if( other.GetFrameNow( other._sprite ) >= 8 ){
									if( _state == eSTATE.STAY || IsMove() ){
										ExObject.eSIDE pushed = GetPushedTo( Utils.GetStandardAngle( other._direction, other._side ) );
										if( pushed != ExObject.eSIDE.IGNORE ){
											DoStayStruggle( other.transform );
										}
										return true;
									}
								}
							}
						}
						
						// playfulされた場合は相手のが優先
						if( _playful_obj != null ){
							if( _playful_obj._playful_obj == this ){
								return true;
							}
						}

						// 予約[おやすみ]中の子豚
						if( _reserved_state == eSTATE.SLEEP ){
							return true;
						}
						
						// おやすみ中
						if( _state == eSTATE.SLEEP ){
							return true;
						}
						
						// 相手に乗っている
						if( _geton_obj != null ){
							return true;
						}
						
						// Against a feeding pig, only the get-on paths return false; every other
						// path ends at the return true below.
						if( other._state == eSTATE.FEED ){
							if( IsMove() || _state == eSTATE.STAY ){
								if( _feed_go_boobs_state == eFEED_GO_BOOBS_STATE.NORMAL ){
									if( other._geton_obj == null && _geton_obj == null ){
										if( _force_target.boobs < Boobs.ePOS.MAX ){
											// If this pig's world position is already inside the
											// other's collider, it gets on at once. The loop below
											// offers three more chances, each needing one of this
											// pig's BODY, NOSE or FACE points within 8 units of
											// the other's BODY.
											if( other._collider.GetComponent<Collider2D>().OverlapPoint( transform.position ) ){
												StartGetOnOtherFeed( other );
												return false;
											}
											
											ePARTS[] parts = new ePARTS[]{
												ePARTS.BODY,
												ePARTS.NOSE,
												ePARTS.FACE
											};
											
											for( int j = 0; j < parts.Length; j++ ){
												if( Utils.ColliderContains( other._collider.GetComponent<Collider2D>(), transform.position ) == true ){
													
													if( IsPossibleToGetOn( other, ePARTS.BODY, parts[j], 8.0f ) ){
														StartGetOnOtherFeed( other );
														return false;
													}
												}
											}
										} else{
											// When the path from the parent's turned front angle,
											// the path to the forced teat target and this pig's
											// own heading all agree, it dives. That means a DASH
											// at speed 25 facing front, aiming so the nose meets
											// the teat. Otherwise it aims 50 units out from the
											// teat along the front angle, and turns first
											// (reserving DASH) if its heading differs.
											if( _force_target.boobs != Boobs.ePOS.IGNORE ){
												if( _feed_go_boobs_state != eFEED_GO_BOOBS_STATE.DIVE ){
													float angle = Utils.GetParentBoobsFrontAngle( _parent_pig );
													Utils.sMigration collider_migration0 = Utils.GetMigration( Utils.GetTurnAngle( angle ) );
													Utils.sMigration collider_migration1 = _force_target.GetMigration( transform.localPosition );
													if( collider_migration0.dir == collider_migration1.dir && collider_migration0.side == collider_migration1.side && collider_migration0.dir == _direction && collider_migration0.side == _side ){
														_state = eSTATE.DASH;
														_walk_speed = 25.0f;
														_face_dir = PigAnimation.eFACE_DIR.FRONT;
														SetGetOffAnimation();
														_target = GetBoobsTargetFitNose();
														_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.DIVE;
													} else{
														_target = Utils.GetPosFromDistanceAndAngle( _parent_pig._boobs.GetBoobsCorrectPosition( _feed_pos ), 50.0f, angle );
														angle = Utils.GetAngle( transform.localPosition, _target );
														collider_migration0 = Utils.GetMigration( angle );
														if( collider_migration0.dir != _direction || collider_migration0.side != _side ){
															collider_migration0 = Utils.GetNextToTarget( _direction, _side, collider_migration0 );
															StartTurn( collider_migration0 );
															_reserved_state = eSTATE.DASH;
														}
													}
												}
											}
										}
									}
								}
							}
							return true;
						} else{
							// The other pig is not feeding, but this pig is in a special
							// go-to-teat phase: it reserves a DASH and stops handling.
							if( _feed_go_boobs_state != eFEED_GO_BOOBS_STATE.NORMAL ){
								_reserved_state = eSTATE.DASH;
								return true;
							}
						}
						
						// おやすみ中の他の子豚がいる場合は、避けずにぶつかります
						if( other._state == eSTATE.SLEEP && other._climb == true ){
							// This push is not scaled by 0.3, so the pig is moved by the full
							// avoid offset.
							Vector2 ap = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition );
							transform.localPosition = new Vector2( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y );
							return true;
						}
						
						if( other._state == eSTATE.SLEEP || other._state == eSTATE.WALK || other._state == eSTATE.TURN || other._state == eSTATE.RUN || other._state == eSTATE.ROLLING || ( other._state == eSTATE.STAY && other._adjust_turn_migration.dir == ExObject.eDIR.IGNORE && ( other._stay_state == eSTAY.NONE || other._stay_state == eSTAY.STRUGGLE ) ) ){
							// Sleep spreads with a zero countdown. A climbing pig falls asleep
							// only when on the parent's flat collider; otherwise the chance is 1
							// in 10. Either start returns false.
							if( other._state == eSTATE.SLEEP ){
								if( _sleep_countdown == 0 ){
									if( _climb ){
										if( _parent_pig._flat_collider.OverlapPoint( transform.position ) ){
											StartSleep();
											return false;
										}
									} else if( UnityEngine.Random.Range( 0, 10 ) == 1 ){
										StartSleep();
										return false;
									}
								}
							}

							if( _state != eSTATE.TURN ){
								if( _stay_state != eSTAY.PLAYFUL_TURN ){
									// なんか相手がぶつかる前に速いので狭くする
									bool is_hit = false;

									if( other._state == eSTATE.SLEEP || other._state == eSTATE.ROLLING ){
										is_hit = true;
									}

									// A hit needs intersecting headings, or the other pig sleeping
									// or rolling. It also needs the other pig to carry no rider
									// and this pig's nose, shoulder or body to lie inside the
									// other's collider.
									is_hit = is_hit || Utils.IsInterSection( _direction, _side, other._direction, other._side );
									if( is_hit == true && other._geton_obj == null ){
										if( Utils.ColliderContains( other._collider.GetComponent<Collider2D>(), PartsWorldPos( ePARTS.NOSE ) ) || Utils.ColliderContains( other._collider.GetComponent<Collider2D>(), PartsWorldPos( ePARTS.SHOULDER ) ) || Utils.ColliderContains( other._collider.GetComponent<Collider2D>(), PartsWorldPos( ePARTS.BODY ) ) ){
											if( _stay_state == eSTAY.NONE || _stay_state == eSTAY.STRUGGLE ){
												is_hit = true;
												// Getting on needs the nose within 10 units of the
												// other's BODY or within 6 of its HIP or SHOULDER.
												// If a playful grab starts instead, no get-on
												// happens. Without that reach there is a 50% chance
												// of a playful grab or mutual play. Any contact
												// returns true, even from other stay states.
												if( IsPossibleToGetOn( other, ePARTS.BODY, ePARTS.NOSE, 10.0f ) == false && IsPossibleToGetOn( other, ePARTS.HIP, ePARTS.NOSE, 6.0f ) == false && IsPossibleToGetOn( other, ePARTS.SHOULDER, ePARTS.NOSE, 6.0f ) == false ){
													is_hit = false;
												}

												if( is_hit == true ){
													if( StartPlayfulGrab( other ) == false ){
														StartGetOn( other );
														other.PassiveGetOn( this );
													}
												} else{
													if( UnityEngine.Random.Range( 0, 2 ) == 0 ){
														if( StartPlayfulGrab( other ) == false ){
															StartPlayfulEachOther( other );
														}
													}
												}
											}
											return true;
										}
									}
								}
							}
							
							if( _state != eSTATE.TURN ){
								if( _stay_state != eSTAY.PLAYFUL_TURN ){
									if( _sub_state != eSUB_STATE.AVOID ){
										// With no contact, a pig that is not turning or avoiding
										// stops 1 time in 20 if it has no forced target (pos
										// zero). With a forced target it is pushed and returns
										// false. The other 19 times it is just pushed.
										if( UnityEngine.Random.Range( 0, 20 ) == 2 ){

											if( _force_target.pos == Vector2.zero ){
												StartStay( _face_dir );
											} else{
												Vector2 ap = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition );
												transform.localPosition = new Vector2( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y );
												return false;
											}
										} else{
											Vector2 ap = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition );
											transform.localPosition = new Vector2( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y );
										}
									} else{
										Vector2 ap = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition );
										transform.localPosition = new Vector2( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y );
									}
								} else{
									Vector2 ap = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition );
									transform.localPosition = new Vector2( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y );
								}
							} else{
								Vector2 ap = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition );
								transform.localPosition = new Vector2( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y );
							}
						} else{
							// Against a pig in any other state, a standing pig without core
							// collision decides who yields. It yields when it is farther from the
							// parent than the other, the other touches core or parent, or this pig
							// is not touching the parent. In that case it shifts (unless the other
							// is getting on or creeping) and then struggles.
							if( _core_collision == false && _reserved_state != eSTATE.SLEEP ){
								if( _state == eSTATE.STAY || ( _state == eSTATE.STAY && other._state != eSTATE.STAY ) ){
									if( Tag( eSTAY.TAG_GRAB, other._stay_state ) == false ){
										float dist0 = Vector2.Distance( transform.localPosition, _parent_pig.transform.localPosition );
										float dist1 = Vector2.Distance( other.transform.localPosition, _parent_pig.transform.localPosition );
										if( dist0 > dist1 || other._core_collision == true || other._parent_collision == true || _parent_collision == false ){
											if( other._stay_state != eSTAY.GET_ON && other._stay_state != eSTAY.CREEPING ){
												SetAvoidPos( other );
											}
											DoStayStruggle( other.transform );
										}
									}
									return true;
								}
							}
							
							if( IsMove() || _state == eSTATE.TURN ){
								float dist = Vector2.Distance( transform.localPosition, other.transform.localPosition );
								
								// A turning pig within 100 units gets 0.1 added per relevant axis
								// away from the other, on top of the avoid push. Which axes get it
								// depends on its direction. A moving pig checks a 0.1 step: if
								// blocked it stops, otherwise it turns toward the free heading if
								// that differs.
								if( dist < 100.0f || _state == eSTATE.TURN ){
									if( _state == eSTATE.TURN ){
										// 避ける方向に修正する
										float correct_x = 0.0f;
										float correct_y = 0.0f;
										if( _direction == eDIR.UPWARD || _direction == eDIR.DOWNWARD ){
											correct_x = ( transform.localPosition.x > other.transform.localPosition.x ) ? 0.1f : -0.1f;
										} else if( _direction == eDIR.UPWARD_SIDE || _direction == eDIR.HORIZONTAL_UPWARD || _direction == eDIR.DIAGONAL_DOWNWARD || _direction == eDIR.DOWNWARD_SIDE ){
											correct_x = ( transform.localPosition.x > other.transform.localPosition.x ) ? 0.1f : -0.1f;
											correct_y = ( transform.localPosition.y > other.transform.localPosition.y ) ? 0.1f : -0.1f;
										} else if( _direction == eDIR.HORIZONTAL ){
											correct_y = ( transform.localPosition.y > other.transform.localPosition.y ) ? 0.1f : -0.1f;
										}
										Vector2 ap = Utils.GetAvoidPosFromTarget( other.transform.localPosition, transform.localPosition );
										transform.localPosition = new Vector2( transform.localPosition.x + correct_x + ap.x, transform.localPosition.y + correct_y + ap.y );
									} else{
										if( ChkEnableMigration( _direction, _side, TargetWorldDistance( 0.1f ) ) == false ){
											StartStay( _face_dir );
										} else{
											if( _enable_migration.dir != _direction || _enable_migration.side != _side ){
												Utils.sMigration next_to = Utils.GetNextToTarget( _direction, _side, _enable_migration );
												StartTurn( next_to );
											}
										}
									}
								} else{
									// Beyond 100 units, it reacts only if the other pig lies
									// within 30 degrees of its path to _target. For example, 100
									// and 120 degrees give a delta of 20, which counts.
									if( _state != eSTATE.TURN ){
										// 全く別の方向に向かっている場合は、避けない
										float angle0 = Utils.GetAngle( transform.localPosition, other.transform.localPosition );
										float angle1 = Utils.GetAngle( transform.localPosition, _target );
										float delta_angle = Mathf.DeltaAngle( angle0, angle1 );
										if( -30.0f < delta_angle && delta_angle < 30.0f ){
											// rand_avoid is 0 to 29. A value of 5 or less stops it
											// if the other touches the parent. A value of 10 or
											// less stops it if walking, and 28 stops it if running
											// or dashing. Values from 0 to 5 reach the walking
											// check too when the first does not fire. Each stop
											// drops the forced target and returns false.
											int rand_avoid = UnityEngine.Random.Range( 0, 30 );
											if( _feed_state == eFEED_STATE.NONE ){
												if( _sub_state != eSUB_STATE.AVOID ){
													if( _to_face_dir == PigAnimation.eFACE_DIR.MAX ){
														if( rand_avoid <= 5 ){
															// 避けずにターゲットテレビだけど、この時点ではらり状態とかへんだし、ぶつるし、不自然になるから、一応避ける
															if( other._parent_collision == true ){
																_chase_pig = 11;
																_force_target.Ignore();
																_target = transform.localPosition;
																StartStay( _face_dir );
																return false;
															}
														}
														if( rand_avoid <= 10 ){
															if( _state == eSTATE.WALK ){
																_chase_pig = 11;
																_force_target.Ignore();
																_target = transform.localPosition;
																StartStay( _face_dir );
																return false;
															}
														} else if( rand_avoid == 28 ){
															if( _state == eSTATE.RUN || _state == eSTATE.DASH ){
																_chase_pig = 11;
																_force_target.Ignore();
																_target = transform.localPosition;
																StartStay( _face_dir );
																return false;
															}
														}
													}
												}
											}
										}
									}
								}
							} else{
								// 通常時 ゆっくり避ける( 未移動はここにくる )
								if( _reserved_state != eSTATE.SLEEP && Tag( eSUB_STATE.TAG_TRAKING, _sub_state ) == false && _sub_state != eSUB_STATE.AVOID && _parent_collision == false ){
									// Not moving and not tracking, avoiding or touching the
									// parent: an idle pig with no pending face change is forced to
									// stand, and the others shift with SetAvoidPos.
									if( _feed_state == eFEED_STATE.NONE && _state != eSTATE.TURN && _state != eSTATE.STAY && _to_face_dir == PigAnimation.eFACE_DIR.MAX ){
										// 2017/07/22 他の子豚にﾀｰｹﾞｯﾄされていると、ｽﾀﾝﾌﾟ化しないので、ここで強制ｽﾀﾝﾌﾟ化
										_force_target.Ignore();
										_target = transform.localPosition;
										StartStay( _face_dir );
									} else{
										SetAvoidPos( other );
									}
								} else{
									// 通常時 相手がおやすみ予約中かおやすみ中の場合、避けずにぶつかる
									if( _state != eSTATE.SLEEP && _reserved_state != eSTATE.SLEEP ){
										if( _feed_state == eFEED_STATE.NONE ){
											// Here the push is away from the parent pig, not the
											// other pig, and the z coordinate is kept. Assigning a
											// Vector2 elsewhere sets z to 0. A non-feeding pig
											// instead stops 1 time in 10.
											if( UnityEngine.Random.Range( 0,10 ) == 1 ){
												_force_target.Ignore();
												_target = transform.localPosition;
												StartStay( _face_dir );
											} else{
												Vector2 ap = Utils.GetAvoidPosFromTarget( _parent_pig.transform.localPosition, transform.localPosition );
												transform.localPosition = new Vector3( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y, transform.localPosition.z );
											}
										} else{
											Vector2 ap = Utils.GetAvoidPosFromTarget( _parent_pig.transform.localPosition, transform.localPosition );
											transform.localPosition = new Vector3( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y, transform.localPosition.z );
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		// Reaching the end keeps Avoid checking the remaining pigs.
		return true;
	}

	// フィード中に押された場合
	public void PushedOnFeeding( ExObject.eSIDE pushed_to )
	{
		// Shows every part, sets _turn_animation (which AvoidIndividual reads to skip further push
		// counts), and replays the side change for the current _feed_type at ratio 1.0. Nothing
		// here clears _turn_animation.
		float ratio = 1.0f;
		SetPartsVisibleAll();
		_turn_animation = true;
		SetFeedChgAnimation( ratio, _feed_type );
	}

	// 頭をおっぱいにフィットさせるための場所を返す
	private Vector2 GetBoobsTargetFitNose()
	{
		// Only when the forced target equals the corrected teat position for _feed_pos exactly, it
		// returns the pig's own position moved by the nose-to-target angle and distance. Any other
		// target is returned as it is.
		if( _force_target.pos == _parent_pig._boobs.GetBoobsCorrectPosition( _feed_pos ) ){
			float angle = Utils.GetAngle( PartsPos( ePARTS.NOSE ), _force_target.pos );
			float dist = Vector2.Distance( PartsPos( ePARTS.NOSE ), _force_target.pos );
			Vector2 pos = Utils.GetPosFromDistanceAndAngle( transform.localPosition, dist, angle );
			return pos;
		}
		return _force_target.pos;
	}

	// 乗っかり可能か?
	private bool IsPossibleToGetOn( LittlePig other, ePARTS other_parts, ePARTS self_parts, float allow_dis )
	{
		bool ret = false;

		Vector2 pos0 = (Vector2)other.PartsPos( other_parts );
		Vector2 pos1 = (Vector2)PartsPos( self_parts );

		// The test is strict: with allow_dis 8 and a distance of exactly 8, the result is false.
		if( allow_dis > Vector2.Distance( pos0, pos1 ) ){
			ret = true;
		}

		return ret;
	}
	// 避ける座標調整
	private void SetAvoidPos( LittlePig other )
	{
		float dist = Vector2.Distance( transform.localPosition, other.transform.localPosition );
		float correct_x = 0.0f;
		float correct_y = 0.0f;
		// The offset follows the other pig's direction. Vertical gives x ±0.4, the two side
		// directions give x ±0.3 and y ±0.2, HORIZONTAL_UPWARD and DIAGONAL_DOWNWARD give ±0.2 on
		// both, and any other gives y ±0.4. The sign points away from the other pig, and equal
		// coordinates give the negative sign.
		if( other._direction == eDIR.UPWARD || other._direction == eDIR.DOWNWARD ){
			correct_x = ( transform.localPosition.x > other.transform.localPosition.x ) ? 0.4f : -0.4f;
		} else if( other._direction == eDIR.UPWARD_SIDE || other._direction == eDIR.DOWNWARD_SIDE ){
			correct_x = ( transform.localPosition.x > other.transform.localPosition.x ) ? 0.3f : -0.3f;
			correct_y = ( transform.localPosition.y > other.transform.localPosition.y ) ? 0.2f : -0.2f;
		} else if( other._direction == eDIR.HORIZONTAL_UPWARD || other._direction == eDIR.DIAGONAL_DOWNWARD ){
			correct_x = ( transform.localPosition.x > other.transform.localPosition.x ) ? 0.2f : -0.2f;
			correct_y = ( transform.localPosition.y > other.transform.localPosition.y ) ? 0.2f : -0.2f;
		} else{
			correct_y = ( transform.localPosition.y > other.transform.localPosition.y ) ? 0.4f : -0.4f;
		}
		
		Vector2 ap = SetAngleCorrect( correct_x, correct_y );
		// SetAngleCorrect turns the raw offsets into the applied shift; the two-argument Vector3
		// sets z to 0.
		transform.localPosition = new Vector3( transform.localPosition.x + ap.x, transform.localPosition.y + ap.y );
	}
}
