/*
 * Passes rewarded-video events from the ad SDK to the AdsController given at construction, with
 * one controller call per event.
 */
using AppodealAds.Unity.Common;

namespace AppodealCallbacks
{
	public class AppodealRewardedVideoCallbacksListener : IRewardedVideoAdListener
	{
		private AdsController adsController;

		public AppodealRewardedVideoCallbacksListener(AdsController adsController)
		{
			this.adsController = adsController;
		}

		public void onRewardedVideoShown()
		{
			adsController.OnRewardedVideoAdsShowed();
		}

		/// <summary>
		/// The SDK's reward amount and name go no further: the controller learns only that the
		/// video finished.
		/// </summary>
		public void onRewardedVideoFinished(int amount, string name)
		{
			adsController.OnRewardedVideoAdsFinished();
		}

		public void onRewardedVideoClosed()
		{
			adsController.CheckRewardedVideoAdsToClose();
		}
	}
}
