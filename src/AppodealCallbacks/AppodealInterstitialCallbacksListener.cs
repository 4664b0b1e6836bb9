/*
 * Forwards the ad SDK's interstitial events to the AdsController given at construction: a shown ad
 * goes to OnInterstitialAdsShowed and a close goes to CheckInterstitialAdsToClose.
 */
using AppodealAds.Unity.Common;

namespace AppodealCallbacks
{
	public class AppodealInterstitialCallbacksListener : IInterstitialAdListener
	{
		private AdsController adsController;

		public AppodealInterstitialCallbacksListener(AdsController adsController)
		{
			this.adsController = adsController;
		}

		public void onInterstitialShown()
		{
			adsController.OnInterstitialAdsShowed();
		}

		public void onInterstitialClosed()
		{
			adsController.CheckInterstitialAdsToClose();
		}
	}
}
