/*
 * Maps each ad type to the ad the game should show for it, with all three targets fixed to the
 * Appodeal entries in the constructor.
 */
using UnityEngine;

public class AdsAggregator
{
    private AdName targetBannerAd;
    private AdName targetInterstitialAd;
    private AdName targetRewardVideoAd;

    public AdsAggregator()
    {
        targetBannerAd = AdName.AppodealBanner;
        targetInterstitialAd = AdName.AppodealInterstitial;
        targetRewardVideoAd = AdName.AppodealRewardedVideo;
    }

    /// <summary>
    /// Any ad type outside the three handled cases gets AdName.None.
    /// </summary>
    public AdName GetTargetAd(AdType adType)
    {
        switch (adType)
        {
            case AdType.Banner:
                return targetBannerAd;
            case AdType.Interstitial:
                return targetInterstitialAd;
            case AdType.RewardedVideo:
                return targetRewardVideoAd;
            default:
                return AdName.None;
        }
    }

    public void ToNextTargetAd(AdType adType)
    {
        switch (adType)
        {
            case AdType.Banner:

                break;
            case AdType.Interstitial:

                break;
            case AdType.RewardedVideo:

                break;
        }
    }
}
