/*
 * An empty behaviour that Scene.Build adds to the BGM object.
 */
using System.Collections;
using UnityEngine;

public class Bgm : MonoBehaviour
{
}
