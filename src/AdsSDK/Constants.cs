/*
 * Holds the fixed key strings and a version number for the ad SDK code, in three groups: ad
 * network IDs, per-format preferences and placement zones. Being consts, each value is compiled
 * into the code that reads it, so changing one needs those callers rebuilt.
 */
namespace AdsSDK {
	internal sealed class Constants {
		/// <summary>
		/// This is an int, unlike every other member here, which is a string key.
		/// </summary>
		public const int DISPLAY_VERSION = 7;
		public const string VERSION_KEY = "_version";

		public const string AD_KEYS = "adKeys";
		public const string AD_PREFS = "adPreferences";
		public const string AD_PLACEMENTS = "adPlacements";

		//ads  
		public const string AD_COLONY_APP_ID = "adColonyAppID";
		public const string ADMOB_BANNER_ID = "admobBanner";
		public const string ADMOB_INTER_ID = "admobInterstitial";
		/// <summary>
		/// Chartboost needs two keys, an app ID and a signature.
		/// </summary>
		public const string CB_APP_ID = "chartboostAppID";
		public const string CB_APP_SIG = "chartboostAppSig";
		public const string UNITY_ADS_ID = "unityAds";
		public const string APP_LOVIN_APP_ID = "appLovinAppID";
		public const string VUNGLE_APP_ID = "vungleAppID";

		//ad preferaces
		public const string BANNER_PREF_KEY = "banner";
		public const string INTER_PREF_KEY = "interstitial";
		public const string VIDEO_PREF_KEY = "video";
		public const string REWARDED_VIDEO_PREF_KEY = "rewardedVideo";

		//placement zone
		public const string UNITY_REWARDED_VIDEO_ZONE_KEY = "unityRewardedVideoZone";
		public const string AD_COLONY_VIDEO_ZONE_KEY = "adColonyVideoZone";
		public const string AD_COLONY_REWARDED_VIDEO_ZONE_KEY = "adColonyRewardedVideoZone";

		/// <summary>
		/// This key names no ad network.
		/// </summary>
		public const string PLACEMENT_LOCATION_KEY = "location";
		public const string VUNGLE_VIDEO_PLACEMENT_ID = "vungleVideoPlacementID";
		public const string VUNGLE_REWARDED_VIDEO_PLACEMENT_ID = "vungleRewardedVideoPlacementID";
	}
}
