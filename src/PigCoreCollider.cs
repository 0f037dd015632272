/*
 * Forwards each trigger-stay contact to the ParentPig on the grandparent object.
 */
using UnityEngine;

public class PigCoreCollider : MonoBehaviour
{
	private ParentPig _pig;

	void Start()
	{
		// Requires a grandparent transform carrying ParentPig.
		_pig = transform.parent.parent.GetComponent<ParentPig>();
	}

	void OnTriggerStay2D(Collider2D other)
	{
		_pig.OnPigCoreTriggerStay2D(other);
	}
}
