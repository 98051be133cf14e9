/*
 * Acts as the central SDK hub. On start it reads the device ID, initializes Umeng, AppsFlyer and
 * Bugly, activates Play Games and signs in half a second later. It routes rewarded video requests
 * across Facebook and AdMob, falling back to an AdMob interstitial. The outcome goes to one stored
 * callback as code 1 on failure, 2 on success and 3 on stop. Ad wrappers report readiness through
 * AdVideoAdsReady and AdInterstitalReady, which set the state flags the fallback methods consult.
 */
using UnityEngine;
using System.Collections.Generic;

using Umeng;

public class SDKobj : MonoBehaviour {
	public static SDKobj instance = null;
	string deviceid;
	public bool isDebug = false;

	[Header("True为不打点，false为打点")]
	public bool bNoLogEvent = false;
	void Start()
	{
		instance = this;
		// The device ID is read first because the AppsFlyer and Bugly setup below both pass it on;
		// off Android it is null.
		deviceid = SDKTools.getDeviceid();
		InitUmeng();
		InitAppsFlyer();
		InitBugly();
		GameCenter.instance.Init();
		Invoke("Login", 0.5f);
		
	}

	public void Login()
	{
		GameCenter.instance.Authenticating(LoginCallback);
	}
	public void LoginCallback(bool success, string uname)
	{
		if (success)
		{
			Debug.Log("Authenticating success : " + uname);
		}
		else
		{
			Debug.Log("Authenticating failed");
		}
	}

	public void PostScore(int scores)
	{
		GameCenter.instance.PostScore(scores, "YOUR_LEADERBOARD_ID");
	}

	public void ShowLeaderboard()
	{
		GameCenter.instance.ShowLeaderboard("YOUR_LEADERBOARD_ID");
	}

	public void RemoveAds()
	{
    }

	void PurchaseCallback(int code, string msg)
	{
		Debug.Log(" SDKObj : " + code);
	}

	//Umeng统计
	void InitUmeng()
	{
		Log("Umeng_init_start");
		Log(" Init_Umeng = " + Analytics.GetDeviceInfo());
		Analytics.StartWithAppKeyAndChannelId(SDKContent.UmengAppid, SDKContent.Channel);
		Analytics.SetLogEnabled(isDebug);
		// Logging and log encryption are set opposite: debug turns logging on and encryption off.
		Analytics.SetLogEncryptEnabled(!isDebug);
		Log("Umeng_init_end");
	}
	//AppsFlyer统计
	void InitAppsFlyer()
	{
		Log("AppsFlyer_init_start");
		AppsFlyer.setAppsFlyerKey(SDKContent.APPSFLYER_DEV_KEY);
		AppsFlyer.setIsDebug(isDebug);
		string AppsFlyerAppid = AppsFlyer.getAppsFlyerId();
		// The customer user ID is set to the ID AppsFlyer itself returns.
		AppsFlyer.setCustomerUserID(AppsFlyerAppid);
		AppsFlyer.setAppID(Application.identifier);
		AppsFlyer.init(SDKContent.APPSFLYER_DEV_KEY, "AppsFlyerTrackerCallbacks");
		AppsFlyer.setAndroidIdData(deviceid);
		Log("AppsFlyer_init_end");
	}

    //bugly崩溃统计
    void InitBugly()
    {
        Log("Bugly_init_start");
		//设置是否开启调试模式
		BuglyAgent.ConfigDebugMode(isDebug);
		//设置默认渠道标签
		BuglyAgent.ConfigDefault(SDKContent.Channel, null, deviceid, 0);
		//设置自动上报的Log的等级
		BuglyAgent.ConfigAutoReportLogLevel(LogSeverity.LogError);
		BuglyAgent.RegisterLogCallback(null);
		//初始化SDK
		BuglyAgent.InitWithAppId(SDKContent.BuglyAppid);
		//SDK的其他配置接口应在调用该初始化函数之后
		BuglyAgent.SetUserId(deviceid);
		BuglyAgent.EnableExceptionHandler();
		//设置对发生异常的附加额外处理函数    
		BuglyAgent.SetLogCallbackExtrasHandler(MyLogCallbackExtrasHandler);
		Log("Bugly_init_end");
	}

	//设置额外数据回调
	static Dictionary<string, string> MyLogCallbackExtrasHandler()
	{
		// Supplies the extras registered with SetLogCallbackExtrasHandler: screen size, device
		// model, name, type and ID, GPU details, memory sizes and Unity version.
		BuglyAgent.PrintLog(LogSeverity.Log, "extra handler", new object[] { });
		Dictionary<string, string> extras = new Dictionary<string, string>();
		extras.Add("ScreenSolution", string.Format("{0}x{1}", Screen.width, Screen.height));
		extras.Add("deviceModel", SystemInfo.deviceModel);
		extras.Add("deviceName", SystemInfo.deviceName);
		extras.Add("deviceType", SystemInfo.deviceType.ToString());
		extras.Add("deviceUId", SystemInfo.deviceUniqueIdentifier);
		extras.Add("gDId", string.Format("{0}", SystemInfo.graphicsDeviceID));
		extras.Add("gDName", SystemInfo.graphicsDeviceName);
		extras.Add("gDVdr", SystemInfo.graphicsDeviceVendor);
		extras.Add("gDVer", SystemInfo.graphicsDeviceVersion);
		extras.Add("gDVdrID", string.Format("{0}", SystemInfo.graphicsDeviceVendorID));
		extras.Add("graphicsMemorySize", string.Format("{0}", SystemInfo.graphicsMemorySize));
		extras.Add("systemMemorySize", string.Format("{0}", SystemInfo.systemMemorySize));
		extras.Add("UnityVersion", Application.unityVersion);
		BuglyAgent.PrintLog(LogSeverity.LogInfo, "Package extra data", new object[] { });
		return extras;
	}

	public void LogEvent(string eventId, Dictionary<string, string> eventValues)
	{
		if (bNoLogEvent)
			return;
		Analytics.Event(eventId, eventValues);
		Log(" Umeng_envet ");
	}

	public void StartLevel(string level)
	{
		if (bNoLogEvent)
			return;

		Debug.Log(" StartLevel : " + level);

		GA.StartLevel(level);

	}
	public void FinishLevel(string level)
	{
		if (bNoLogEvent)
			return;
		Debug.Log(" FinishLevel : " + level);
		GA.FinishLevel(level);

	}
	public void FailLevel(string level)
	{
		if (bNoLogEvent)
			return;
		Debug.Log(" FailLevel : " + level);
		GA.FailLevel(level);
	}

	public void Log(string msg)
	{
		Debug.Log("SDKobj : " + msg);
		
	}

    //任意品牌视频广
    public delegate void VideoAdsCallback(int code, int attri);
	VideoAdsCallback videoAdsCallback;
	int Attri;
	/// <summary>
	/// Must run before any path ends in a callback, since the failure, success and stop reports all
	/// invoke this stored delegate and then reset Attri to 0.
	/// </summary>
	public void PlayVideoAds(int attri, VideoAdsCallback callback)
	{
		Attri = attri;
		videoAdsCallback = callback;
		UFacebookAds.instance.PlayVideoAds();
	}

    void Test()
    {
        StopVideoAds(2);
    }

	bool bShow = false;
	public void FBNoLowVideoAds()
	{
		
		// Any AdMob video state counts here, including state 2 from higher indices; next comes a
		// ready interstitial; otherwise the request fails with code 1. Example: when only AdMob
		// video index 4 is ready, the state is 2 and the video is shown.
		if(AdmobAdsState != 0)
		{
			ShowVideoAds(2);
		}
		else if(AdmobIntertitalState != 0)
		{
			ShowIntertitalAds(2);
		}
		else
		{
			Debug.Log("AllNoLowVideoAds ");
			//显示广告播放失败
			videoAdsCallback(1, Attri);
			Attri = 0;
        }

	}
	public void FBNoTopVideoAds()
	{
		
		// Only state 1, set by AdMob video indices 0 to 2, is used here; otherwise Facebook is
		// asked for its fallback ads.
		if(AdmobAdsState == 1)
		{
			ShowVideoAds(2);
		}
		else{
			UFacebookAds.instance.GoRequestLowVideoAds();
		}
	}
	
   
	public void ShowVideoAds(int platform)
	{
		Debug.Log(" ShowVideoAds : platform =  " +  platform);
        if (platform == 1)
        {
			UFacebookAds.instance.ShowRewardedVideo();
		}
		else if(platform ==2)
		{
			UAdmobAds.instance.ShowVideoAds();
			// Clearing the state makes the next fallback wait for a fresh ready report.
			AdmobAdsState = 0;
		}
		bShow = true;

		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Type", Attri.ToString());
		dictionary.Add("Platform", platform.ToString());
		// The event is logged even when platform is neither 1 nor 2.
		LogEvent("VideoAdsPlay", dictionary);
	}

	public void AdVideoAdsReady( int index,int platform)
	{
		Debug.Log(" AdVideoAdsReady : platform =  " +  platform + "\n index = " + index);
		if(platform == 2)
		{
			// Index 0, 1 or 2 gives state 1; 3 and above give 2.
			if(index < 3)
				AdmobAdsState = 1;
			else
			{
				AdmobAdsState = 2;
			}
		}
    }

	   
	public void AdInterstitalReady(int interstitialIndex, int platform)
	{
		Debug.Log(" AdInterstitalReady : platform =  " +  platform + "\n index = " + interstitialIndex);
		if(platform == 2)
		{
			// AdmobInterstitial calls this every second for each loaded unit with time left, so
			// after a show the flag returns to 1 on the next tick while any such unit remains.
			AdmobIntertitalState = 1;
		}
    }

	/// <summary>
	/// 0 means nothing ready; the interstitial flag only takes 0 or 1, while the video flag can
	/// also be 2.
	/// </summary>
	int AdmobAdsState = 0;
	int AdmobIntertitalState = 0;

	void ShowIntertitalAds(int platform)
	{
		Debug.Log(" ShowIntertitalAds : platform =  " +  platform);
		if(platform == 2)
		{
			AdmobInterstitial.instance.ShowInterstitial();
			AdmobIntertitalState = 0;
		}

		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Type", Attri.ToString());
		// A closing interstitial ends in ShowVideoSuccess(2), so a fallback interstitial is
		// reported to the caller as a successful video.
		LogEvent("IntertitalAdsPlay", dictionary);
    }

	public void ShowVideoSuccess(int platform)
	{
		Debug.Log(" ShowVideoSuccess : platform =  " +  platform);
        videoAdsCallback(2, Attri);
		Attri = 0;
    }

	public void StopVideoAds(int platform)
	{
		Debug.Log(" StopVideoAds : platform =  " +  platform);
        videoAdsCallback(3, Attri);
		Attri = 0;
    }

	// Update is called once per frame
	void Update () {
	}

	
}
