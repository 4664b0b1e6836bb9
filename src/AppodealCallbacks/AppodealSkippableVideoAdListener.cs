using AppodealAds.Unity.Common;

namespace AppodealCallbacks
{
	/// <summary>
	/// A skippable video is shown in place of an interstitial.
	/// </summary>
	public class AppodealSkippableVideoAdListener : ISkippableVideoAdListener
	{
		private AdsController adsController;

		public AppodealSkippableVideoAdListener(AdsController adsController)
		{
			this.adsController = adsController;
		}

		public void onSkippableVideoShown()
		{
			adsController.OnInterstitialAdsShowed();
		}

		public void onSkippableVideoFinished()
		{
		}

		public void onSkippableVideoClosed()
		{
			adsController.CheckInterstitialAdsToClose();
		}
	}
}
