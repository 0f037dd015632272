/*
 * A StateObject holding its shape state (convex, sunken or concave), which of six buttons it is,
 * and a second collider.
 */
using System.Collections;
using UnityEngine;

public class Table : StateObject
{
	public enum eTABLE_STATE
	{
		CONVEX,
		SUNKEN,
		CONCAVE,
	}

	public enum eBUTTON
	{
		CHARACTER,
		LEVEL,
		NODE,
		MEAL,
		COLLECTION,
		SETTING,
	}

	public Table.eTABLE_STATE _table_state;
	public Table.eBUTTON _type;
	public Collider2D _box_collider;
}
