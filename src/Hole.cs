using System.Collections;
using UnityEngine;

/// <summary>
/// A hole in the ground. A piglet whose colliders touch one of its colliders keeps it in
/// _collision_hole_list and is pushed away from its position (LittlePig.AvoidHole).
/// </summary>
public class Hole : MonoBehaviour
{
}
