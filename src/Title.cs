/*
 * Holds a flag that StartEnergySounds sets; nothing here clears it.
 */
using System.Collections;
using UnityEngine;

public class Title
{
	public bool _energy_sounds;

	public void StartEnergySounds()
	{
		_energy_sounds = true;
	}
}
