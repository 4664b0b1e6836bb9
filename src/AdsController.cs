/*
 * Wraps the Appodeal SDK to show, preload and check ads by AdName, and passes close events to
 * LevelManager. Only the three Appodeal names do anything; every other name falls through, so
 * ShowAd and IsAdAvailable return false and FetchAd makes no request. Start must run first,
 * because InitAppodeal initializes the SDK and registers the listeners. The listeners get this
 * instance and set the shown and finished flags. When the app resumes from pause,
 * OnApplicationPause reads those flags to raise the close events.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealCallbacks;

public class AdsController
{
    /// <summary>
    /// Mirrors the last OnApplicationPause value; close checks do nothing while it is true.
    /// </summary>
    private bool isPaused;
    /// <summary>
    /// Set by the interstitial listener on show and cleared on close, so a close is reported once
    /// per show.
    /// </summary>
    private bool isInterstitialAdsShowed;
    private bool isRewardedVideoAdsShowed;
    /// <summary>
    /// Set only when the rewarded video reaches its end; it decides whether the close counts as a
    /// reward.
    /// </summary>
    private bool isRewardedVideoAdsFinished;

    public AdsController() { }

    /// <summary>
    /// Returns true only when the SDK reports that it showed the ad. A false result can mean
    /// banners are disabled or the ad was not loaded.
    /// </summary>
    public bool ShowAd(AdName adName)
    {
        bool adShowed = false;

        switch (adName)
        {
            case AdName.AdMobBanner:

                break;
            case AdName.AdMobInterstitial:

                break;
            case AdName.AppodealBanner:

                if (!Config.DisableBannerAds)
                {
                    adShowed = Appodeal.show(Appodeal.BANNER_BOTTOM);
                }
                break;
            case AdName.AppodealInterstitial:

                // An interstitial that is not loaded is not shown. A cache request is started and
                // false is returned, so a later call can succeed.
                if (!IsAdAvailable(adName))
                {
                    FetchAd(adName);
                }
                else
                {
                    adShowed = Appodeal.show(Appodeal.INTERSTITIAL);
                }
                break;
            case AdName.AppodealRewardedVideo:

                if (!IsAdAvailable(adName))
                {
                    FetchAd(adName);
                }
                else
                {
                    adShowed = Appodeal.show(Appodeal.REWARDED_VIDEO);
                }
                break;
            case AdName.ChartboostInterstitial:

                break;
            case AdName.ChartboostVideo:

                break;
            case AdName.ChartboostRewardedVideo:

                break;
        }

        return adShowed;
    }

    /// <summary>
    /// Starts a cache request only when the ad is not loaded yet, so calling this again after a
    /// load asks for nothing. Banners are never cached while Config disables them.
    /// </summary>
    public void FetchAd(AdName adName)
    {
        switch (adName)
        {
            case AdName.AdMobBanner:

                break;
            case AdName.AdMobInterstitial:

                break;
            case AdName.AppodealBanner:

                if (!Config.DisableBannerAds && !IsAdAvailable(adName))
                {
                    Appodeal.cache(Appodeal.BANNER_BOTTOM);
                }

                break;
            case AdName.AppodealInterstitial:

                if (!IsAdAvailable(adName))
                {
                    Appodeal.cache(Appodeal.INTERSTITIAL);
                }

                break;
            case AdName.AppodealRewardedVideo:

                if (!IsAdAvailable(adName))
                {
                    Appodeal.cache(Appodeal.REWARDED_VIDEO);
                }

                break;
            case AdName.ChartboostInterstitial:

                break;
            case AdName.ChartboostVideo:

                break;
            case AdName.ChartboostRewardedVideo:

                break;
        }
    }

    /// <summary>
    /// A disabled banner counts as unavailable without asking the SDK.
    /// </summary>
    public bool IsAdAvailable(AdName adName)
    {
        bool adAvailable = false;

        switch (adName)
        {
            case AdName.AdMobBanner:

                break;
            case AdName.AdMobInterstitial:

                break;
            case AdName.AppodealBanner:

                if (!Config.DisableBannerAds)
                {
                    adAvailable = Appodeal.isLoaded(Appodeal.BANNER_BOTTOM);
                }
                break;
            case AdName.AppodealInterstitial:

                adAvailable = Appodeal.isLoaded(Appodeal.INTERSTITIAL);

                break;
            case AdName.AppodealRewardedVideo:

                adAvailable = Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
                break;
            case AdName.ChartboostInterstitial:

                break;
            case AdName.ChartboostVideo:

                break;
            case AdName.ChartboostRewardedVideo:

                break;
        }

        return adAvailable;
    }

    public void Awake()
    {
        
    }

    /// <summary>
    /// Order matters: the SDK is initialized before the bottom banner is cached and shown. The show
    /// right after the cache may return false if the banner has not loaded yet.
    /// </summary>
    public void Start()
    {
        InitAppodeal();

        FetchAd(AdName.AppodealBanner);
        ShowAd(AdName.AppodealBanner);
    }

    private void InitAppodeal()
    {
        // Logging is turned on only on Android, for either listed device id or when Config.Debug
        // is set.
        if (Const.isAndroid)
        {
            string deviceId =  SystemInfo.deviceUniqueIdentifier;
            
            bool debugDevice = deviceId == Const.DEVICE_ID_G850F
                                    || deviceId == Const.DEVICE_ID_I9100;

            if (debugDevice || Config.Debug)
            {
                Appodeal.setLogging(true);
            }
        }

        Appodeal.disableLocationPermissionCheck();
        Appodeal.disableNetwork("flurry");

        // The ad types form a bit mask. BANNER is left out when banners are disabled, so the SDK
        // is not initialized for them.
        int adTypes;

        if (Config.DisableBannerAds)
        {
            adTypes = Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO;
        }
        else
        {
            adTypes = Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO | Appodeal.BANNER;
        }

        Appodeal.initialize(Const.KEY_ADS_APPODEAL, adTypes);
        // Each listener gets this controller so its callbacks can set the flags below.
        Appodeal.setInterstitialCallbacks(new AppodealInterstitialCallbacksListener(this));
        
        Appodeal.setRewardedVideoCallbacks(new AppodealRewardedVideoCallbacksListener(this));
        Appodeal.setSkippableVideoCallbacks(new AppodealSkippableVideoAdListener(this));
        Appodeal.setNonSkippableVideoCallbacks(new AppodealNonSkippableVideoAdListener(this));
    }

    /// <summary>
    /// Runs on resume. It reports a close only if a show event came first.
    /// </summary>
    public void CheckInterstitialAdsToClose()
    {
        if (!isPaused)
        {
            if (isInterstitialAdsShowed)
                OnInterstitialAdsClosed();
        }
    }

    public void CheckRewardedVideoAdsToClose()
    {
        if (!isPaused)
        {
            // Either the shown or the finished flag triggers the close; the reward follows the
            // finished flag alone.
            if (isRewardedVideoAdsShowed || isRewardedVideoAdsFinished)
                OnRewardedVideoAdsClosed();
        }
    }

    public void OnRewardedVideoAdsFinished()
    {
        isRewardedVideoAdsFinished = true;
    }

    public void OnInterstitialAdsShowed()
    {
        isInterstitialAdsShowed = true;
    }

    public void OnRewardedVideoAdsShowed()
    {
        isRewardedVideoAdsShowed = true;
    }

    /// <summary>
    /// The flag is cleared before LevelManager is told, so a later resume check does not report the
    /// same close again.
    /// </summary>
    public void OnInterstitialAdsClosed()
    {
        isInterstitialAdsShowed = false;

        Singleton<LevelManager>.Inst.OnInterstitialAdsClosed();
    }

    public void OnRewardedVideoAdsClosed()
    {
        // The finished flag is copied before both flags are reset, because after the reset the
        // reward result would be lost.
        bool finished = isRewardedVideoAdsFinished;
        isRewardedVideoAdsShowed = false;
        isRewardedVideoAdsFinished = false;

        // Only a video watched to its end is reported to LevelManager as rewarded.
        Singleton<LevelManager>.Inst.OnRewardedVideoAdsClosed(finished);
    }

    /// <summary>
    /// Unpausing triggers both close checks. Pausing only records the state.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
        Log.tag("AdsController", "OnApplicationPause: {0}", isPaused);

        if (!isPaused)
        {
            CheckInterstitialAdsToClose();
            CheckRewardedVideoAdsToClose();
        }
    }
}
