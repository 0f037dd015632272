/*
 * Adds nothing to ExObject; Scene.Build places five along the top edge.
 */
using System.Collections;
using UnityEngine;

public class Butterfly : ExObject
{
}
