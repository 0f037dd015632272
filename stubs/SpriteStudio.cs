// Stand-in for the SpriteStudio sprite player, written for this project so the game's scripts build and run
// without it. It is not the real SpriteStudio library: there is no art, only animation timing and part state.
using System.Collections.Generic;
using UnityEngine;

namespace Library_SpriteStudio
{
	public enum KindColorOperation { NON, MIX, ADD, SUB, MUL }

	public static class Control
	{
		public class ColorBlendOverwrite
		{
			public KindColorOperation Operation;
			public Color Color;

			public void SetOverall(KindColorOperation operation, ref Color color)
			{
				Operation = operation;
				Color = color;
			}
		}
	}
}

public class Script_SpriteStudio_Root : MonoBehaviour
{
	public enum PlayStyle { NORMAL, PINGPONG }

	// Every animation is a placeholder of this many frames.
	public const int FRAME_COUNT = 30;
	public const float FPS = 60f;

	public string AnimationName { get; private set; }
	public int LoopCount { get; private set; }
	public float RateSpeed = 1f;
	public int FrameNow => (int)frame;

	float frame;
	int times, frameLast;
	bool playing;
	readonly Dictionary<string, int> partIds = new Dictionary<string, int>();
	readonly HashSet<int> hidden = new HashSet<int>();
	Library_SpriteStudio.Control.ColorBlendOverwrite blend;

	public bool AnimationPlay(string name, int times, float speed, int frame_initial = 0, int frame_end_minus = 0, PlayStyle style = PlayStyle.NORMAL)
	{
		AnimationName = name;
		this.times = times;
		RateSpeed = speed;
		frameLast = Mathf.Max(0, FRAME_COUNT - 1 - frame_end_minus);
		frame = Mathf.Clamp(frame_initial, 0, frameLast);
		LoopCount = 0;
		playing = true;
		return true;
	}

	public bool AnimationCheckPlay() => playing;

	public void AnimationStop() { playing = false; }

	// A loop ends once the last frame has had its full time; PINGPONG plays like NORMAL.
	void Update()
	{
		if (!playing)
			return;
		frame += RateSpeed * FPS * Time.deltaTime;
		int length = frameLast + 1;
		while (playing && (frame >= length || frame < 0)) {
			LoopCount++;
			if (times > 0 && LoopCount >= times) {
				playing = false;
				frame = RateSpeed < 0 ? 0 : frameLast;
			}
			else
				frame += frame < 0 ? length : -length;
		}
	}

	public int IDGetParts(string name)
	{
		if (!partIds.TryGetValue(name, out int id))
			partIds[name] = id = partIds.Count + 1;
		return id;
	}

	public bool HideSetForce(int IDParts, bool FlagSwitch, bool FlagSetChildren = false)
	{
		if (FlagSwitch)
			hidden.Add(IDParts);
		else
			hidden.Remove(IDParts);
		return true;
	}

	public bool IsHidden(int IDParts) => hidden.Contains(IDParts);

	public Library_SpriteStudio.Control.ColorBlendOverwrite DataGetColorBlendOverwrite()
	{
		if (blend == null)
			blend = new Library_SpriteStudio.Control.ColorBlendOverwrite();
		return blend;
	}
}
