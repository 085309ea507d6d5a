// Stand-in for AdColony's Unity plug-in: no ad network runs here. The host marks a zone's video
// as downloaded, with the reward that a full view earns; showing it plays it once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public static event Action<bool, string, int> OnV4VCResult;

	internal static void V4VCResult(bool success, string name, int amount)
	{
		if (OnV4VCResult != null)
			OnV4VCResult(success, name, amount);
	}
}

public static class ADCAdManager
{
	public static Dictionary<string, Tuple<string, int>> Downloaded = new Dictionary<string, Tuple<string, int>>();
	public static int VideosShown;

	public static bool IsVideoAvailableByZoneKey(string zoneKey) { return Downloaded.ContainsKey(zoneKey); }

	public static void ShowVideoAdByZoneKey(string zoneKey, bool showPrePopup, bool showPostPopup)
	{
		Tuple<string, int> reward;
		if (!Downloaded.TryGetValue(zoneKey, out reward))
			return;
		Downloaded.Remove(zoneKey);
		VideosShown++;
		Debug.Log("AdColony video played in " + zoneKey);
		AdColony.V4VCResult(true, reward.Item1, reward.Item2);
	}
}
