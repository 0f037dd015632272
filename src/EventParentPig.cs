/*
 * Adjusts the parent pig's decisions while PigManager's event or tab selects a special mode. It
 * says when the pig must hold a fixed spot, and once there it picks stay or turn instead of the
 * base choice. In STONE_CIRCLE it allows sitting and forces a front face, and while it sits or
 * sleeps at the spot play never stops. Each override tests _pm._event (and sometimes _pm._tab)
 * first and otherwise falls through to ParentPig; most branches hinge on the inherited IsFixedPos.
 */
using UnityEngine;

public class EventParentPig : ParentPig
{
	/////////////////////////////////////////////////////////////////////////
	// Constructor
	/////////////////////////////////////////////////////////////////////////	
	
	public EventParentPig() 
	{
	}
	
	/////////////////////////////////////////////////////////////////////////
	// sub
	/////////////////////////////////////////////////////////////////////////

	protected override bool IsNeedFixedPos()
	{
		// STATUS, MODE_4 and MODE_5 all demand a fixed position, and so does STONE_CIRCLE; any
		// other event or tab defers to the base rule.
		if( _pm._event == PigManager.eEVENT.STATUS ||
		    _pm._tab == PigManager.eTAB.MODE_4 ||
		   	_pm._tab == PigManager.eTAB.MODE_5 )
		{
			return true;
		}
		else if( _pm._event == PigManager.eEVENT.STONE_CIRCLE )
		{
			return true;
		}

		return base.IsNeedFixedPos();
	}

	protected override eSTATE GetNextState()
	{
		eSTATE nextState;
		
		if( d.IsMaster(DATA_ID, DIR_LV, 0) == false )
		{
			nextState = eSTATE.STAY;
			return nextState;
		}
		
		// When this check fails, Random.Range(0,5) excludes 5, so a TURN comes 1 time in 5 and
		// STAY otherwise.
		if( d.IsMaster(0, 3, 0) == false )
		{
			if( UnityEngine.Random.Range(0,5) == 1 )
			{
				nextState = eSTATE.TURN;
			}
			else
			{
				nextState = eSTATE.STAY;
			}
			
			return nextState;
		}

		// 상태 추가 모드의 예외상황
		if( _pm._event == PigManager.eEVENT.STATUS ||
		    _pm._tab == PigManager.eTAB.MODE_4 )
		{
			// 지점에 도달했으면 앉기
			if( IsFixedPos() == true )
			{
				// 먹이가 부족하거나 잠이 충분한상태라면 걸어라
				if( d.stomach[0] < 10 || d.sleepiness == 0 )
				{
					nextState = base.GetNextState();
					return nextState;
				}

				// The reserved state is cleared only on this branch; the low-food or no-sleepiness
				// exit above leaves it to the base class.
				_reserved_state = eSTATE.NONE;
				
				// Range(0,10) yields 0..9: horizontally only 9 turns (1 in 10), otherwise 6..9
				// turn (4 in 10).
				int random = UnityEngine.Random.Range(0, 10);
				eSTATE newState = eSTATE.STAY;
				
				if( this._direction == eDIR.HORIZONTAL )
				{
					if( random == 9 )
					{
						newState = eSTATE.TURN;
					}
				} 
				else
				{
					if( random > 5 )
					{
						nextState = eSTATE.TURN;
						return nextState;
					}
				} 

				nextState = newState;
				return nextState;
			}
		}

		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE )
		{
			// 지점에 도달했다면 바로 앉기
			if( IsFixedPos() == true )
			{
				_reserved_state = eSTATE.NONE;
				nextState = eSTATE.STAY;
				return nextState;
			}
		}
		
		nextState = base.GetNextState();
		return nextState;
	}

	// 돌깔기 및 호흡이벤트에서는 앉기가 가능하도록
	protected override bool IsPossibleToSitting(PigAnimation.eFACE_DIR now)
	{
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE )
		{
			if( IsFixedPos() == true )
			{
				return true;
			}
			else
			{
			}
		} 

		return base.IsPossibleToSitting(now);
	}
	
	protected override PigAnimation.eFACE_DIR SetStayNextFaceDir(PigAnimation.eFACE_DIR now)
	{
		// MAX is returned as is when STONE_CIRCLE holds at the fixed spot and the pig already
		// faces FRONT, UP_L or UP_R.
		PigAnimation.eFACE_DIR new_dir = PigAnimation.eFACE_DIR.MAX;

		// The cast takes face values 6, 7 or 8, since the upper bound is excluded.
		if( _force_target.purpose == Utils.ePURPOSE.FOOD )
		{
			// 먹고난 뒤에는 그루밍으로 연출
			new_dir = (PigAnimation.eFACE_DIR)UnityEngine.Random.Range(6, 9);
		} 
		else if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && IsFixedPos() == true )
		{
			// 정면상태로 고정
			if( (now != PigAnimation.eFACE_DIR.FRONT) && now != PigAnimation.eFACE_DIR.UP_L && (now != PigAnimation.eFACE_DIR.UP_R) )
			{
				// 돌깔기 이용이 종료되었을 경우
				if( _play_count > 1 ){
					_play_count = 1;
				}

				new_dir = PigAnimation.eFACE_DIR.FRONT;
			}
		} 
		else
		{
			new_dir = base.SetStayNextFaceDir(now);
		}
		
		return new_dir;
	}

	// 이벤트시 놀이 행위 종료조건에 이벤트 참조 추가
	protected override bool IsNeedStop()
	{
		// && binds tighter than ||, so this reads (STONE_CIRCLE and own sitting) or (LOOKIN and
		// own sleeping).
		if( _pm._event == PigManager.eEVENT.STONE_CIRCLE && _stay_state == eSTAY.SITTING ||
		    _pm._event == PigManager.eEVENT.LOOKIN && _sleep_state == eSLEEP.SLEEPING )
		{
			if( IsFixedPos() == true )
			{
				if( _play_count == 0 )
				{
					++_play_count;
				}

				if( _feelings._visible == false )
				{
					// Shows the silent feeling about 1 call in 10, and only while none is visible.
					if( UnityEngine.Random.Range(0,10) == 2 )
					{
						_feelings.FeelingsSilent(this._direction, 3, 1f);
					}
				}
				
				return false;
			}
		}
		
		return base.IsNeedStop();
	}

	public void Callover(UnityEngine.Vector2 pos, Utils.ePURPOSE purpose)
	{
	}

	public void Release()
	{
	}
}
