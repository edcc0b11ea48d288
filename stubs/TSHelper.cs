// Stand-in for the TSHelper haptics SDK, which cannot be had here. Written from the game's calls.
// There is no vibration motor: the effect is logged and remembered.
using UnityEngine;

public static class TSHelper
{
	// The last effect played; null until Play is called.
	public static int? LastEffect;

	public static void Play(int effect)
	{
		LastEffect = effect;
		Debug.Log("TSHelper: haptic effect " + effect);
	}
}
