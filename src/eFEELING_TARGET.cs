/*
 * Declares a two-value enum; THE_PARENT comes first, so it is the default.
 */
using System.Collections;
using UnityEngine;

public enum eFEELING_TARGET
{
	THE_PARENT,
	THE_PARENT_EATING,
}
