/*
 * Main checks the arguments and hands off to Run. Run sets Data._save_path before Scene.Build, so
 * the game loads the chosen file. It then steps the engine and logs a pig only when its Describe
 * text differs from the last one it logged for that pig.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs the engine's frame loop and prints each change of a pig's state.
/// Usage: Example SAVE_FILE [STEPS]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1) {
			Console.Error.WriteLine("usage: Example SAVE_FILE [STEPS]");
			return 2;
		}
		// STEPS defaults to 3000, and int.Parse throws if it is not a number.
		int steps = args.Length > 1 ? int.Parse(args[1]) : 3000;
		Run(args[0], steps, Console.Out);
		return 0;
	}

	public static void Run(string save_file, int steps, System.IO.TextWriter output)
	{
		Data._save_path = save_file;
		Scene.Build();
		var last = new Dictionary<Pig, string>();
		for (int step = 0; step < steps; step++) {
			Engine.Step();
			foreach (var pig in Scene.View.transform.GetComponentsInChildren<Pig>()) {
				string line = Describe(pig);
				// A pig seen for the first time has no entry yet, so every pig is printed once on
				// the first step.
				if (!last.TryGetValue(pig, out var prev) || prev != line) {
					last[pig] = line;
					Vector2 p = pig.transform.localPosition;
					output.WriteLine("{0,5} {1,-12} {2} ({3:0.0}, {4:0.0})", step, pig.name, line, p.x, p.y);
				}
			}
		}
	}

	static string Describe(Pig pig)
	{
		string sub = pig._stay_state.ToString();
		if (pig._state == ExObject.eSTATE.FEED) {
			sub = pig is ParentPig pp ? pp._feed_state.ToString() : ((LittlePig)pig)._feed_state.ToString();
		} else if (pig._state == ExObject.eSTATE.SLEEP) {
			sub = pig._sleep_state.ToString();
		}
		return pig._state + " " + sub;
	}
}
