/// <summary>
/// Ad formats without the network; Banner is value 0, the default.
/// </summary>
public enum AdType
{
	Banner,
	Interstitial,
	RewardedVideo
}
