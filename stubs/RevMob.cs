// Stand-in for RevMob's Unity SDK: no ad network runs here; a fullscreen ad is logged and counted.
using System.Collections.Generic;
using UnityEngine;

public class RevMob
{
	public static int Sessions, Fullscreens;

	// A session opens only with an app id for this platform, Android.
	public static RevMob Start(Dictionary<string, string> appIds)
	{
		if (!appIds.ContainsKey("Android"))
			return null;
		Sessions++;
		return new RevMob();
	}

	public void ShowFullscreen()
	{
		Fullscreens++;
		Debug.Log("RevMob fullscreen ad shown");
	}
}
