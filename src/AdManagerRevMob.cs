/*
 * Starts a RevMob session when the component starts and, on roughly one start in four, shows a
 * RevMob fullscreen ad. Disabling or destroying the component drops its session reference.
 */
using System.Collections.Generic;
using UnityEngine;


public class AdManagerRevMob : MonoBehaviour
{
    private bool IadDidShow;
    private bool HasStartedRevMob = false;
    private bool AlwaysShowRevMob = false;
    

    public bool bannerOnBottom = true;
    public bool IsDebug;
    public bool ShowRevMobBanner;
    public bool IsAndroid;
    
    RevMob revmob;
        
    /// <summary>
    /// Platform-name to app-id table passed unchanged to RevMob.Start.
    /// </summary>
    static readonly Dictionary<string, string> appIds = new Dictionary<string, string>
    {
        { "Android", "REVMOB_ANDROID_APP_ID" },
        { "IOS", "REVMOB_IOS_APP_ID" }
    };

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        print("rev was destroyed");
        if (revmob != null)
        {
            print("rev was destroyed");
            revmob = null;
        }
    }

    void OnDisable()
    {
        // Start runs only once per component, so after the reference is cleared here a re-enabled
        // object keeps a null session and shows no more fullscreen ads.
        print("rev was removed");
        if (revmob != null)
        {
            print("rev was removed");
            revmob = null;
        }
    }

    void Start()
    {
        revmob = RevMob.Start(appIds);
       
        // The integer Random.Range excludes its upper bound, so randomNum is 0 to 3, and only 0
        // shows the ad unless AlwaysShowRevMob is set.
        int randomNum = Random.Range(0, 4);
        if (randomNum == 0 || AlwaysShowRevMob)
        {
            if (revmob != null)
            {
                revmob.ShowFullscreen();
            }
        }
    }
}
