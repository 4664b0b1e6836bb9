/// <summary>
/// Ad slots pairing a network with a format; None is value 0, the default.
/// </summary>
public enum AdName
{
	None,
	AdMobBanner,
	AdMobInterstitial,
	AppodealBanner,
	AppodealInterstitial,
	AppodealRewardedVideo,
	ChartboostInterstitial,
	ChartboostVideo,
	ChartboostRewardedVideo
}
