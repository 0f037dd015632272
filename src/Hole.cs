using System.Collections;
using UnityEngine;

public class Hole : MonoBehaviour
{
}
