/*
 * Keeps a single persistent ad controller that other components reach through the static Instance.
 * Start opens a RevMob session and shows an AdMob banner. On an immediate request, RunInter counts
 * calls in PlayerPrefs: past the video threshold it plays an AdColony zone video when one is
 * available, and past the fullscreen threshold it starts iRunInterNow, which tries an AdMob
 * interstitial and falls back to RevMob. A delayed request restarts iRunInter, which polls until
 * an interstitial shows and then pauses. The static interCalled flag blocks new immediate
 * interstitials while one is showing or cooling down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class XPBannerAds : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first Awake and used by other components, such as the test buttons, to reach
    /// this controller.
    /// </summary>
    public static XPBannerAds Instance;

    public string admobAndroidIdBanner = string.Empty;
    public string admobAndroidIdInter = string.Empty;

    public string admobIOSIdBanner = string.Empty;
    public string admobIOSIdInter = string.Empty;

    public string revmobIOS = String.Empty;
    public string revmobAndroid = String.Empty;

    static string _revmobIOS;
    static string _revmobAndroid;

    static readonly Dictionary<string, string> appIds = new Dictionary<string, string>
    {
        { "Android", "REVMOB_ANDROID_APP_ID" },
        { "IOS", "REVMOB_IOS_APP_ID" }
    };

    private string zoneIdKey = "Ad Zone #1.";

    public int numberOfTimesBeforeFullScreen = 3;
    public int numberOfTimesBeforeVideo = 3;

    RevMob revmob;

    static bool admobReceived = false;
    /// <summary>
    /// These flags are static, so every instance shares them and they survive scene loads for the
    /// whole app run.
    /// </summary>
    static bool admobCalled = false;
    static bool iadCalled = false;
    static bool interCalled = false;

    void Awake()
    {
        _revmobIOS = revmobIOS;
        _revmobAndroid = revmobAndroid;

        // The first instance becomes Instance and is kept across scene loads, and a later one is
        // destroyed; the static RevMob ids above come from whichever instance woke last.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
	void Start () {
        revmob = RevMob.Start(appIds);
        
	    // A time scale of 1 means game time runs at real-time speed.
	    Time.timeScale = 1;

        AdmobShowBannerAd(true);
    }

    public void AdmobShowBannerAd(bool show)
    {
        // The banner is created only on the first call per app run, as a smart banner at top
        // center; later calls only toggle its visibility.
        if (!admobCalled)
        {
            AdMobAndroid.createBanner(admobAndroidIdBanner, AdMobAndroidAd.smart_banner, AdMobAdPlacement.top_center);
            admobCalled = true;
        }
        if (show)
        {
            // hideBanner takes a hide flag, so showing passes false.
            AdMobAndroid.hideBanner(false);
        }
        else
        {
            AdMobAndroid.hideBanner(true);
        }
    }
    public void RunInter(bool playNow)
    {
        if (playNow)
        {
            // GetInt returns 0 for a key never saved, so both counters start at zero on a fresh
            // install.
            int numOfTimesCalled = PlayerPrefs.GetInt("NumOfTimesVideoCalled");
            KGFDebug.LogDebug("CHECKING Fullscreen video - Times before diplay " + numberOfTimesBeforeVideo + " : current num " + numOfTimesCalled);
            print("CHECKING Fullscreen video - Times before diplay " + numberOfTimesBeforeVideo + " : current num " + numOfTimesCalled);
            // With numberOfTimesBeforeVideo 3, the first three calls raise the count from 0 to 3
            // without playing a video. The fourth call tries the video and resets the count only
            // if one played. If no video is available, the count stays at 3 and control falls
            // through to the interstitial check.
            if (numOfTimesCalled >= numberOfTimesBeforeVideo)
            {
                if (ADCAdManager.IsVideoAvailableByZoneKey(zoneIdKey))
                {
                    KGFDebug.LogDebug("Playing Video");
                    ADCAdManager.ShowVideoAdByZoneKey(zoneIdKey, true, true);
                    ResetNumberOfTimesOpenedVideo();
                    return;
                }
            }
            else
            {
                Debug.Log("Not reached number of times to play vid or vid not availble... trying revmob");
                numOfTimesCalled = numOfTimesCalled + 1;
                PlayerPrefs.SetInt("NumOfTimesVideoCalled", numOfTimesCalled);
            }

            // While an interstitial is showing or cooling down, immediate requests are dropped and
            // the fullscreen counter is left unchanged.
            if (!interCalled)
            {
                int numOfTimesFullscreenCalled = PlayerPrefs.GetInt("NumOfTimesFullscreenCalled");
                
                Debug.Log("CHECKING Fullscreen - Times before diplay " + numberOfTimesBeforeFullScreen + " : current num " + numOfTimesFullscreenCalled);
                // Same scheme as the video count: with the default 3, the first three calls that
                // reach here only increment and return, and the next one starts iRunInterNow.
                if (numOfTimesFullscreenCalled < numberOfTimesBeforeFullScreen)
                {
                    Debug.Log("Not reached number of times to play fullscreen... exiting");
                    numOfTimesFullscreenCalled = numOfTimesFullscreenCalled + 1;
                    PlayerPrefs.SetInt("NumOfTimesFullscreenCalled", numOfTimesFullscreenCalled);
                    return;
                }
                StartCoroutine("iRunInterNow");
            }
       }
        else
        {
            // Stopping by name first leaves a single polling loop running, because
            // StopCoroutine(string) stops coroutines that were started with the same string.
            StopCoroutine("iRunInter");
            StartCoroutine("iRunInter");
        }
    }

    /// <summary>
    /// Waits two seconds, then logs whether AdBinding reports an interstitial as loaded.
    /// </summary>
    IEnumerator CheckIADandAdmob()
    {
        yield return new WaitForSeconds(2);
        Debug.Log("Has iAds been Found First run = " + AdBinding.isInterstitalLoaded());

    }

    /// <summary>
    /// Loops forever, requesting an interstitial and checking readiness once a second. After one
    /// displays, it keeps interCalled set for 600 seconds before clearing it and polling again.
    /// </summary>
    IEnumerator iRunInter()
    {
        while (true)
        {
            Debug.Log("trying inter");
            AdMobAndroid.requestInterstital(admobAndroidIdInter);
            if (AdMobAndroid.isInterstitalReady())
            {
                interCalled = true;
                AdMobAndroid.displayInterstital();
                yield return new WaitForSeconds(600);
                interCalled = false;
            }
            else
            {
                yield return new WaitForSeconds(1);
            }
        }
    }

    /// <summary>
    /// Makes a single attempt: wait, request, wait, then show the AdMob interstitial if it is ready
    /// and hold interCalled for 30 seconds. Otherwise it waits two seconds and shows a RevMob
    /// fullscreen instead.
    /// </summary>
    IEnumerator iRunInterNow()
    {
        Debug.Log("trying inter now");
        yield return new WaitForSeconds(1);
        AdMobAndroid.requestInterstital(admobAndroidIdInter); 
        yield return new WaitForSeconds(1);
            
            if (AdMobAndroid.isInterstitalReady())
            {
                AdMobAndroid.displayInterstital();
                 Debug.Log("found inter");
                interCalled = true;
                ResetNumberOfTimesOpenedFullScreen();
                yield return new WaitForSeconds(30);
                interCalled = false;
            }
            else
            {
                Debug.Log("No admobInter Calling revmob instead");
                yield return new WaitForSeconds(2);
                ShowFullScreenRevMob();
            }
        
        
    }
    
    /// <summary>
    /// When the RevMob session is null nothing is shown and the fullscreen counter is not reset.
    /// </summary>
    void ShowFullScreenRevMob()
    {
        if (revmob != null)
        {
            interCalled = false;
            revmob.ShowFullscreen();
            ResetNumberOfTimesOpenedFullScreen();
            Debug.Log("calling full screen");

        }
    }

    /// <summary>
    /// Zeroing a count restarts its threshold cycle in RunInter.
    /// </summary>
    private void ResetNumberOfTimesOpenedFullScreen()
    {
        PlayerPrefs.SetInt("NumOfTimesFullscreenCalled", 0);

    }

    private void ResetNumberOfTimesOpenedVideo()
    {
        PlayerPrefs.SetInt("NumOfTimesVideoCalled", 0);

    }
}
