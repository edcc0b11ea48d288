/*
 * Static recording helper whose methods have empty bodies; IsSupported returns false, and
 * HasRecording returns a flag that nothing here sets, so it stays false.
 */
using UnityEngine;
public class EveryplayHelper
{
	private static bool wasPaused;
	private static bool hasRecording;
	public static void Initialize()
	{
	}
	public static void StartRecording()
	{
	}
	public static void StopRecording()
	{
	}
	public static void ResumeRecording()
	{
	}
	public static void PauseRecording()
	{
	}
	public static void ShareRecording()
	{
	}
	public static bool IsSupported()
	{
		return false;
	}
	public static void ShowHud()
	{
	}
	public static bool HasRecording()
	{
		return EveryplayHelper.hasRecording;
	}
}
