using UnityEngine;

public class EventLittlePig : LittlePig
{
	/// <summary>
	/// Staggers path re-searches: ChaseFixedPosition searches again only when this count mod 50
	/// equals no*2, so piglets search on different frames. For example, no = 3 searches at counts
	/// 6, 56, 106. The remainder is 0..49, so a piglet whose no is 25 or more never matches.
	/// </summary>
	private int _search_path_count;

	// 놀이 영역의 코너 인덱스 (0~3 순환)
	private int _conner;
	
	/////////////////////////////////////////////////////////////////////////
	// Constructor
	/////////////////////////////////////////////////////////////////////////
	public EventLittlePig() 
	{
	}

	/*
	 * @brief	경로 탐색
	 * @param	nil
	 * @return	nil
	 **	최단 경로 탐색 결과가 없다면
	 **	부모의 위치가 화면 중앙보다 좌측이면 좌측, 아니면 우측으로 탐색
	 */
	protected void SearchPath()
	{
		// If there is no shortest-path result, pick the side by where the parent stands relative
		// to the screen centre, so the result is never left as IGNORE.
		_chk_collision_side = ChkShortestPath();

		if( _chk_collision_side == eSIDE.IGNORE )
		{
			if( _parent_pig.transform.localPosition.x < AreaLimit._screen_center.x ){
				_chk_collision_side = eSIDE.LEFT;
			}
			else{
				_chk_collision_side = eSIDE.RIGHT;
			}
		}
	}

	// 자신의 위치가 고정위치에 도달했는지 사전검사하여 새롭게 장애물 검사를 할지 결정
	// 강제고정 타입만 사용한다.
	public void RequestSearchPath()
	{
		// Only searches again while this piglet is 3 or more units from its slot.
		if( IsAdequatePosition() == false )
		{
			SearchPath();
		}
	}
	
	private void ChaseFixedPosition()
	{
		UnityEngine.Vector2 fix_target_pos;

		_chase_pig = 11;

		// The old target is saved before Set overwrites it, so the setup below runs only when the
		// slot actually changes, not on every chase tick.
		fix_target_pos = _force_target.pos;
		_force_target.Set(_play_area.GetPlayPos(no, false), Utils.ePURPOSE.EVENT);

		if( fix_target_pos != _force_target.pos )
		{
			SetEvent();
			_force_migration = ForceMigration();

			// A piglet that is staying, turning or getting on keeps that action; SetNextBehavior
			// is called only for other states.
			if( _state != eSTATE.STAY && _state != eSTATE.TURN && 
				Pig.Tag(eSTAY.TAG_GETON, _stay_state) == false && LittlePig.Tag(eFEED_GO_BOOBS_STATE.TAG_GETON, _feed_go_boobs_state) == false )
			{
				SetNextBehavior();
			}
		}

		if( _chk_collision_side == eSIDE.IGNORE )
		{
			++_search_path_count;

			if( _search_path_count % 50 == (no * 2) )
			{
				SearchPath();
			}
		}
		else
		{
		}

		_sub_state = eSUB_STATE.TRACKING_FORCE;

		// 고정위치 추적으로 변경한후 상태
		if( _state == eSTATE.WALK || _state == eSTATE.RUN )
		{
			if( d.IsMaster(DATA_ID, RUN_FR, 0) ){
				StartDash();
			}
		}
		else if( _state == eSTATE.STAY && _stay_state == eSTAY.NONE )
		{
			// Caps _play_count at 1 so an idle stay ends after at most one more round.
			_play_count = (_play_count > 1)? 1 : _play_count;
		}
		else
		{
		}
	}
	
	private void ChaseByChick()
	{
		// Searches again when the current target was set for some other purpose, as on the first
		// tracking tick.
		if( _force_target.purpose != Utils.ePURPOSE.EVENT )
		{
			SearchPath();
		}
		
		// _conner cycles 0..3, so _pos_sub must hold at least four entries. Coming within 10 units
		// of a corner switches the target to the next one.
		UnityEngine.Vector2 pos = Utils.InverseToLocalPosition(_play_area._pos_sub[_conner].transform.position);
		
		if( UnityEngine.Vector2.Distance(transform.localPosition, pos) < 10 )
		{
			SearchPath();
			++_conner;
			
			if( _conner == 4 )
			{
				_conner = 0;
			}
			
			pos = Utils.InverseToLocalPosition(_play_area._pos_sub[_conner].transform.position);
		}

		Log(_conner);
		_force_target.Set(pos, Utils.ePURPOSE.EVENT);

		_sub_state = eSUB_STATE.TRACKING_FORCE;

		if( _state == eSTATE.WALK || _state == eSTATE.RUN )
		{
			StartDash();
		} 
		else if( _state == eSTATE.STAY && _stay_state == eSTAY.NONE ) 
		{
			_play_count = (_play_count > 1)? 1 : _play_count;
		}
	}
	
	/////////////////////////////////////////////////////////////////////////
	// 모드 추가(20140605)
	/////////////////////////////////////////////////////////////////////////

	protected override void Chase()
	{
		// 먹기가 완료되어 깨어나는 상황이라면
		// 부모 행동에 따라야 함
		if( (_parent_pig._state == eSTATE.FEED || _parent_pig._state == eSTATE.SLEEP) &&
		    	_pm._event == PigManager.eEVENT.STATUS )
		{
			base.Chase();
		}
		else if( EventCondition() == true )
		{
			if( IsAdequatePosition() == false )
			{
				ChaseFixedPosition();
			}
			return;
		} 
		else if( no == 0 && _pm._event == PigManager.eEVENT.TRACKING )
		{
			ChaseByChick();
			return;
		} 

		base.Chase();
	}
	
	protected override UnityEngine.Vector2 GetFixPosition()
	{
		UnityEngine.Vector2 pos;

		// Pressing a play-area button during lookin uses the normal fixed position instead of the
		// event one.
		if( _stay_state == eSTAY.LOOKIN && _playful_obj != null && _playful_obj.IsButton() == true )
		{
			return base.GetFixPosition();
		}

		if( EventDoing() == true )
		{
			pos = transform.localPosition;
		}
		else if( _stay_state == eSTAY.LOOKIN )
		{
			// 이벤트중 놀이터를 누르게 되면 놀이터 좌표이동. 20엔젤게이지 제거
			pos = transform.localPosition;
		}
		else if( EventCondition() == true )
		{
			// 강제 이동의 경우
			/* 이벤트 조건과 평상시 행동을 분리
			 * 알에서 N마리가 소환될 시점

			 ****** 067345 ******
			 * 알에서 소환된 사람마리 돼지가 1초간 힘을 유지하지 못하고
			 * 중력에 의해 지정된 위치를 벗어나는 현상이 발생
			 * 해당 문제는 argue 각도를 변경하여도 재발하는 현상이 발생
			 * 강제지정 구간의 경우 별도의 고정장치를 통해 상시 일정하게 유지가 되어야 하므로
			 * 충돌검사를 구간의 장애물 검사구간을 통해 수행하고 지정위치에서 장애물이 벗어나면
			 * 강제적으로 지정위치를 이동시키도록 처리
			 ****** 067345 ******

			 * 문제 요청사항으로 해당 구간의 밑에 위치하는 경우도 생기지 않도록 코드를 수정
			 * addPos 함수의 경우 지정된 위치의 대각선 형태를 지정하므로 argue 지정할 경우 표면장치
			 * PlayArea 스크립트 내부의 addPos 지정각도를 조절하여야 함
			 */
			
			// 충돌 오브젝트가 존재하고 지점에 위치한다면 새로지정
			if( _collider_obstacle != null && 
			   	_collider_obstacle.OverlapPoint(Utils.InverseToWorldPosition(_play_area.GetPlayPos(no, true))) == false )
			{
				pos = GetPosObstracle(transform.localPosition);
			} 
			// 집중 인디케이팅을 사용하는 행동 도중에 해당 지점에 위치한다면 행동을유지
			else if( IsAdequateNearPosition() == true )
			{
				pos = transform.localPosition;
			}
			else
			{
				pos = base.GetFixPosition();
			}
		}
		else
		{
			pos = base.GetFixPosition();
		}
		
		return pos;
	}

	protected override bool OnStayChkContinue()
	{
		if( EventCondition() == true )
		{
			return true;
		}

		return base.OnStayChkContinue();
	}
	
	protected override eSTATE GetNextState()
	{
		eSTATE nextState;
		
		// If the DIR_LV check fails, the piglet only stays. If the WALK_FR check fails, it turns
		// one time in four (Range(0,4) gives 0..3) and otherwise stays.
		if( d.IsMaster(DATA_ID, DIR_LV, 0) == false )
		{
			nextState = eSTATE.STAY;
			return nextState;
		}
		
		if( d.IsMaster(DATA_ID, WALK_FR, 0) == false )
		{
			if( UnityEngine.Random.Range(0,4) == 1 )
			{
				nextState = eSTATE.TURN;
			}
			else
			{
				nextState = eSTATE.STAY;
			}
			return nextState;
		}
		
		// 지점에 도달했고 부모의 상태가 앉기시점이라면
		// 자신도 앉기를 수행
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && 
		    _parent_pig._stay_state == eSTAY.SITTING && IsAdequatePosition() == true )
		{
			// Clearing the reserved state keeps a queued state from replacing the stay at the
			// slot.
			_reserved_state = eSTATE.NONE;
			nextState = eSTATE.STAY;
		}
		// 지점에 도달했고 부모의 상태가 졸기시점이라면
		// 자신도 집중 인디케이팅을 수행
		// 자신도 점근한다고 해서 집중 인디케이팅 수행
		else if( _pm._event == PigManager.eEVENT.LOOKIN && 
		    	 _parent_pig._sleep_state == eSLEEP.SLEEPING && IsAdequatePosition() == true )
		{
			_reserved_state = eSTATE.NONE;
			nextState = eSTATE.STAY;
		}
		// 지점에 도달했다면 평상시 동작을 수행
		// 다음 동작에 휴식 넣지 않고 바로 동작 처리
		else if( _pm._event == PigManager.eEVENT.STATUS && IsAdequatePosition() == true )
		{
			_reserved_state = eSTATE.NONE;
			nextState = eSTATE.STAY;
		}
		else
		{
			nextState = base.GetNextState();
		}
		
		return nextState;
	}

	public override void Callover(GenericTarget gt, Utils.ePURPOSE purpose)
	{
		// Tracking piglet 0 and piglets under an event condition ignore being called over, so they
		// stay on their routes and slots.
		if( no == 0 && _pm._event == PigManager.eEVENT.TRACKING )
		{
			return;
		}

		if( EventCondition() == true )
		{
			return;
		}

		base.Callover(gt, purpose);
	}
	
	protected override bool IsPossibleToSitting(PigAnimation.eFACE_DIR now)
	{
		bool sit;
		
		// If the SITTING_FR check fails, the piglet never sits, whatever the event.
		if( d.IsMaster(DATA_ID, SITTING_FR, 0) == true )
		{
			// 루킨 중 지점에 도달했다면 앉지 않음
			if( _pm._event == PigManager.eEVENT.LOOKIN && 
			    _parent_pig._sleep_state == eSLEEP.SLEEPING && IsAdequatePosition() == true )
			{
				sit = false;
			}
			// 지점에 도달 했다면 부모가 앉아있는 상태에서만 벉을수 있음
			else if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && 
			    	_parent_pig._stay_state == eSTAY.SITTING && IsAdequatePosition() == true)
			{
				sit = true;
			}
			else if( _pm._event == PigManager.eEVENT.STATUS )
			{
				sit = true;
			}
			else
			{
				sit = base.IsPossibleToSitting(now);
			}
		}
		else
		{
			sit = false;
		}

		return sit;
	}

	protected override bool IsValidMove()
	{
		/* 강제위치로 변경했음에도 위치에 도달하지 못하였음이 발생하여 289349
		 * 추적관련 항목들을 수정하면서 발생한 문제로 판단되어 코드체크
		 * 충돌검사 항목이 존재하지 않았다면, 또는 장애물이 해당 지점에 위치하고 있다면
		 * argue 각도 수정 시에만 발생하는 것으로 myLog 확인
		 * argue 수정당시에도 마찬가지로 모든 장애물 체크에서 통과시키는 루틴을 추가하였으나
		 * 문제 재발생
		 * 장애물이 위치하지 않았을 때 새롭게 위치를 갱신하도록만 수정
		 */
		if( EventCondition() == true &&
		   	_collider_obstacle != null &&
		   	_collider_obstacle.OverlapPoint(Utils.InverseToWorldPosition(_play_area.GetPlayPos(no, true))) == true )
		{
			return true;
		}

		return base.IsValidMove();
	}
	
	protected override PigAnimation.eFACE_DIR SetStayNextFaceDir(PigAnimation.eFACE_DIR now)
	{
		// MAX means no turn is needed. It is kept when the piglet already faces FRONT, UP_L or
		// UP_R, or already faces UP during lookin.
		PigAnimation.eFACE_DIR new_dir = PigAnimation.eFACE_DIR.MAX;
		
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && 
		    _parent_pig._stay_state == eSTAY.SITTING && IsAdequatePosition() == true )
		{
			if( (now != PigAnimation.eFACE_DIR.FRONT) &&
				(now != PigAnimation.eFACE_DIR.UP_L) && 
			   	(now != PigAnimation.eFACE_DIR.UP_R) )
			{
				new_dir = PigAnimation.eFACE_DIR.FRONT;
			}
		}
		else if( _pm._event == PigManager.eEVENT.LOOKIN &&
		    	_parent_pig._sleep_state == eSLEEP.SLEEPING && IsAdequatePosition() == true )
		{
			if( now != PigAnimation.eFACE_DIR.UP )
			{
				new_dir = PigAnimation.eFACE_DIR.UP;
			}
		}
		else
		{
			new_dir = base.SetStayNextFaceDir(now);
		}
		
		return new_dir;
	}
	
	protected override void SetPartsHideLookin()
	{
		// Only for downward directions at the slot: hide the lower body, and show the upper body
		// without its hip.
		if( this._direction == eDIR.DIAGONAL_DOWNWARD || this._direction == eDIR.DOWNWARD_SIDE ||
		   	this._direction == eDIR.DOWNWARD )
		{
			if( EventCondition() == true &&
				IsAdequatePosition() == true )
			{
				SetPartsActive(_sprite, ePARTS.BODY, false, true);
				SetPartsActive(_upper_sprite, ePARTS.BODY, true, true);
				SetPartsActive(_upper_sprite, ePARTS.HIP, false, true);
			}
			else
			{
				base.SetPartsHideLookin();
			}
		}
		else
		{
			base.SetPartsHideLookin();
		}
	}

	protected override void StartStay(PigAnimation.eFACE_DIR from)
	{
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && 
		    _parent_pig._stay_state == eSTAY.SITTING && IsAdequatePosition() == true )
		{
			// The stay starts when no migration is pending or direction and side match it. Otherwise
			// the piglet turns toward them, and the target is pinned to its current position so
			// the turn does not move it. Setting dir to IGNORE uses the migration up, so the next
			// stay is not forced again.
			if( _force_migration.dir == eDIR.IGNORE || (_force_migration.dir == this._direction && _force_migration.side == this._side) )
			{
				_force_migration.dir = eDIR.IGNORE;
				base.StartStay(from);

				// Assigned after base.StartStay so that FRONT is the final face.
				_face_dir = PigAnimation.eFACE_DIR.FRONT;
			} else {
				Log("<Force_migration> : " + _force_migration.dir + " " + _force_migration.side);

				Utils.sMigration turn = Utils.GetNextToTarget(this._direction, this._side, _force_migration);

				StartTurn(turn);

				// 방향성까지 고정시키므로 목표위치로 이동하도록 지정
				_target = transform.localPosition;
			}
		} 
		else if( _pm._event == PigManager.eEVENT.LOOKIN && _parent_pig._sleep_state == eSLEEP.SLEEPING &&
		    	IsAdequatePosition() == true )
		{
			if ( _force_migration.dir == eDIR.IGNORE || (_force_migration.dir == this._direction && _force_migration.side == this._side) )
			{
				_force_migration.dir = eDIR.IGNORE;
				StartLookin(_parent_pig);
			} 
			else
			{
				Log("<Force_migration> : " + _force_migration.dir + " " + _force_migration.side);

				Utils.sMigration turn = Utils.GetNextToTarget(this._direction, this._side, _force_migration);

				StartTurn(turn);
							
				_target = transform.localPosition;
			}
		} 
		else
		{
			base.StartStay(from);
		} 
	}
	
	protected override bool IsNeedStop()
	{
		// At the slot during the event, a _play_count of 0 is raised to 1 and the play never stops
		// here.
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && 
		    _parent_pig._stay_state == eSTAY.SITTING && IsAdequatePosition() == true )
		{
			if( _play_count == 0 )
			{
				++_play_count;
			}
			
			return false;
		}
		else if( _pm._event == PigManager.eEVENT.LOOKIN && 
		    	_parent_pig._sleep_state == eSLEEP.SLEEPING && IsAdequatePosition() == true )
		{
			if( _play_count == 0 )
			{
				++_play_count;
			}
			
			return false;
		}
		
		return base.IsNeedStop();
	}

	// 지정위치에서 주위환경으로 피할필요를 느끼지 못한다면 종료
	// 부모가 앉지 않았더라도 부모가 앉은 지점과 자신이 앉아야할 지점이 같다면 앉기
	protected override void Avoid()
	{	
		// 도착지점이면서 앉아있는 도중이고 부모가 앉은것도 확인된 상태라면
		// 강제적으로 앉기유지하도록 처리
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && 
		    _parent_pig._stay_state == eSTAY.SITTING && IsAdequatePosition() == true)
		{
			if( _state == eSTATE.STAY && Pig.Tag(eSTAY.TAG_SITTING, _stay_state) == true )
			{
				return ;
			}
		}
		// 새로운 추가모드에서 영향을 받지 않음
		else if( _pm._event == PigManager.eEVENT.STATUS && IsAdequatePosition() == true )
		{
			if( _state == eSTATE.STAY && Pig.Tag(eSTAY.TAG_SITTING, _stay_state) == true )
			{
				return ;
			}
		}
		// 루킨에서는 피하는 동작을 수행하지 않음
		// 단 근처에 도달했다면 피하지 않음
		else if( _pm._event == PigManager.eEVENT.LOOKIN && 
		    	_parent_pig._sleep_state == eSLEEP.SLEEPING )
		{
			if( _state == eSTATE.STAY && Pig.Tag(eSTAY.TAG_LOOKIN, _stay_state) == true )
			{
				return ;
			}
			else if( IsAdequateNearPosition() == true )
			{
				return ;
			}
		} 

		base.Avoid();
	}
	
	protected override bool AvoidIndividual(EventLittlePig other, int index)
	{
		bool ret = false;

		// 꼬마돼지가 앉고 있는 도중이라면 다른 꼬마돼지는 투과하도록 true
		// 상대가 앉아있다면만 투과
		if( other.EventDoing() == true )
		{
			// 돌깔기에서 꼬마돼지가 앉아있는 돼지의 앞에 앉지 않도록 처리
			if( _collider_obstacle == null )
			{
				ret = true;
			}
		}

		if( ret == true )
		{
			UnityEngine.Vector2 diff = Utils.GetAvoidPosFromTarget(other.transform.localPosition, this.transform.localPosition);

			this.transform.localPosition = new UnityEngine.Vector2(transform.localPosition.x + diff.x, transform.localPosition.y + diff.y);

			return true;
		}

		return base.AvoidIndividual(other, index);
	}

	// 돌깔기중이나 루킨중인경우 부모간에 피하는 동작은 수행하지 않도록 처리
	protected override void AvoidParent()
	{
		if( _pm._event == PigManager.eEVENT.STATUS )
		{
			base.AvoidParent();
		} 
		// Outside STATUS: no parent avoidance near the slot during an event, or while in lookin.
		else if( EventCondition() == true && IsAdequateNearPosition() == true )
		{
		}
		else if( _stay_state == eSTAY.LOOKIN )
		{
			
		}
		else
		{
			base.AvoidParent();
		} 
	}
	
	protected override void AvoidFriends()
	{
		if( EventCondition() == true )
		{
		}
		else
		{
			base.AvoidFriends();
		} 
	}

	protected override void DoAvoidParent()
	{
		if( _pm._event == PigManager.eEVENT.STATUS )
		{
			base.DoAvoidParent();
		} 

		if( EventCondition() == true && IsAdequateNearPosition() == true )
		{
		}
		else if( _stay_state == eSTAY.LOOKIN )
		{
		}
		else
		{
			base.DoAvoidParent();
		} 
	}
		
	protected override void DoStayStruggle(UnityEngine.Transform other_t)
	{
		if( EventCondition() == true )
		{
			// Within 20 units of the slot during an event, struggling is skipped so the piglet is
			// not pushed off its spot.
			if( 20 > UnityEngine.Vector2.Distance(transform.localPosition, _play_area.GetPlayPos(no, true)))
			{
				return;
			}
		} 
		
		base.DoStayStruggle(other_t);
	}

	// 소환이벤트 구간에는 정해진 돼지들은 놀기로
	// 나머지 돼지는 먹기로 이벤트가 나오지 않도록 조건을 제시

	protected override void StartPlayfulClimb()
	{
		// No climbing or play during an event condition.
		if( EventCondition() == true )
		{
			return;
		} 

		base.StartPlayfulClimb();
	}
	protected override void StartPlayful()
	{
		if( EventCondition() == true )
		{
			return;
		} 

		base.StartPlayful();
	}
	protected override void DoStayStruggleStable(UnityEngine.Transform other_t)
	{
		if( EventCondition() == true )
		{
			if( 20 > UnityEngine.Vector2.Distance(transform.localPosition, _play_area.GetPlayPos(no, true)))
			{
				return;
			}
		} 
		
		base.DoStayStruggleStable(other_t);
	}
	
	protected override bool IsNeedForceTurn()
	{
		// 타겟위치에 도달한 상태라면 마주보고 고개를 끄덕이는 동작을 애니메이션 하지만
		// 이 구간의 경우 애니메이션 없이 지정된 각도로만 처리
		if(	EventCondition() == true && IsAdequatePosition() == true )
		{
			return base.IsNeedForceTurn();
		}
		else
		{
			return false;
		}
	}
	
	protected override bool ChkCollisionForSearchPath(UnityEngine.Vector3 start_pos, float dis, float angle, UnityEngine.Color ray_color)
	{
		// 상태변화시에는 원형 장애물 검사도 수행
		// 알에서 꼬마돼지가 소환될 구간
		if( _pm._event == PigManager.eEVENT.STATUS )
		{
			// In STATUS the path check hits only the ITEM layer. The mask is 1 shifted by that
			// layer's index.
			return ChkInstructCollision(start_pos, dis, angle, ray_color, 1 << LayerMask.NameToLayer("ITEM"));
		}
		else
		{
			return ChkCollisionParent(start_pos, dis, angle, ray_color);
		}
	}
	
	protected override bool ChkCoreCollision()
	{
		// 도착지점이 아니고
		// 앉고있는 도중이고
		// 부모도 앉고있는 도중이라면
		// 핵 충돌 검사를 수행하지 않도록
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && _parent_pig._stay_state == eSTAY.SITTING )
		{
			// Core collision is skipped within 30 units of the slot in the stone circle and within
			// 60 units in lookin.
			if( 30 > UnityEngine.Vector2.Distance(transform.localPosition, _play_area.GetPlayPos(no, true)) )
			{
				return false;
			}
		}
		// 지점도달은 아직 안되었고
		// 회복지점을 이용하고
		// 이용자가 잠을 자는 상태일 경우
		// 이벤트 구간을 통한 핵 충돌 검사를 수행하지 않도록 
		else if( _pm._event == PigManager.eEVENT.LOOKIN && 
		    	_parent_pig._sleep_state == eSLEEP.SLEEPING )
		{
			if( 60 > UnityEngine.Vector2.Distance(transform.localPosition, _play_area.GetPlayPos(no, true)) )
			{
				return false;
			}
		} 
		
		return base.ChkCoreCollision();
	}

	/*
	 * @brief 부모와의 핵 충돌검사 결과 값이 온전히 남아있는상황에서 
	 * 		  추적위치에 장애물이 존재하고 인원의 위치가 해당 위치에 도달한 상태라면 충돌감지를 reject
	 * @param ret 충돌검사 결과
	 * @return boolean 충돌검사 결과
	 */
	protected override bool ChkCollisionParentResult(bool ret)
	{
		// KC3-0102-289349
		// 장애물 존재시 모든 캐릭터가 해당 장애물 위에만 존재하는 문제가 발생
		// 위치를 강제지정할 경우 특정 위치에 대하여 충돌체가 있을경우 충돌체의 상위 경로로 경로를 재탐색?
		if(	EventCondition() == true && 
		   	ret == true &&
		   	_hindrance_obstacle != null &&
		   	_force_target.pos != UnityEngine.Vector2.zero &&
		    _hindrance_obstacle.OverlapPoint(Utils.InverseToWorldPosition(_play_area.GetPlayPos(no, true))) == true &&
		   	50 > UnityEngine.Vector2.Distance(transform.localPosition, _play_area.GetPlayPos(no, true)) )
		{
			return false;
		}

		return base.ChkCollisionParentResult(ret);
	}

	/////////////////////////////////////////////////////////////////////////
	// sub
	/////////////////////////////////////////////////////////////////////////	
	
	// 돌깔기 이용 인원의 도착지점 보조점검
	public bool IsAdequatePosition()
	{
		// Within 3 units counts as having reached the slot. Several event branches use this test.
		if( UnityEngine.Vector2.Distance(this.transform.localPosition, _play_area.GetPlayPos(no, true)) < 3 )
		{
			return true;
		}
		else
		{
		}

		return false;
	}

	// 돌깔기 및 호흡 이용 인원의 행동성공 점검
	public bool IsAdequateNearPosition()
	{
		// 돌깔기
		int dis = 100;

		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && 
		    _parent_pig._stay_state == eSTAY.SITTING )
		{
			dis = 20;
		} 
		// 집중인디케이팅
		else if( _pm._event == PigManager.eEVENT.LOOKIN &&
		    	_parent_pig._sleep_state == eSLEEP.SLEEPING )
		{
			dis = 60;
		} 
		// 개별 행동 유지
		else if( _pm._event == PigManager.eEVENT.STATUS )
		{
			dis = 5;
		} 

		if( dis > UnityEngine.Vector2.Distance(transform.localPosition, _play_area.GetPlayPos(no, true)) )
		{
			return true;
		} 

		return false;
	}
	
	// 이벤트 조건 제약
	private bool EventCondition()
	{
		// True while the event is active: always in STATUS, and in the stone circle or lookin only
		// while the parent sits or sleeps.
		if( _pm._event == PigManager.eEVENT.STATUS )
		{
			return true;
		} 
		else if( _pm._event == PigManager.eEVENT.STONE_CIRCLE &&
		   		_parent_pig._stay_state == eSTAY.SITTING )
		{
			return true;
		} 
		else if( _pm._event == PigManager.eEVENT.LOOKIN &&
		   		_parent_pig._sleep_state == eSLEEP.SLEEPING )
		{
			return true;
		} 
		
		return false;
	}
	// 추가이벤트 진행 조건 제약
	public bool EventDoing()
	{
		bool result = false;

		// 부모의 상태에 따라 결정만 수행
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && 
		    	_parent_pig._stay_state == eSTAY.SITTING )
		{
			// Doing the event means being within 3 units of the slot and already in the matching
			// sitting or lookin stay.
			if( IsAdequatePosition() == true && Pig.Tag(eSTAY.TAG_SITTING, _stay_state) == true )
			{
				result = true;
			}
		}
		// 부모의 상태에 따라 결정만 수행
		else if( _pm._event == PigManager.eEVENT.LOOKIN &&
		    	_parent_pig._sleep_state == eSLEEP.SLEEPING )
		{
			if( IsAdequatePosition() == true && Pig.Tag(eSTAY.TAG_LOOKIN, _stay_state) == true )
			{
				result = true;
			}
		} 
		
		return result;
	}

	/////////////////////////////////////////////////////////////////////////
	// Event
	/////////////////////////////////////////////////////////////////////////	
	
	// 이벤트가 시작되면 해당되는 플래그 값을 초기화
	private void SetEvent()
	{
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE )
		{
		} 
		else if( _pm._event == PigManager.eEVENT.LOOKIN )
		{
			// Runs only when the slot changes, from ChaseFixedPosition.
			_sleep_countdown = 9999;
		} 
	}
	
	// 이벤트 동작 시작시 강제로 위치를 수정하였을 경우 방향성 지정
	// 자신의 위치 기준 모두 대각선 방향으로 정하기로 하였으므로 변경
	private Utils.sMigration ForceMigration()
	{
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE )	
		{
			// In the stone circle each piglet faces the parent from its slot.
			float angle = Utils.GetAngle(_force_target.pos, _parent_pig.transform.localPosition);
			return Utils.GetMigration(angle);
		}
		else if( _pm._event == PigManager.eEVENT.LOOKIN )
		{
			return new Utils.sMigration(eDIR.DOWNWARD, eSIDE.LEFT);
		}
		else if( _pm._event == PigManager.eEVENT.STATUS )
		{
			// 재정렬시 강제 지점 설정 옵션말고는 사용할일이 없지만
			// 혹시 모르니 지정된 방향이 있을경우 지정된 방향을 따라가도록 수정
			if( _force_migration.dir != eDIR.IGNORE )
			{
				return _force_migration;
			}

			// Range(0, 360) with ints gives 0..359.
			float angle = UnityEngine.Random.Range(0, 360);
			return Utils.GetMigration(angle);
		}
		
		return new Utils.sMigration(eDIR.IGNORE, eSIDE.IGNORE);
	}
	
	public void ClearEvent()
	{
		// Clearing the migration stops StartStay from forcing a turn later.
		_force_migration.dir = eDIR.IGNORE;
		_sub_state = eSUB_STATE.NORMAL;
	}
}
