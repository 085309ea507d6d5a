// Stand-ins for the store assets that the scripts call: KGFDebug's logger, ClockStone's
// AudioController (no sound here: it keeps the ids it played) and the shooter kit's MSPFps,
// whose pause button sets MSPControl.PauseStatus (the host sets it here).
using System.Collections.Generic;
using UnityEngine;

public static class KGFDebug
{
	public static void LogDebug(string message) { Debug.Log(message); }
}

public static class AudioController
{
	public static List<string> Played = new List<string>();

	public static void Play(string audioID, float volume, float delay, float startTime) { Played.Add(audioID); }
}

public class MSPFps : MonoBehaviour
{
	public MSPControl MSPControl = new MSPControl();
}

public class MSPControl
{
	public bool PauseStatus;
}
