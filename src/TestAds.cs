/*
 * Draws an on-screen test column of buttons that drive the shared XPBannerAds instance. The
 * buttons show or hide the AdMob banner, or request an interstitial either at once or through the
 * repeating delayed loop.
 */
using UnityEngine;
using Prime31;

public class TestAds : MonoBehaviourGUI
{
    void OnGUI()
    {
        beginColumn();

        if (GUILayout.Button("ShowBanner"))
        {
            XPBannerAds.Instance.AdmobShowBannerAd(true);
        }

        if (GUILayout.Button("ShowBanner"))
        {
            XPBannerAds.Instance.AdmobShowBannerAd(true);
        }

        if (GUILayout.Button("ShowBanner"))
        {
            XPBannerAds.Instance.AdmobShowBannerAd(true);
        }

        if (GUILayout.Button("HideBanner"))
        {
            XPBannerAds.Instance.AdmobShowBannerAd(false);
        }

        // RunInter(true) goes through the play-count thresholds, while false restarts the polling
        // coroutine.
        if (GUILayout.Button("Call inter now"))
        {
            XPBannerAds.Instance.RunInter(true);
        }

        if (GUILayout.Button("Call inter with delay"))
        {
            XPBannerAds.Instance.RunInter(false);
        }
        endColumn();
    }
}
