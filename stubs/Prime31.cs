// Stand-in for Prime31's AdMob plug-in for Android, its iAd plug-in and its MonoBehaviourGUI.
// No ad network runs here: what would show is logged and counted for the host.
using UnityEngine;

public enum AdMobAndroidAd { smart_banner }

public enum AdMobAdPlacement { top_center }

public static class AdMobAndroid
{
	public static int BannersCreated, InterstitialsShown;
	public static bool BannerHidden, InterstitialLoaded;

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		BannersCreated++;
		Debug.Log("AdMob banner created: " + type + " at " + placement);
	}

	public static void hideBanner(bool shouldHide)
	{
		BannerHidden = shouldHide;
		Debug.Log("AdMob banner " + (shouldHide ? "hidden" : "shown"));
	}

	// Only a real ad unit id loads an interstitial.
	public static void requestInterstital(string adUnitId) { InterstitialLoaded |= !string.IsNullOrEmpty(adUnitId); }

	public static bool isInterstitalReady() { return InterstitialLoaded; }

	public static void displayInterstital()
	{
		if (!InterstitialLoaded)
			return;
		InterstitialLoaded = false;
		InterstitialsShown++;
		Debug.Log("AdMob interstitial shown");
	}
}

// iAd is iOS-only, so nothing loads on this Android build.
public static class AdBinding
{
	public static bool isInterstitalLoaded() { return false; }
}

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
		protected void beginColumn() { }

		protected void endColumn() { }
	}
}
