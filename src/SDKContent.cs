/*
 * Holds static settings the SDK wrappers read at startup: the distribution channel, analytics and
 * crash-report keys, and Facebook and AdMob ad IDs. None of these fields is read-only, so
 * assigning one at runtime changes what later readers see.
 */
using UnityEngine;

public class SDKContent
{
	public SDKContent()
	{
	}

	//渠道应用
	public static string Channel = "GooglePlay";
	public static string UmengAppid = "YOUR_UMENG_APP_KEY";

	public static string AppsFlyerAppid = "";
	public static string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

    //facebook广告
	public static string FacebookAppid = "";

    //插屏广告
	public static string[] Facebookads_InterstitialId = {  };

    //视频广告
    public static string[] Facebookads_VideoId = { "YOUR_FACEBOOK_VIDEO_PLACEMENT_ID_1", "YOUR_FACEBOOK_VIDEO_PLACEMENT_ID_2", "YOUR_FACEBOOK_VIDEO_PLACEMENT_ID_3", "YOUR_FACEBOOK_VIDEO_PLACEMENT_ID_4" };

    //Banner广告
	public static string Facebookads_BannerId = "";

    //Bugly
    public static string BuglyAppid = "YOUR_BUGLY_APP_ID";
	public static string BuglyAppkey = "YOUR_BUGLY_APP_KEY";
	
	//谷歌广告

	//插屏广告
	public static string[] AdmobAds_InterstitialId = { "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_1", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_2", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_3" };
	//视频广告
    public static string[] AdmobAds_Videoid = { "YOUR_ADMOB_VIDEO_UNIT_ID_1", "YOUR_ADMOB_VIDEO_UNIT_ID_2", "YOUR_ADMOB_VIDEO_UNIT_ID_3" };
    //应用id
    public static string Admob_Appid = "YOUR_ADMOB_APP_ID";

}
