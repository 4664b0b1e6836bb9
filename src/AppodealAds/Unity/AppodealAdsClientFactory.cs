/*
 * Supplies the Appodeal client implementation.
 */
using AppodealAds.Unity.Android;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity
{
	internal class AppodealAdsClientFactory
	{
		/// <summary>
		/// Returns a new Android client on each call, whatever the platform.
		/// </summary>
		internal static IAppodealAdsClient GetAppodealAdsClient()
		{
			return new AndroidAppodealClient();
		}
	}
}
