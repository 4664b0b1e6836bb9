// Stand-in for the Appodeal ads SDK (AppodealAds.Unity.Api/.Common/.Android), written for this
// project from its callers; no ad network is reached. Appodeal's static calls go through the
// project's AppodealAdsClientFactory to AndroidAppodealClient, which keeps which ad types are
// cached (cache loads one at once; none is cached before) and shows a cached ad at once. As on a
// device, a shown interstitial or video covers the game: the app is paused while it shows, the
// listener hears it shown (and a video finished, unless watchVideoToEnd is false: the player closes
// it early), and on a later frame the ad closes and the app resumes.
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int INTERSTITIAL = 1;
		public const int BANNER = 2;
		public const int BANNER_BOTTOM = 4;
		public const int REWARDED_VIDEO = 8;

		static IAppodealAdsClient client;

		static IAppodealAdsClient Client
		{
			get { return client ?? (client = AppodealAdsClientFactory.GetAppodealAdsClient()); }
		}

		public static void initialize(string appKey, int adTypes)
		{
			Client.initialize(appKey, adTypes);
		}

		public static void cache(int adTypes)
		{
			Client.cache(adTypes);
		}

		public static bool isLoaded(int adTypes)
		{
			return Client.isLoaded(adTypes);
		}

		public static bool show(int adTypes)
		{
			return Client.show(adTypes);
		}

		public static void setLogging(bool logging)
		{
			Client.setLogging(logging);
		}

		public static void disableLocationPermissionCheck()
		{
			Client.disableLocationPermissionCheck();
		}

		public static void disableNetwork(string network)
		{
			Client.disableNetwork(network);
		}

		public static void setInterstitialCallbacks(IInterstitialAdListener listener)
		{
			Client.setInterstitialCallbacks(listener);
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			Client.setRewardedVideoCallbacks(listener);
		}

		public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener)
		{
			Client.setSkippableVideoCallbacks(listener);
		}

		public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener)
		{
			Client.setNonSkippableVideoCallbacks(listener);
		}
	}
}

namespace AppodealAds.Unity.Common
{
	public interface IInterstitialAdListener
	{
		void onInterstitialShown();
		void onInterstitialClosed();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoShown();
		void onRewardedVideoFinished(int amount, string name);
		void onRewardedVideoClosed();
	}

	public interface ISkippableVideoAdListener
	{
		void onSkippableVideoShown();
		void onSkippableVideoFinished();
		void onSkippableVideoClosed();
	}

	public interface INonSkippableVideoAdListener
	{
		void onNonSkippableVideoShown();
		void onNonSkippableVideoFinished();
		void onNonSkippableVideoClosed();
	}

	public interface IAppodealAdsClient
	{
		void initialize(string appKey, int adTypes);
		void cache(int adTypes);
		bool isLoaded(int adTypes);
		bool show(int adTypes);
		void setLogging(bool logging);
		void disableLocationPermissionCheck();
		void disableNetwork(string network);
		void setInterstitialCallbacks(IInterstitialAdListener listener);
		void setRewardedVideoCallbacks(IRewardedVideoAdListener listener);
		void setSkippableVideoCallbacks(ISkippableVideoAdListener listener);
		void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener);
	}
}

namespace AppodealAds.Unity.Android
{
	public class AndroidAppodealClient : IAppodealAdsClient
	{
		static int initializedTypes;
		static int cachedTypes;
		static IInterstitialAdListener interstitialListener;
		static IRewardedVideoAdListener rewardedVideoListener;

		/// <summary>The ad types shown so far, in order (a banner stays shown).</summary>
		public static readonly List<int> shown = new List<int>();

		/// <summary>Whether the player watches a shown video to its end; false closes it early.</summary>
		public static bool watchVideoToEnd = true;

		public void initialize(string appKey, int adTypes)
		{
			initializedTypes = adTypes;
			Debug.Log("Appodeal.initialize: " + adTypes);
		}

		static int Known(int adTypes)
		{
			int banners = Appodeal.BANNER | Appodeal.BANNER_BOTTOM;
			return (adTypes & banners) != 0 && (initializedTypes & Appodeal.BANNER) != 0 ? adTypes : adTypes & initializedTypes & ~banners;
		}

		public void cache(int adTypes)
		{
			cachedTypes |= Known(adTypes);
		}

		public bool isLoaded(int adTypes)
		{
			return adTypes != 0 && (cachedTypes & adTypes) == adTypes;
		}

		public bool show(int adTypes)
		{
			if (!isLoaded(adTypes))
				return false;
			shown.Add(adTypes);
			Debug.Log("Appodeal.show: " + adTypes);
			if ((adTypes & (Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO)) == 0)
				return true;
			cachedTypes &= ~adTypes;
			EngineHost.ApplicationPause(true);
			bool rewarded = adTypes == Appodeal.REWARDED_VIDEO;
			if (rewarded)
			{
				rewardedVideoListener.onRewardedVideoShown();
				if (watchVideoToEnd)
					rewardedVideoListener.onRewardedVideoFinished(1, "skip");
			}
			else
				interstitialListener.onInterstitialShown();
			int frame = Time.frameCount;
			AdScreen.closeActions.Add(() =>
			{
				if (Time.frameCount <= frame)
					return false;
				if (rewarded)
					rewardedVideoListener.onRewardedVideoClosed();
				else
					interstitialListener.onInterstitialClosed();
				EngineHost.ApplicationPause(false);
				return true;
			});
			AdScreen.Open();
			return true;
		}

		public void setLogging(bool logging)
		{
		}

		public void disableLocationPermissionCheck()
		{
		}

		public void disableNetwork(string network)
		{
		}

		public void setInterstitialCallbacks(IInterstitialAdListener listener)
		{
			interstitialListener = listener;
		}

		public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			rewardedVideoListener = listener;
		}

		public void setSkippableVideoCallbacks(ISkippableVideoAdListener listener)
		{
		}

		public void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener)
		{
		}

		/// <summary>The shown ad's screen: it closes the ad on a later frame.</summary>
		class AdScreen : MonoBehaviour
		{
			internal static readonly List<System.Func<bool>> closeActions = new List<System.Func<bool>>();
			static AdScreen screen;

			internal static void Open()
			{
				if (!screen)
				{
					var go = new GameObject("AppodealAdScreen");
					DontDestroyOnLoad(go);
					screen = go.AddComponent<AdScreen>();
				}
			}

			void Update()
			{
				foreach (System.Func<bool> close in closeActions.ToArray())
					if (close())
						closeActions.Remove(close);
			}
		}
	}
}
