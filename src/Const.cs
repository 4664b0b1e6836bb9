/*
 * Holds shared constants: the design resolution, levels per stage, debug device ids, store and
 * social URLs, SDK keys and platform flags.
 */
using UnityEngine;

public class Const : MonoBehaviour
{
	/// <summary>
	/// The 600 by 1000 design size used by ResolutionSetter for the screen and the camera
	/// projection.
	/// </summary>
	public const int resolutionWidth = 600;
	public const int resolutionHeight = 1000;
	/// <summary>
	/// Used by Level and Config to group level ids into stages.
	/// </summary>
	public const int levelsPerStageCount = 10;

    #region ANALYTICS

    /// <summary>
    /// Compared with SystemInfo.deviceUniqueIdentifier to turn on debug logging for these devices.
    /// </summary>
    public const string DEVICE_ID_I9100 = "63066e6eb70919e6ee3dfe610f0af572";
    public const string DEVICE_ID_G850F = "69494747241ea99c68b3efc45707a0aa";

    #endregion
	#region URL
	
	/// <summary>
	/// A query string appended to each store URL below.
	/// </summary>
	public const string URL_UTM = "&referrer=utm_source%3DDeepLink%26utm_campaign%3DApp_D5";
	public const string URL_GOOGLE_PLAY_APP_D1 = "market://details?id=com.norvaren.doorsseasons.part1" + Const.URL_UTM;
	public const string URL_GOOGLE_PLAY_APP_D2 = "market://details?id=com.norvaren.doorsseasons.part2" + Const.URL_UTM;
	public const string URL_GOOGLE_PLAY_APP_D3 = "market://details?id=com.norvaren.doors3" + Const.URL_UTM;
	public const string URL_GOOGLE_PLAY_APP_D4 = "market://details?id=com.norvaren.doors4" + Const.URL_UTM;
	public const string URL_GOOGLE_PLAY_APP = "market://details?id=com.norvaren.doorsseasons.part3" + Const.URL_UTM;
	public const string URL_FACEBOOK = "https://www.facebook.com/Norvaren/";
	public const string URL_TWITTER = "https://twitter.com/intent/user?user_id=1000000001";
	public const string URL_VK = "http://vk.com/public10000001";
	public const string URL_GOOGLE_PLUS = "https://plus.google.com/100000000000000000001";
	
	#endregion
    #region KEY

    public const string KEY_ADS_APPODEAL = "YOUR_APPODEAL_APP_KEY";

    public const string KEY_FLURRY_API_ANDROID = "YOUR_FLURRY_API_KEY";
    public const string KEY_FLURRY_API_IOS = "ios_api_key";

    #endregion

    /// <summary>
    /// These flags are set once, when the class is first used, from Application.platform.
    /// </summary>
    public static readonly bool isEditor = Application.platform == RuntimePlatform.WindowsEditor
                                        || Application.platform == RuntimePlatform.OSXEditor;
    public static readonly bool isDesktopPlayer = Application.platform == RuntimePlatform.LinuxPlayer
                                        || Application.platform == RuntimePlatform.OSXPlayer
                                        || Application.platform == RuntimePlatform.WindowsPlayer;
    public static readonly bool isDesktop = isEditor || isDesktopPlayer;

    public static readonly bool isMobile = Application.platform == RuntimePlatform.Android
                                        || Application.platform == RuntimePlatform.IPhonePlayer
                                        || Application.platform == RuntimePlatform.WP8Player;
    public static readonly bool isAndroid = Application.platform == RuntimePlatform.Android;


    /// <summary>
    /// The same device-id check that AdsController.InitAppodeal does inline.
    /// </summary>
    public static readonly string DEVICE_ID = SystemInfo.deviceUniqueIdentifier;
    public static readonly bool isDebugDevice = DEVICE_ID == DEVICE_ID_G850F || DEVICE_ID == DEVICE_ID_I9100;
}
