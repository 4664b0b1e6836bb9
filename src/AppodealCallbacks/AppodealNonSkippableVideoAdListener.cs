/*
 * Passes each non-skippable video event to the AdsController it was built with. Shown, finished
 * and closed map one-to-one onto its rewarded-video methods, the same ones the rewarded-video
 * listener calls.
 */
using AppodealAds.Unity.Common;

namespace AppodealCallbacks
{
	/// <summary>
	/// A non-skippable video rewards like a rewarded video.
	/// </summary>
	public class AppodealNonSkippableVideoAdListener : INonSkippableVideoAdListener
	{
		private AdsController adsController;

		public AppodealNonSkippableVideoAdListener(AdsController adsController)
		{
			this.adsController = adsController;
		}

		public void onNonSkippableVideoShown()
		{
			adsController.OnRewardedVideoAdsShowed();
		}

		public void onNonSkippableVideoFinished()
		{
			adsController.OnRewardedVideoAdsFinished();
		}

		public void onNonSkippableVideoClosed()
		{
			adsController.CheckRewardedVideoAdsToClose();
		}
	}
}
