/*
 * Chooses the little pig's next behaviour state by weighted random draws and starts the matching
 * animation clip on its four render layers. GetNextState first uses up any reserved state. Next it
 * prefers DASH while avoiding. Otherwise it branches on the current state, the tracking and
 * excited sub-states, and a series of d.IsMaster checks on DATA_ID. Each Set…Animation method
 * computes a playback speed, often scaled from _walk_speed, plus a tag or style, then passes
 * identical arguments to _sprite, _upper_sprite, _shadow and _upper_shadow. Any random value is
 * drawn once, before the four calls, so body and shadows always receive the same clip and rate.
 */
using System;
using UnityEngine;
using PigAnimation;
 
public partial class LittlePig : Pig
{
   /// <summary>
   /// Returns the state to enter next. ret starts at STAY, so two cases fall back to STAY: a
   /// current state with no branch below, and a TURN without the tracking tag.
   /// </summary>
   protected override ExObject.eSTATE GetNextState()
   {
      ExObject.eSTATE ret = ExObject.eSTATE.STAY;
      // A reserved state beats every other rule and is cleared as it is read, so it applies once;
      // without the reset, every later call would return it again.
      if( _reserved_state != ExObject.eSTATE.NONE ){
         ret = _reserved_state;
         _reserved_state = ExObject.eSTATE.NONE;
      }else{
         // While avoiding, DASH wins from any current state if d.IsMaster(DATA_ID, RUN_FR) holds;
         // if that check fails, the per-state rules below still run.
         if( _sub_state == eSUB_STATE.AVOID && d.IsMaster( DATA_ID, RUN_FR ) )
         {
            ret = ExObject.eSTATE.DASH;
         }else if( _state == ExObject.eSTATE.STAY ){
            // The int Range(0, 4) excludes 4 and so draws 0–3: an excited standing pig runs only
            // on 1 (1 in 4) and dashes otherwise (3 in 4).
            if( _sub_state == eSUB_STATE.EXCITING && d.IsMaster( DATA_ID, RUN_FR ) )
            {
               if( UnityEngine.Random.Range( 0, 4 ) == 1 ){
                  ret = ExObject.eSTATE.RUN;
               }else{
                  ret = ExObject.eSTATE.DASH;
               }
            }else if( Tag( eSUB_STATE.TAG_TRAKING, _sub_state ) ){
               // Draws 0–9: 0–2 give RUN (3 in 10) and 3–6 give DASH (4 in 10) when RUN_FR passes.
               // If RUN_FR fails, every draw drops to the WALK_FR check and then to STAY.
               int rnd = UnityEngine.Random.Range( 0, 10 );
               if( rnd < 3  && d.IsMaster( DATA_ID, RUN_FR ) ){
                  ret = ExObject.eSTATE.RUN;
               }else if( rnd < 7 && d.IsMaster( DATA_ID, RUN_FR ) ){
                  ret = ExObject.eSTATE.DASH;
               }else if( d.IsMaster( DATA_ID, WALK_FR ) ){
                  ret = ExObject.eSTATE.WALK;
               }else{
                  ret = ExObject.eSTATE.STAY;
               }
            }else if( d.IsMaster( DATA_ID, WALK_FR ) && !d.IsMaster( DATA_ID, STUP_DW ) ){
               ret = ExObject.eSTATE.WALK;
            }else if( d.IsMaster( DATA_ID, STUP_DW ) && !d.IsMaster( DATA_ID, WALK_DW ) ){
               ret = ExObject.eSTATE.STAY;
            }else if( d.IsMaster( DATA_ID, WALK_DW ) && !d.IsMaster( DATA_ID, STUP_UP ) ){
               ret = ExObject.eSTATE.WALK;
            }else if( d.IsMaster( DATA_ID, STUP_UP ) && !d.IsMaster( DATA_ID, WALK_UP ) ){
               ret = ExObject.eSTATE.STAY;
            }else if( d.IsMaster( DATA_ID, WALK_UP ) && !d.IsMaster( DATA_ID, RUN_FR ) ){
               ret = ExObject.eSTATE.WALK;
            }else if( d.IsMaster( DATA_ID, RUN_FR ) && !d.IsMaster( DATA_ID, SITTING_FR ) ){
               ret = ExObject.eSTATE.RUN;
            }else if( d.IsMaster( DATA_ID, SITTING_FR ) && !d.IsMaster( DATA_ID, 12 ) ){
               ret = ExObject.eSTATE.STAY;
            }else{
               // Draws 0–8: 3–5 give TURN (3 in 9); 0–2 and 6–7 give WALK if WALK_FR passes; 8
               // gives DASH if RUN_FR passes; any draw not taken ends as STAY.
               int rnd = UnityEngine.Random.Range( 0, 9 );
               if( rnd > 2 && rnd <= 5 ){
                  ret = ExObject.eSTATE.TURN;
               }else if( rnd <= 7 && d.IsMaster( DATA_ID, WALK_FR ) ){
                  ret = ExObject.eSTATE.WALK;
               }else if( rnd == 8 && d.IsMaster( DATA_ID, RUN_FR )  ){
                  ret = ExObject.eSTATE.DASH;
               }else{
                  ret = ExObject.eSTATE.STAY;
               }
            }
         }else if( _state == ExObject.eSTATE.WALK ){
            // A walking pig with _sleep_countdown at exactly 0 and _core_collision set stops; this
            // test comes before the tracking rules, so it overrides them.
            if( _sleep_countdown == 0 && _core_collision ){
               ret = ExObject.eSTATE.STAY;
            }else if( Tag( eSUB_STATE.TAG_TRAKING, _sub_state ) ){
               // Draws 0–9: 0–3 give RUN and 4–6 give DASH when RUN_FR passes, 7 gives TURN, and
               // the rest WALK; when RUN_FR fails, 0–6 also end in WALK.
               int rnd = UnityEngine.Random.Range( 0, 10 );
               if( rnd <= 3 && d.IsMaster( DATA_ID, RUN_FR ) ){
                  ret = ExObject.eSTATE.RUN;
               }else if( rnd <= 6 && d.IsMaster( DATA_ID, RUN_FR ) ){
                  ret = ExObject.eSTATE.DASH;
               }else if( rnd == 7  ){
                  ret = ExObject.eSTATE.TURN;
               }else{
                  ret = ExObject.eSTATE.WALK;
               }
            }else{
               // Draws 0–6, so one arm always matches: 0–2 keep walking (RUN instead when excited
               // and RUN_FR passes), 3–4 give TURN, and 5–6 give STAY.
               int rnd = UnityEngine.Random.Range( 0, 7 );
               if( rnd <= 2 ){
                  if( _sub_state == eSUB_STATE.EXCITING && d.IsMaster( DATA_ID, RUN_FR ) ){
                     ret = ExObject.eSTATE.RUN;
                  }else{
                     ret = ExObject.eSTATE.WALK;
                  }
               }else if( rnd <= 4 ){
                  ret = ExObject.eSTATE.TURN;
               }else if( rnd <= 6 ){
                  ret = ExObject.eSTATE.STAY;
               }
            }
         }else if( _state == ExObject.eSTATE.RUN ){
            if( Tag( eSUB_STATE.TAG_TRAKING, _sub_state ) ){
               // Draws 0–10: 0–4 keep RUN (5 in 11), 6 gives DASH, 8 gives TURN, and 5, 7, 9 and
               // 10 give WALK.
               int rnd = UnityEngine.Random.Range( 0, 11 );
               if( rnd <= 4 ){
                  ret = ExObject.eSTATE.RUN;
               }else if( rnd == 6 ){
                  ret = ExObject.eSTATE.DASH;
               }else if( rnd == 8 ){
                  ret = ExObject.eSTATE.TURN;
               }else{
                  ret = ExObject.eSTATE.WALK;
               }
            }else{
               // Draws 0–7; 6 and 7 give TURN, 2 times in 8.
               int rnd = UnityEngine.Random.Range( 0, 8 );
               if( rnd <= 5 ){
                  if( Tag( eSUB_STATE.TAG_TRAKING, _sub_state ) ){
                     if( rnd < 2 ){
                        ret = ExObject.eSTATE.RUN;
                     }else{
                        ret = ExObject.eSTATE.DASH;
                     }
                  }else{
                     ret = ExObject.eSTATE.WALK;
                  }
               }else if( rnd <= 7 ){
                  ret = ExObject.eSTATE.TURN;
               }
            }
         }else if( _state == ExObject.eSTATE.DASH ){
            // A dash tends to continue: draws 0–8 of 0–9 keep DASH (9 in 10), and only 9 drops to
            // RUN.
            int rnd = UnityEngine.Random.Range( 0, 10 );
            if( rnd <= 8 ){
               ret = ExObject.eSTATE.DASH;
            }else{
               ret = ExObject.eSTATE.RUN;
            }
         }else if( _state == ExObject.eSTATE.TURN ){
            if( Tag( eSUB_STATE.TAG_TRAKING, _sub_state ) ){
               // While tracking, draws 0–3 of 0–4 return to _prev_state (4 in 5) and 4 turns
               // again, so a turn resumes whatever _prev_state holds at this point.
               int rnd = UnityEngine.Random.Range( 0, 5 );
               if( rnd <= 3 ){
                  ret = _prev_state;
               }else{
                  ret = ExObject.eSTATE.TURN;
               }
            }
         }else if( _state == ExObject.eSTATE.SLEEP ){
            // With no reserved state and no avoid-dash, a sleeping pig goes to STAY.
            ret = ExObject.eSTATE.STAY;
         }
      }
      return( ret );
   }

   protected override void SetStayAnimation( ExObject.eDIR dir, eFACE_DIR face_dir ){
      // The float Range includes both ends, so speed falls in 0.9–1.5; the int Range(1, 2)
      // excludes 2, so tag is always 1.
      float speed = UnityEngine.Random.Range( 0.9f, 1.5f );
      int tag = UnityEngine.Random.Range( 1, 2 );
      // Only a draw of 4 out of 0–4 picks stay_type 1 (1 in 5), and that type also slows the clip
      // by 0.8, e.g. 1.2 becomes 0.96.
      int stay_type = UnityEngine.Random.Range( 0, 5 );
      stay_type = stay_type == 4 ? 1 : 0;
      speed = stay_type == 1 ? speed * 0.8f : speed;
      SetStay( _sprite, dir, face_dir, stay_type, speed, tag );
      SetStay( _upper_sprite, dir, face_dir, stay_type, speed, tag );
      SetStay( _shadow, dir, face_dir, stay_type, speed, tag );
      SetStay( _upper_shadow, dir, face_dir, stay_type, speed, tag );
   }

   protected override void SetStayChgAnimation( ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to ){
      // Fixed rate 0.9 and tag 1 with no random draw, so every standing face change plays at the
      // same pace.
      float speed = 0.9f;
      SetStayChg( _sprite, dir, from, to, speed, 1 );
      SetStayChg( _upper_sprite, dir, from, to, speed, 1 );
      SetStayChg( _shadow, dir, from, to, speed, 1 );
      SetStayChg( _upper_shadow, dir, from, to, speed, 1 );
   }
   
   protected override void SetWalkAnimation( ExObject.eDIR dir, eFACE_DIR face_dir, int initial_frame, int end_minus_frame ){
      // Speed grows with _walk_speed: 50 gives 50 × 0.009 + 1.3 = 1.75. Contact with the parent,
      // or with three or more colliders, cuts it by 10% to 1.575.
      float speed = _walk_speed * 0.009f + 1.3f;
      if( _parent_collision || _collider_count >= 3 ){
         speed = speed * 0.9f;
      }
      int tag = 1;

      SetWalk( _sprite, initial_frame, end_minus_frame, dir, face_dir, speed, tag );
      SetWalk( _upper_sprite, initial_frame, end_minus_frame, dir, face_dir, speed, tag );
      SetWalk( _shadow, initial_frame, end_minus_frame, dir, face_dir, speed, tag );
      SetWalk( _upper_shadow, initial_frame, end_minus_frame, dir, face_dir, speed, tag );
   }

   protected override void SetWalkChgAnimation( ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to ){
      // Same scheme with a gentler slope: _walk_speed 50 gives 50 × 0.005 + 1.2 = 1.45, or 1.305
      // when slowed by contact.
      float speed = _walk_speed * 0.005f + 1.2f;
      if( _parent_collision || _collider_count >= 3 ){
         speed = speed * 0.9f;
      }
      SetWalkChg( _sprite, dir, from, to, speed, 1 );
      SetWalkChg( _upper_sprite, dir, from, to, speed, 1 );
      SetWalkChg( _shadow, dir, from, to, speed, 1 );
      SetWalkChg( _upper_shadow, dir, from, to, speed, 1 );
   }
   
   protected override int GetWalkChgFrame( ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to ){
      // Only _sprite is queried for the frame, and its result is returned unchanged.
      return( GetWalkChgFrame( _sprite, _direction, from, to ) );
   }

   protected override void SetRunAnimation( ExObject.eDIR dir, eFACE_DIR face_dir ){
      // Running reuses the walk clip from frame 0 with no end trim, at three times (_walk_speed ×
      // 0.02 + 1); _walk_speed 50 gives 2 × 3 = 6.
      float speed = _walk_speed * 0.02f + 1.0f;
      int tag = 1;
      SetWalk( _sprite, 0, 0, dir, face_dir, speed*3, tag );
      SetWalk( _upper_sprite, 0, 0, dir, face_dir, speed*3, tag );
      SetWalk( _shadow, 0, 0, dir, face_dir, speed*3, tag );
      SetWalk( _upper_shadow, 0, 0, dir, face_dir, speed*3, tag );
   }

   protected override void SetRunChgAnimation( ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to ){
      // A heading change while running uses the walk-change clip at four times the base, e.g. 2 ×
      // 4 = 8 for _walk_speed 50.
      float speed = _walk_speed * 0.02f + 1.0f;
      SetWalkChg( _sprite, dir, from, to, speed*4, 1 );
      SetWalkChg( _upper_sprite, dir, from, to, speed*4, 1 );
      SetWalkChg( _shadow, dir, from, to, speed*4, 1 );
      SetWalkChg( _upper_shadow, dir, from, to, speed*4, 1 );
   }

   protected override void SetTurnAnimation( ){
      // Turn speed rises steeply with _walk_speed: 50 gives 50 × 0.07 + 0.7 = 4.2.
      float speed = _walk_speed * 0.07f + 0.7f;
      if( _parent_collision || _collider_count >= 3 ){
         if( d.IsMaster( DATA_ID, RUN_FR ) ){
            speed = speed * 1f;
         }
      }
      // The turn clip is picked from _prev_direction, _direction, _side and _face_dir as they
      // stand at call time, so those fields decide which turn plays.
      SetLittlePigTurn( _sprite, _prev_direction, _direction, _side, _face_dir, speed );
      SetLittlePigTurn( _upper_sprite, _prev_direction, _direction, _side, _face_dir, speed );
      SetLittlePigTurn( _shadow, _prev_direction, _direction, _side, _face_dir, speed );
      SetLittlePigTurn( _upper_shadow, _prev_direction, _direction, _side, _face_dir, speed );
   }

   protected override void SetRunTurnAnimation( ){
      // The _walk_speed term is multiplied by 0, so run turns play at a fixed 0.7 × 2 = 1.4
      // whatever the speed.
      float speed = _walk_speed * 0.0f + 0.7f;
      SetLittlePigTurn( _sprite, _prev_direction, _direction, _side, _face_dir, speed*2 );
      SetLittlePigTurn( _upper_sprite, _prev_direction, _direction, _side, _face_dir, speed*2 );
      SetLittlePigTurn( _shadow, _prev_direction, _direction, _side, _face_dir, speed*2 );
      SetLittlePigTurn( _upper_shadow, _prev_direction, _direction, _side, _face_dir, speed*2 );
   }

   protected override void SetDashAnimation( ExObject.eDIR dir, eFACE_DIR face_dir ){
      // Dash starts from a higher base than run and has no collision slowdown: _walk_speed 50
      // gives 50 × 0.02 + 1.8 = 2.8.
      float speed = _walk_speed * 0.02f + 1.8f;
      int tag = 1;

      SetDash( _sprite, dir, face_dir, speed, tag );
      SetDash( _upper_sprite, dir, face_dir, speed, tag );
      SetDash( _shadow, dir, face_dir, speed, tag );
      SetDash( _upper_shadow, dir, face_dir, speed, tag );
   }

   protected override void SetDashChgAnimation( ExObject.eDIR dir, eFACE_DIR f, eFACE_DIR to_f ){
      // Uses the same formula as SetDashAnimation, so a heading change during a dash keeps the
      // dash's pace.
      float speed = _walk_speed * 0.02f + 1.8f;
      SetDashChg( _sprite, dir, f, to_f, speed, 1 );
      SetDashChg( _upper_sprite, dir, f, to_f, speed, 1 );
      SetDashChg( _shadow, dir, f, to_f, speed, 1 );
      SetDashChg( _upper_shadow, dir, f, to_f, speed, 1 );
   }

   private void SetFastTurnAnimation(){
      // This is the base run speed raised by 20%: _walk_speed 50 gives 2 × 1.2 = 2.4.
      float speed = _walk_speed * 0.02f + 1.0f;
      speed = speed * 1.2f;
      SetLittlePigTurn( _sprite, _prev_direction, _direction, _side, _face_dir, speed );
      SetLittlePigTurn( _upper_sprite, _prev_direction, _direction, _side, _face_dir, speed );
      SetLittlePigTurn( _shadow, _prev_direction, _direction, _side, _face_dir, speed );
      SetLittlePigTurn( _upper_shadow, _prev_direction, _direction, _side, _face_dir, speed );
   }
   
   protected override void SetDashTurnAnimation( ){
      float speed = _walk_speed * 0.02f + 1.0f;
      speed = speed * 1.0f;
      // Dash turns receive only the previous direction and the face direction, while the other
      // turn methods also pass _direction and _side.
      SetDashTurn( _sprite, _prev_direction, _face_dir, speed );
      SetDashTurn( _upper_sprite, _prev_direction, _face_dir, speed );
      SetDashTurn( _shadow, _prev_direction, _face_dir, speed );
      SetDashTurn( _upper_shadow, _prev_direction, _face_dir, speed );
   }

   protected override void SetSleepAnimation( ){
      // Sleep plays at a fixed half speed with tag 1, in the pose held by _sleep_pose.
      float speed = 0.5f;
      SetLittlePigSleep( _sprite, _direction, _sleep_pose, speed, 1 );
      SetLittlePigSleep( _upper_sprite, _direction, _sleep_pose, speed, 1 );
      SetLittlePigSleep( _shadow, _direction, _sleep_pose, speed, 1 );
      SetLittlePigSleep( _upper_shadow, _direction, _sleep_pose, speed, 1 );
   }

   protected override void SetSleepToAnimation( eSLEEP_POSE from ){
      // The lying-down clip is chosen from _direction and the target _sleep_pose and plays at 0.8.
      SetLittlePigSleepTo( _sprite, _direction, _sleep_pose, 0.8f );
      SetLittlePigSleepTo( _upper_sprite, _direction, _sleep_pose, 0.8f );
      SetLittlePigSleepTo( _shadow, _direction, _sleep_pose, 0.8f );
      SetLittlePigSleepTo( _upper_shadow, _direction, _sleep_pose, 0.8f );
   }

   protected override void SetWakeupAnimation( ){
      // Wake-up is chosen from _direction and the current _sleep_pose and plays at the same 0.8 as
      // lying down.
      SetLittlePigWakeup( _sprite, _direction, _sleep_pose, 0.8f );
      SetLittlePigWakeup( _upper_sprite, _direction, _sleep_pose, 0.8f );
      SetLittlePigWakeup( _shadow, _direction, _sleep_pose, 0.8f );
      SetLittlePigWakeup( _upper_shadow, _direction, _sleep_pose, 0.8f );
   }

   protected void SetStartFeedAnimation( ){
      float speed = 1f;
      // Feed clips are placed by _feed_pos together with this pig's own _direction.
      SetStartFeed( _sprite, _direction, _feed_pos, speed );
      SetStartFeed( _upper_sprite, _direction, _feed_pos, speed );
      SetStartFeed( _shadow, _direction, _feed_pos, speed );
      SetStartFeed( _upper_shadow, _direction, _feed_pos, speed );
   }


   private void SetFeedAnimation( float speed ){
      int tag = 1;
      SetFeed( _sprite, _direction, _feed_pos, speed, tag );
      SetFeed( _upper_sprite, _direction, _feed_pos, speed, tag );
      SetFeed( _shadow, _direction, _feed_pos, speed, tag );
      SetFeed( _upper_shadow, _direction, _feed_pos, speed, tag );
   }

   private void SetFeedTurnAnimation( float speed ){
      // Both previous and current direction and side are passed, so the feed turn runs from the
      // old heading to the new one at _feed_pos.
      SetFeedTurn( _sprite, _prev_direction, _prev_side, _direction, _side, _feed_pos, speed );
      SetFeedTurn( _upper_sprite, _prev_direction, _prev_side, _direction, _side, _feed_pos, speed );
      SetFeedTurn( _shadow, _prev_direction, _prev_side, _direction, _side, _feed_pos, speed );
      SetFeedTurn( _upper_shadow, _prev_direction, _prev_side, _direction, _side, _feed_pos, speed );
   }

   private void SetFeedTypeStartAnimation( float speed ){
      // The feed-type methods from here on take _parent_pig's direction, and this one also its
      // side, instead of this pig's own; _parent_pig must be set before any of them runs, or the
      // field access throws NullReferenceException.
      SetStartFeedType( _sprite, _parent_pig._direction, _parent_pig._side, _feed_pos, speed );
      SetStartFeedType( _upper_sprite, _parent_pig._direction, _parent_pig._side, _feed_pos, speed );
      SetStartFeedType( _shadow, _parent_pig._direction, _parent_pig._side, _feed_pos, speed );
      SetStartFeedType( _upper_shadow, _parent_pig._direction, _parent_pig._side, _feed_pos, speed );
   }

   private void SetFeedTypeAnimation( float speed ){
      int tag = 1;
      // _feed_type is passed along with the parent's direction and _feed_pos.
      SetFeedType( _sprite, _parent_pig._direction, _feed_pos, _feed_type, speed, tag );
      SetFeedType( _upper_sprite, _parent_pig._direction, _feed_pos, _feed_type, speed, tag );
      SetFeedType( _shadow, _parent_pig._direction, _feed_pos, _feed_type, speed, tag );
      SetFeedType( _upper_shadow, _parent_pig._direction, _feed_pos, _feed_type, speed, tag );
   }

   private void SetFeedSpecificAnimation( float speed ){
      SetFeedSpecific( _sprite, _parent_pig._direction, _feed_pos, speed );
      SetFeedSpecific( _upper_sprite, _parent_pig._direction, _feed_pos, speed );
      SetFeedSpecific( _shadow, _parent_pig._direction, _feed_pos, speed );
      SetFeedSpecific( _upper_shadow, _parent_pig._direction, _feed_pos, speed );
   }

   private void SetFeedChgAnimation( float speed, Boobs.eFEED_TYPE from ){
      // from is the feed type being left; the clip is still aligned to _parent_pig's direction.
      SetFeedChg( _sprite, _parent_pig._direction, _feed_pos, from, speed );
      SetFeedChg( _upper_sprite, _parent_pig._direction, _feed_pos, from, speed );
      SetFeedChg( _shadow, _parent_pig._direction, _feed_pos, from, speed );
      SetFeedChg( _upper_shadow, _parent_pig._direction, _feed_pos, from, speed );
   }

   private void SetFeedPlayfulAnimation( float speed , Boobs.eFEED_TYPE type ){
      // Reuses SetFeedChg, but with this pig's own _direction and a type chosen by the caller
      // instead of the parent's direction.
      SetFeedChg( _sprite, _direction, _feed_pos, type, speed );
      SetFeedChg( _upper_sprite, _direction, _feed_pos, type, speed );
      SetFeedChg( _shadow, _direction, _feed_pos, type, speed );
      SetFeedChg( _upper_shadow, _direction, _feed_pos, type, speed );
   }

   private void SetFeedPushedAnimation( float speed, ExObject.eSIDE pushed_to ){
      // Pushed clips start at _pushed_frame and use PlayStyle.NORMAL where the other methods pass
      // an int tag.
      Script_SpriteStudio_Root.PlayStyle tag = Script_SpriteStudio_Root.PlayStyle.NORMAL;
      SetFeedPushed( _sprite, _pushed_frame, tag, _direction, _feed_pos, pushed_to, speed );
      SetFeedPushed( _upper_sprite, _pushed_frame, tag, _direction, _feed_pos, pushed_to, speed );
      SetFeedPushed( _shadow, _pushed_frame, tag, _direction, _feed_pos, pushed_to, speed );
      SetFeedPushed( _upper_shadow, _pushed_frame, tag, _direction, _feed_pos, pushed_to, speed );
   }

   private void SetRollingAnimation( ExObject.eSIDE rolling_to ){
      float speed = 1f;
      // Rolling plays at normal rate toward rolling_to, starting from the current _direction.
      SetRolling( _sprite, _direction, rolling_to, speed );
      SetRolling( _upper_sprite, _direction, rolling_to, speed );
      SetRolling( _shadow, _direction, rolling_to, speed );
      SetRolling( _upper_shadow, _direction, rolling_to, speed );
   }

   private void SetRollingLongerStartAnimation( ExObject.eSIDE rolling_to, bool creep_side ){
      float speed = 1f;
      SetRollingLongerStart( _sprite, _direction, rolling_to, creep_side, speed );
      SetRollingLongerStart( _upper_sprite, _direction, rolling_to, creep_side, speed );
      SetRollingLongerStart( _shadow, _direction, rolling_to, creep_side, speed );
      SetRollingLongerStart( _upper_shadow, _direction, rolling_to, creep_side, speed );
   }

   private void SetRollingLongerAnimation( bool creep_side ){
      // The middle of a long roll runs 20% faster than its start and end, which both use 1.
      float speed = 1.2f;
      int tag = 1;
      SetRollingLonger( _sprite, _direction, creep_side, speed, tag );
      SetRollingLonger( _upper_sprite, _direction, creep_side, speed, tag );
      SetRollingLonger( _shadow, _direction, creep_side, speed, tag );
      SetRollingLonger( _upper_shadow, _direction, creep_side, speed, tag );
   }

   private void SetRollingLongerEndAnimation( ExObject.eSIDE rolling_to, bool creep_side ){
      float speed = 1f;
      // Range(0, 3) == 1 happens 1 time in 3. In that case the side flips: RIGHT becomes LEFT and
      // any other value becomes RIGHT, so about a third of long rolls end on the other side.
      if( UnityEngine.Random.Range( 0, 3 ) == 1 ){
         rolling_to = rolling_to == ExObject.eSIDE.RIGHT ? ExObject.eSIDE.LEFT : ExObject.eSIDE.RIGHT;
      }
      SetRollingLongerEnd( _sprite, _direction, rolling_to, creep_side, speed );
      SetRollingLongerEnd( _upper_sprite, _direction, rolling_to, creep_side, speed );
      SetRollingLongerEnd( _shadow, _direction, rolling_to, creep_side, speed );
      SetRollingLongerEnd( _upper_shadow, _direction, rolling_to, creep_side, speed );
   }

   private void SetRollingTurnAnimation( ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed ){
      SetRollingTurn( _sprite, anim_dir, dir_1, dir_2, speed );
      SetRollingTurn( _upper_sprite, anim_dir, dir_1, dir_2, speed );
      SetRollingTurn( _shadow, anim_dir, dir_1, dir_2, speed );
      SetRollingTurn( _upper_shadow, anim_dir, dir_1, dir_2, speed );
   }

   private void SetRollingTurnLongerStartAnimation( ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed ){
      // The start of a long rolling turn, like its end, runs at 80% of the caller's speed, e.g.
      // 1.0 becomes 0.8.
      speed = speed * 0.8f;
      SetRollingTurnLongerStart( _sprite, anim_dir, dir_1, dir_2, speed );
      SetRollingTurnLongerStart( _upper_sprite, anim_dir, dir_1, dir_2, speed );
      SetRollingTurnLongerStart( _shadow, anim_dir, dir_1, dir_2, speed );
      SetRollingTurnLongerStart( _upper_shadow, anim_dir, dir_1, dir_2, speed );
   }

   private void SetRollingTurnLongerAnimation( ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed ){
      // 1 time in 3 the speed is negated before the 1.2 scale, so a caller's 1.0 becomes -1.2
      // instead of 1.2.
      if( UnityEngine.Random.Range( 0, 3 ) == 1 ){
         speed = speed * -1;
      }
      speed = speed * 1.2f;
      int tag = 1;
      SetRollingTurnLonger( _sprite, anim_dir, dir_1, dir_2, speed, tag );
      SetRollingTurnLonger( _upper_sprite, anim_dir, dir_1, dir_2, speed, tag );
      SetRollingTurnLonger( _shadow, anim_dir, dir_1, dir_2, speed, tag );
      SetRollingTurnLonger( _upper_shadow, anim_dir, dir_1, dir_2, speed, tag );
   }

   private void SetRollingTurnLongerEndAnimation( ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed ){
      // Matches the 0.8 scale of SetRollingTurnLongerStartAnimation, so both ends of the long turn
      // share one rate.
      speed = speed * 0.8f;
      SetRollingTurnLongerEnd( _sprite, anim_dir, dir_1, dir_2, speed );
      SetRollingTurnLongerEnd( _upper_sprite, anim_dir, dir_1, dir_2, speed );
      SetRollingTurnLongerEnd( _shadow, anim_dir, dir_1, dir_2, speed );
      SetRollingTurnLongerEnd( _upper_shadow, anim_dir, dir_1, dir_2, speed );
   }

   private void SetRollingSlide1Animation( ExObject.eSIDE rolling_to ){
      float speed = 1f;
      SetRollingSlide1( _sprite, _direction, speed );
      SetRollingSlide1( _upper_sprite, _direction, speed );
      SetRollingSlide1( _shadow, _direction, speed );
      SetRollingSlide1( _upper_shadow, _direction, speed );
   }

   private void SetRollingSlide2Animation( ExObject.eSIDE rolling_to ){
      float speed = 1f;
      // Slide2 is passed rolling_to together with _direction at normal speed.
      SetRollingSlide2( _sprite, _direction, rolling_to, speed );
      SetRollingSlide2( _upper_sprite, _direction, rolling_to, speed );
      SetRollingSlide2( _shadow, _direction, rolling_to, speed );
      SetRollingSlide2( _upper_shadow, _direction, rolling_to, speed );
   }

   private void SetRollingForwardAnimation(){
      float speed = 1f;
      // Forward rolling uses only _direction and a fixed speed of 1.
      SetRollingForward( _sprite, _direction, speed );
      SetRollingForward( _upper_sprite, _direction, speed );
      SetRollingForward( _shadow, _direction, speed );
      SetRollingForward( _upper_shadow, _direction, speed );
   }

   private void SetClouchyStartAnimation(){
      float speed = 1f;
      // The crouchy start, loop and end clips all play at 1 from the current _direction.
      SetClouchyStart( _sprite, _direction, speed );
      SetClouchyStart( _upper_sprite, _direction, speed );
      SetClouchyStart( _shadow, _direction, speed );
      SetClouchyStart( _upper_shadow, _direction, speed );
   }
   private void SetClouchyAnimation(){
      float speed = 1f;
      SetClouchy( _sprite, _direction, speed );
      SetClouchy( _upper_sprite, _direction, speed );
      SetClouchy( _shadow, _direction, speed );
      SetClouchy( _upper_shadow, _direction, speed );
   }

   private void SetClouchyEndAnimation(){
      float speed = 1f;
      bool unique_random_flag = false;
      // Range(0, 2) yields 0 or 1, so the flag is true half the time, and one value is shared by
      // all four layers.
      if( UnityEngine.Random.Range( 0, 2 ) == 0 ){
         unique_random_flag = true;
      }
      SetClouchyEnd( _sprite, _direction, speed, unique_random_flag  );
      SetClouchyEnd( _upper_sprite, _direction, speed, unique_random_flag  );
      SetClouchyEnd( _shadow, _direction, speed, unique_random_flag  );
      SetClouchyEnd( _upper_shadow, _direction, speed, unique_random_flag  );
   }

   private void SetPlayfulAnimation(){
      // tag is always 1 because the int upper bound 2 is excluded; speed is drawn from 1.8–2.5,
      // ends included.
      int tag = UnityEngine.Random.Range( 1, 2);
      float speed = UnityEngine.Random.Range( 1.8f, 2.5f );
      SetPlayful( _sprite, _direction, _face_dir, speed, tag );
      SetPlayful( _upper_sprite, _direction, _face_dir, speed, tag );
      SetPlayful( _shadow, _direction, _face_dir, speed, tag );
      SetPlayful( _upper_shadow, _direction, _face_dir, speed, tag );
   }
   
   private void SetPlayfulTurnAnimation( ExObject.eDIR dir, ExObject.eDIR prev_dir, ExObject.eSIDE side ){
      // Playful turns take the directions and side from their arguments instead of reading the
      // fields.
      float speed = 1.5f;
      SetPlayfulTurn( _sprite, dir, prev_dir, side, speed );
      SetPlayfulTurn( _upper_sprite, dir, prev_dir, side, speed );
      SetPlayfulTurn( _shadow, dir, prev_dir, side, speed );
      SetPlayfulTurn( _upper_shadow, dir, prev_dir, side, speed );
   }
   
   private void SetPlayful2Animation(){
      // Fixed rate 1.3 and tag 1, with no random draw.
      SetPlayful2( _sprite, _direction, 1.3f, 1 );
      SetPlayful2( _upper_sprite, _direction, 1.3f, 1 );
      SetPlayful2( _shadow, _direction, 1.3f, 1 );
      SetPlayful2( _upper_shadow, _direction, 1.3f, 1 );
   }

   private void SetPlayfulType1Animation(){
      int tag = 1;
      float speed = 1.0f;
      SetPlayfulType1( _sprite, _direction, speed, tag );
      SetPlayfulType1( _upper_sprite, _direction, speed, tag );
      SetPlayfulType1( _shadow, _direction, speed, tag );
      SetPlayfulType1( _upper_shadow, _direction, speed, tag );
   }

   private void SetPlayfulType2Animation(){
      // Here tag varies: Range(1, 3) gives 1 or 2 with equal chance, whereas
      // SetPlayfulType1Animation always uses 1.
      int tag = UnityEngine.Random.Range( 1, 3);
      float speed = 1.0f;
      SetPlayfulType2( _sprite, _direction, speed, tag );
      SetPlayfulType2( _upper_sprite, _direction, speed, tag );
      SetPlayfulType2( _shadow, _direction, speed, tag );
      SetPlayfulType2( _upper_shadow, _direction, speed, tag );
   }

   private void SetJumpAnimation(){
      // By default tag is 1 and speed is drawn from 1–1.5. Facing BODY_FRONT replaces both with a
      // tag from 5 to 9 and a speed of 1.
      int tag = UnityEngine.Random.Range( 1, 2);
      float speed = UnityEngine.Random.Range( 1f, 1.5f );
      if( _direction == ExObject.eDIR.BODY_FRONT ){
         tag = UnityEngine.Random.Range( 5, 10);
         speed = 1.0f;
      }
      SetJump( _sprite, _direction, _face_dir, speed, tag );
      SetJump( _upper_sprite, _direction, _face_dir, speed, tag );
      SetJump( _shadow, _direction, _face_dir, speed, tag );
      SetJump( _upper_shadow, _direction, _face_dir, speed, tag );
   }
   
   private void SetJumpTurnAnimation( ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side ){
      // Jump turns run at double speed, using the directions and side from the caller.
      float speed = 2.0f;
      SetJumpTurn( _sprite, prev_dir, dir, side, speed );
      SetJumpTurn( _upper_sprite, prev_dir, dir, side, speed );
      SetJumpTurn( _shadow, prev_dir, dir, side, speed );
      SetJumpTurn( _upper_shadow, prev_dir, dir, side, speed );
   }

   private void SetGrabStartAnimation(){
      float speed = 1.2f;
      SetGrabStart( _sprite, _direction, _face_dir, speed  );
      SetGrabStart( _upper_sprite, _direction, _face_dir, speed  );
      SetGrabStart( _shadow, _direction, _face_dir, speed  );
      SetGrabStart( _upper_shadow, _direction, _face_dir, speed  );
   }

   private void SetGrabAnimation(){
      float speed = 1.2f;
      SetGrab( _sprite, _direction, _face_dir, speed  );
      SetGrab( _upper_sprite, _direction, _face_dir, speed  );
      SetGrab( _shadow, _direction, _face_dir, speed  );
      SetGrab( _upper_shadow, _direction, _face_dir, speed  );
   }

   private void SetGrabWalkAnimation(){
      // Walking while grabbing plays at 1.5, faster than the start, hold and end grab clips at
      // 1.2.
      float speed = 1.5f;
      SetGrabWalk( _sprite, _direction, _face_dir, speed  );
      SetGrabWalk( _upper_sprite, _direction, _face_dir, speed  );
      SetGrabWalk( _shadow, _direction, _face_dir, speed  );
      SetGrabWalk( _upper_shadow, _direction, _face_dir, speed  );
   }

   private void SetGrabEndAnimation(){
      float speed = 1.2f;
      SetGrabEnd( _sprite, _direction, _face_dir, speed  );
      SetGrabEnd( _upper_sprite, _direction, _face_dir, speed  );
      SetGrabEnd( _shadow, _direction, _face_dir, speed  );
      SetGrabEnd( _upper_shadow, _direction, _face_dir, speed  );
   }

   private void SetGetOnAnimation(){
      float speed = 1.5f;
      SetGetOn( _sprite, _direction, speed  );
      SetGetOn( _upper_sprite, _direction, speed  );
      SetGetOn( _shadow, _direction, speed  );
      SetGetOn( _upper_shadow, _direction, speed  );
   }

   private void SetGetOnTurnAnimation( ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side ){
      // Turning while getting on runs at 1, slower than the 1.5 of SetGetOnAnimation.
      float speed = 1f;
      SetGetOnTurn( _sprite, prev_dir, dir, side, speed );
      SetGetOnTurn( _upper_sprite, prev_dir, dir, side, speed );
      SetGetOnTurn( _shadow, prev_dir, dir, side, speed );
      SetGetOnTurn( _upper_shadow, prev_dir, dir, side, speed );
   }

   private void SetGetOffHasteAnimation(){
      float speed = 1.5f;
      // The current frame is read from _sprite once, before any layer is changed, and passed to
      // all four, so every layer continues from the same frame.
      int frame = GetFrameNow( _sprite );
      SetGetOffHaste( _sprite,frame, _direction, speed  );
      SetGetOffHaste( _upper_sprite, frame, _direction, speed  );
      SetGetOffHaste( _shadow, frame, _direction, speed  );
      SetGetOffHaste( _upper_shadow, frame, _direction, speed  );
   }

   private void SetCreepAnimation(){
      float speed = 1.5f;
      // Creep and Creep2 share speed 1.5 and tag 1 and differ only in the clip call.
      SetCreep( _sprite, _direction, speed  , 1 );
      SetCreep( _upper_sprite, _direction, speed  , 1 );
      SetCreep( _shadow, _direction, speed  , 1 );
      SetCreep( _upper_shadow, _direction, speed  , 1 );
   }
   
   private void SetCreep2Animation(){
      float speed = 1.5f;
      SetCreep2( _sprite, _direction, speed  , 1 );
      SetCreep2( _upper_sprite, _direction, speed  , 1 );
      SetCreep2( _shadow, _direction, speed  , 1 );
      SetCreep2( _upper_shadow, _direction, speed  , 1 );
   }

   private void SetCreepTurnAnimation(){
      float speed = 1.5f;
      // The creep turn reads _prev_direction, _direction and _side from the fields at call time.
      SetCreepTurn( _sprite, _prev_direction, _direction, _side, speed );
      SetCreepTurn( _upper_sprite, _prev_direction, _direction, _side, speed );
      SetCreepTurn( _shadow, _prev_direction, _direction, _side, speed );
      SetCreepTurn( _upper_shadow, _prev_direction, _direction, _side, speed );
   }

   private void SetGetOffAnimation(){
      float speed = 1.5f;
      // Getting off plays at 1.5 from the current _direction, with no frame carried over, unlike
      // the hasty get-off.
      SetGetOff( _sprite, _direction, speed  );
      SetGetOff( _upper_sprite, _direction, speed  );
      SetGetOff( _shadow, _direction, speed  );
      SetGetOff( _upper_shadow, _direction, speed  );
   }

}
