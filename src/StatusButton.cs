/*
 * A Table that adds no members of its own.
 */
using System.Collections;
using UnityEngine;

public class StatusButton : Table
{
}
