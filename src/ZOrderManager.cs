/*
 * Computes a depth value for each tracked scene object from the parent pig's state and each
 * object's height and contacts. Start and SetOrderList gather the objects, and Update sorts them
 * by height every five frames and calls DecideZOrder every second frame. DecideZOrder puts each
 * running object into one of three buckets (fore, back, top) through the SetList routines. SetZPos
 * then turns bucket and rank into a value in _z_pos, indexed by the object's no. The buckets are
 * scratch state that SetZPos empties, and DecideZOrder only runs while they are empty.
 */
using UnityEngine;
using System.Collections;

public class ZOrderManager : Module
{
	/// <summary>
	/// Written only by SetZPos, so a slot for an object that was not placed this pass keeps its
	/// last value.
	/// </summary>
	public float[] _z_pos;
	ParentPig _parent_pig;

	int count;
	int sort_list_count;

	/// <summary>
	/// Tracked objects, in the order SetOrderList adds them until SortList reorders them by height.
	/// </summary>
	public ArrayList _exobj_list = new ArrayList();

	/// <summary>
	/// Per-pass buckets: the SetList routines fill them, and SetZPos sorts, reads and empties them.
	/// </summary>
	public ArrayList _fore_pig_list = new ArrayList();
	public ArrayList _back_pig_list = new ArrayList();
	public ArrayList _top_pig_list = new ArrayList();

	/// <summary>
	/// True for a little pig put in front because it touches a higher pig that touches the parent
	/// or is itself flagged, so the flag passes down a stack of pigs.
	/// </summary>
	bool[] _top_chain;

	void Start()
	{
		// 84 slots, while SetOrderList adds 79 objects.
		_z_pos = new float[84];

		GameObject obj = GameObject.Find( "Character/Camera/View/ParentPig" );
		if( obj != null ) {
			_parent_pig = obj.GetComponent<ParentPig>();
		}

		SetOrderList();
		// Indexed by no, as SetList sets and reads it (a little pig's index is its no).
		_top_chain = new bool[ _z_pos.Length ];
	}

	/// <summary>
	/// Adds the ExObject found at each fixed scene path: 66 numbered characters and flowers, then
	/// boxes, food, status, meal, collection and setting items.
	/// </summary>
	void SetOrderList()
	{
		GameObject obj;

		for( int i=0; i<10; ++i ) {
			obj = GameObject.Find( "Character/Camera/View/LittlePig_" + (i+1) );
			_exobj_list.Add( obj.GetComponent<ExObject>());
		}
		for( int i=0; i<30; ++i ) {
			obj = GameObject.Find( "Character/Camera/View/Flower_" + (i+1) );
			_exobj_list.Add( obj.GetComponent<ExObject>());
		}
		for( int i=0; i<6; ++i ) {
			obj = GameObject.Find( "Character/Camera/View/Chick_" + (i+1) );
			_exobj_list.Add( obj.GetComponent<ExObject>());
		}
		for( int i=0; i<6; ++i ) {
			obj = GameObject.Find( "Character/Camera/View/Duck_" + (i+1) );
			_exobj_list.Add( obj.GetComponent<ExObject>());
		}
		for( int i=0; i<7; ++i ) {
			obj = GameObject.Find( "Character/Camera/View/Penguin_" + (i+1) );
			_exobj_list.Add( obj.GetComponent<ExObject>());
		}
		for( int i=0; i<4; ++i ) {
			obj = GameObject.Find( "Character/Camera/View/Rabbit_" + (i+1) );
			_exobj_list.Add( obj.GetComponent<ExObject>());
		}
		for( int i=0; i<3; ++i ) {
			obj = GameObject.Find( "Character/Camera/View/Bambi_" + (i+1) );
			_exobj_list.Add( obj.GetComponent<ExObject>());
		}

		obj = GameObject.Find( "Character/Camera/View/PresentBox" );
		_exobj_list.Add( obj.GetComponent<ExObject>());
		obj = GameObject.Find( "Character/Camera/View/GiftBox" );
		_exobj_list.Add( obj.GetComponent<ExObject>());
		obj = GameObject.Find( "Character/Camera/View/Food" );
		_exobj_list.Add( obj.GetComponent<ExObject>());

		obj = GameObject.Find( "Status/CharacterArea/CharacterButton" );
		_exobj_list.Add( obj.GetComponent<ExObject>());
		obj = GameObject.Find( "Status/LevelArea/Level" );
		_exobj_list.Add( obj.GetComponent<ExObject>());
		obj = GameObject.Find( "Status/NodeArea/Node" );
		_exobj_list.Add( obj.GetComponent<ExObject>());

		obj = GameObject.Find( "Meal" );
		_exobj_list.Add( obj.GetComponent<ExObject>());

		obj = GameObject.Find( "Collection/Pedestal_1" );
		_exobj_list.Add( obj.GetComponent<ExObject>());
		obj = GameObject.Find( "Collection/Pedestal_6" );
		_exobj_list.Add( obj.GetComponent<ExObject>());

		obj = GameObject.Find( "Setting/Volume" );
		_exobj_list.Add( obj.GetComponent<ExObject>());
		obj = GameObject.Find( "Setting/Review" );
		_exobj_list.Add( obj.GetComponent<ExObject>());
		obj = GameObject.Find( "Setting/Recommend" );
		_exobj_list.Add( obj.GetComponent<ExObject>());
		obj = GameObject.Find( "Setting/LangEn" );
		_exobj_list.Add( obj.GetComponent<ExObject>());
	}

	void Update()
	{
		// Refills the list if it is empty when Update runs.
		if( _exobj_list.Count == 0 ) {
			SetOrderList();
		}

		// The counter first reaches 5 on the sixth frame. SortList resets it to 0 and the
		// increment makes it 1, so the next sort comes five frames later.
		if( sort_list_count == 5 ) {
			SortList();
		}
		++sort_list_count;

		// Runs on the third frame and then every second frame (2 → reset to 0 → 1 → 2). It is
		// skipped while the fore or back bucket still holds objects.
		if( count == 2 ) {
			if( _back_pig_list.Count == 0 && _fore_pig_list.Count == 0 ) {
				DecideZOrder();
			}
			count = 0;

		}
		++count;

	}

	/// <summary>
	/// Orders the list highest local y first (see yCompare) and restarts the five-frame counter, so
	/// an outside call also delays Update's next sort.
	/// </summary>
	public void SortList()
	{
		_exobj_list.Sort( new yCompare());
		sort_list_count = 0;
	}

	public void DecideZOrder()
	{
		for( int i=0; i<_exobj_list.Count; ++i ) {
			if( _exobj_list[i] == null ) {
				continue;
			}

			ExObject obj = ( ExObject )_exobj_list[i];
			// Cleared just before the object is placed, so a pig later in the list still shows its
			// flag from the last pass to pigs placed before it in SetList.
			_top_chain[ obj.no ] = false;
			if( obj.running && _parent_pig != null ) {
				// Asleep or falling asleep, or feeding in trouble, feeding or finishing, selects
				// SetListSleep. Sitting selects SetListSitting, and any other state selects
				// SetList.
				if(
					( _parent_pig._state == ExObject.eSTATE.SLEEP 
						&& ( _parent_pig._sleep_state == Pig.eSLEEP.SLEEPING 
								|| _parent_pig._sleep_state == Pig.eSLEEP.SLEEP_TO ))
					|| ( _parent_pig._state == ExObject.eSTATE.FEED 
							&& ( ParentPig.Tag( ParentPig.eFEED.TAG_TROUBLE, _parent_pig._feed_state )
								|| _parent_pig._feed_state == ParentPig.eFEED.FEEDING
								|| _parent_pig._feed_state == ParentPig.eFEED.PRE_FINISH )))
				{
					SetListSleep( obj );
				}
				else if( _parent_pig._state == ExObject.eSTATE.STAY 
						&& _parent_pig._stay_state == ExObject.eSTAY.SITTING )
				{
					SetListSitting( obj );
				}
				else {
					SetList( obj );
				}
			}
		}

		if( _parent_pig != null ) {
			SetZPos();
		}
	}

	/// <summary>
	/// Nothing goes behind while the parent sits. Buttons and flowers touching it go in front, and
	/// a pig looking in, grabbing or climbing goes on top. Anything else goes on top only if
	/// Utils.ChkParentSittingEnableSide accepts its local position. lp is null for non-pigs but is
	/// read only after IsLittlePig passes.
	/// </summary>
	void SetListSitting( ExObject obj )
	{
		LittlePig lp = obj.GetComponent<LittlePig>();

		if( obj.IsButton()) {
			_fore_pig_list.Add( obj );
		}
		else if( obj.IsLittlePig() && lp._stay_state == ExObject.eSTAY.LOOKIN ) {
			_top_pig_list.Add( obj );
		}
		else if( obj.IsLittlePig() && Pig.Tag( ExObject.eSTAY.TAG_GRAB, lp._stay_state )) {
			_top_pig_list.Add( obj );
		}
		else if( obj.IsLittlePig() && lp._climb ) {
			_top_pig_list.Add( obj );
		}
		else if( obj.IsFlower() && ( obj._parent_collision || obj._core_collision )) {
			_fore_pig_list.Add( obj );
		}
		else {
			if( Utils.ChkParentSittingEnableSide( _parent_pig, obj.transform.localPosition )) {
				_top_pig_list.Add( obj );
			}
			else {
				_fore_pig_list.Add( obj );
			}
		}
	}

	/// <summary>
	/// Buttons and flowers touching the parent go behind, a climbing pig goes on top and a
	/// looking-in pig goes in front. The rest depend on direction, on the _from_back and
	/// _from_front flags, and for pigs with both flags, on which side of the parent they are.
	/// </summary>
	void SetListSleep( ExObject obj )
	{
		LittlePig lp = obj.GetComponent<LittlePig>();

		if( obj.IsButton()) {
			_back_pig_list.Add( obj );
		}
		else if( obj.IsFlower() && ( obj._parent_collision || obj._core_collision )) {
			_back_pig_list.Add( obj );
		}
		else if( obj.IsLittlePig() && lp._climb ) {
			_top_pig_list.Add( obj );
		}
		else if( obj.IsLittlePig() && lp._stay_state == ExObject.eSTAY.LOOKIN ) {
			_fore_pig_list.Add( obj );
		}
		else if( _parent_pig._direction == ExObject.eDIR.DIAGONAL_DOWNWARD
			|| _parent_pig._direction == ExObject.eDIR.DOWNWARD_SIDE ) {
			// Feeding pigs go behind, and so do back-only objects when the pose is NORMAL_1.
			if( (obj.IsLittlePig() && lp._state == ExObject.eSTATE.FEED )
				|| ( obj._from_back && !obj._from_front 
					&& _parent_pig._sleep_pose == PigAnimation.eSLEEP_POSE.NORMAL_1)) {
				_back_pig_list.Add( obj );
			}
			else if( obj.IsLittlePig() && obj._from_back && obj._from_front ) {
				ExObject.eSIDE sd = ExObject.eSIDE.LEFT;

				// GetParentSide is used when the parent feeds or lies in NORMAL_2, and
				// GetParentSide2 otherwise.
				if( _parent_pig._state == ExObject.eSTATE.FEED
						|| _parent_pig._sleep_pose == PigAnimation.eSLEEP_POSE.NORMAL_2 ) {
					sd = Utils.GetParentSide( _parent_pig, obj.transform.position );
				}
				else {
					sd = Utils.GetParentSide2( _parent_pig, obj.transform.position );
				}
				if( sd == _parent_pig._side ) {
					_top_pig_list.Add( obj );
				}
				else {
					_fore_pig_list.Add( obj );
				}
			}
			else if( obj._from_back ) {
				_fore_pig_list.Add( obj );
			}
			else if( obj._from_front ) {
				_top_pig_list.Add( obj );
			}
			else if( !obj.IsLittlePig()) {
				_back_pig_list.Add( obj );
			}
			else if( !obj._parent_collision ) {
				_top_pig_list.Add( obj );
			}
			else {
				_top_pig_list.Add( obj );
			}
		}
		else if( obj.IsLittlePig() && obj._from_back && obj._from_front ) {
			ExObject.eSIDE sd = ExObject.eSIDE.LEFT;

			if( _parent_pig._state == ExObject.eSTATE.FEED
					|| _parent_pig._sleep_pose == PigAnimation.eSLEEP_POSE.NORMAL_2 ) {
				sd = Utils.GetParentSide( _parent_pig, obj.transform.position );
			}
			else {
				sd = Utils.GetParentSide2( _parent_pig, obj.transform.position );
			}
			if( sd == _parent_pig._side ) {
				_fore_pig_list.Add( obj );
			}
			else {
				_back_pig_list.Add( obj );
			}
		}
		else if( obj._from_front ) {
			_fore_pig_list.Add( obj );
		}
		else if( obj._from_back ) {
			_back_pig_list.Add( obj );
		}
		else {
			// With no contact flags, only buttons and flowers can go forward, and little pigs that
			// reach this branch go behind. An object goes forward when its world y is below a
			// reference y: the left collider for horizontal directions, otherwise a body part
			// chosen by direction, such as TAIL for UPWARD or NOSE_TOP for DOWNWARD.
			bool forward = false;

			if( obj.IsButton() || obj.IsFlower()) {
				if( _parent_pig._direction == ExObject.eDIR.HORIZONTAL 
					|| _parent_pig._direction == ExObject.eDIR.HORIZONTAL_UPWARD 
					|| _parent_pig._direction == ExObject.eDIR.DIAGONAL_DOWNWARD) {
					if( obj.transform.position.y < _parent_pig._L_collider.transform.position.y ) {
						forward = true;
					}
				}
				else if( _parent_pig._state == ExObject.eSTATE.FEED 
						|| _parent_pig._sleep_pose == PigAnimation.eSLEEP_POSE.NORMAL_2 ) {
					if( _parent_pig._direction == ExObject.eDIR.UPWARD ) {
						if( obj.transform.position.y < _parent_pig.PartsPos( Pig.ePARTS.TAIL ).y ) {
							forward = true;
						}
					}
					else if( _parent_pig._direction == default( ExObject.eDIR )) {
						if( obj.transform.position.y < _parent_pig.PartsPos( Pig.ePARTS.BACKFOOT_R_TOP ).y ) {
							forward = true;
						}
					}
					else if( _parent_pig._direction == ExObject.eDIR.DOWNWARD ) {
						if( obj.transform.position.y < _parent_pig.PartsPos( Pig.ePARTS.NOSE_TOP ).y ) {
							forward = true;
						}
					}
					else if( _parent_pig._direction == ExObject.eDIR.DOWNWARD_SIDE ) {
						if( obj.transform.position.y < _parent_pig.PartsPos( Pig.ePARTS.NOSE ).y ) {
							forward = true;
						}
					}
				}
				else if( _parent_pig._direction == ExObject.eDIR.UPWARD 
					|| _parent_pig._direction == default( ExObject.eDIR )) {
					if( obj.transform.position.y < _parent_pig.PartsPos( Pig.ePARTS.TAIL ).y ) {
						forward = true;
					}
				}
				else if( _parent_pig._direction == ExObject.eDIR.DOWNWARD 
					|| _parent_pig._direction == ExObject.eDIR.DOWNWARD_SIDE ) {
					if( obj.transform.position.y < _parent_pig.PartsPos( Pig.ePARTS.NOSE_TOP ).y ) {
						forward = true;
					}
				}
			}

			if( forward ) {
				_fore_pig_list.Add( obj );
			}
			else {
				_back_pig_list.Add( obj );
			}
		}
	}

	/// <summary>
	/// Buttons go behind. Other objects go in front only while touching the parent (_collision_pos
	/// not NULL).
	/// </summary>
	void SetList( ExObject obj )
	{
		if( obj.IsButton())
		{
			_back_pig_list.Add( obj );
		}
		else if( obj.IsLittlePig()) {
			LittlePig lp = obj.GetComponent<LittlePig>();

			if( lp._collision_pos == LittlePig.eCOLLISION.NULL ) {
				// A pig that does not touch the parent still goes in front when it touches a
				// higher pig that touches the parent or is chain-flagged, and it is then flagged
				// itself. Because the list is sorted highest first, a stack passes the flag down
				// within one pass. The loop reads one _collider_list entry per pig in
				// _parent_pig._little_pig.
				if( lp._collider_count > 0 ) {
					for( int j=0; j<_parent_pig._little_pig.Count; ++j ) {
						if( lp._collider_list[ j ] ) {
							LittlePig lp2 = ( LittlePig )_parent_pig._little_pig[ j ];
							if( lp2._collision_pos != LittlePig.eCOLLISION.NULL 
								|| _top_chain[ j ] ) {
								if( lp2.transform.localPosition.y > lp.transform.localPosition.y ) {
									_fore_pig_list.Add( obj );
									_top_chain[ obj.no ] = true;
									// Returns so the pig is not also added behind.
									return;
								}
							}
						}
					}
				}
				if( obj.IsLittlePig() && obj._stay_state == ExObject.eSTAY.LOOKIN ) {
					_fore_pig_list.Add( obj );
				}
				else {
					_back_pig_list.Add( obj );
				}
			}
			else {
				_fore_pig_list.Add( obj );
			}
		}
		else {
			if( obj._collision_pos != ExObject.eCOLLISION.NULL ) {
				_fore_pig_list.Add( obj );
			}
			else {
				_back_pig_list.Add( obj );
			}
		}
	}

	/// <summary>
	/// Each bucket is sorted highest first, so lower objects get smaller values. Fore gets -10, -20
	/// and so on, and back with 3 items gets 1030, 1020, 1010, always above 1000. Top counts down
	/// by 10 per rank from the z of the parent's "upper" child, converted by
	/// Utils.InverseToLocalPosition.
	/// </summary>
	void SetZPos()
	{
		_fore_pig_list.Sort( new yCompare());

		for( int i=0; i<_fore_pig_list.Count; ++i ) {
			ExObject obj = ( ExObject )_fore_pig_list[i];
			_z_pos[ obj.no ] = -( i + 1 ) * 10.0f;
		}

		_back_pig_list.Sort( new yCompare());

		for( int i=0; i<_back_pig_list.Count; ++i ) {
			ExObject obj = ( ExObject )_back_pig_list[i];
			_z_pos[ obj.no ] = 1000.0f + ( _back_pig_list.Count - i ) * 10.0f;
		}

		_top_pig_list.Sort( new yCompare());
		Transform trans = _parent_pig.transform.Find( "upper" );
		Vector3 top_pos = Utils.InverseToLocalPosition( trans.position );

		for( int i=0; i<_top_pig_list.Count; ++i ) {
			ExObject obj = ( ExObject )_top_pig_list[i];
			_z_pos[ obj.no ] = top_pos.z - ( i + 1 ) * 10;
		}

		// Emptying the buckets reopens Update's gate for the next DecideZOrder.
		_fore_pig_list.Clear();
		_back_pig_list.Clear();
		_top_pig_list.Clear();
	}

	/// <summary>
	/// Returns (b.y − a.y) × 100 truncated to int, using local y from Utils.InverseToLocalPosition,
	/// so higher objects sort first. For example, a.y=2.0 and b.y=1.5 give −50, so a comes before
	/// b. Gaps under 0.01 truncate to 0 and count as equal.
	/// </summary>
	public class yCompare : IComparer
	{
		int IComparer.Compare( object x, object y )
		{
			ExObject a = ( ExObject )x;
			ExObject b = ( ExObject )y;

			float ly = Utils.InverseToLocalPosition( b.transform.position ).y;
			float lx = Utils.InverseToLocalPosition( a.transform.position ).y;

			int ret = ( int )(( ly - lx ) * 100 );
			return( ret );
		}
	}
}
