using UnityEngine;

/// <summary>
/// On collider_L / collider_R: tells the mother which piglets touch that side (IsPossibleToTurn).
/// </summary>
public class PigSideCollider : MonoBehaviour
{
	public ExObject.eSIDE _side;
	ParentPig _pig;

	void Start()
	{
		_pig = transform.parent.GetComponent<ParentPig>();
	}

	LittlePig Piglet(Collider2D other)
	{
		Rigidbody2D rb = other.attachedRigidbody;
		return (rb != null) ? rb.GetComponent<LittlePig>() : null;
	}

	// A piglet touches with several colliders, so Stay adds it back if one of them left.
	void OnTriggerStay2D(Collider2D other)
	{
		LittlePig pig = Piglet(other);
		if (pig != null) {
			_pig.AddColliderList(_side, pig);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		OnTriggerStay2D(other);
	}

	void OnTriggerExit2D(Collider2D other)
	{
		LittlePig pig = Piglet(other);
		if (pig != null) {
			_pig.RemoveColliderList(_side, pig);
		}
	}
}
