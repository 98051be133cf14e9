/*
 * Loads AdMob interstitials, one unit per non-empty ID in SDKContent.AdmobAds_InterstitialId, from
 * a polling loop that runs once a second. Each tick re-requests units whose last load failed and
 * reports each loaded unit to SDKobj as ready. It also counts down how long a loaded ad may be
 * shown before it is expired and reloaded. Closing a shown ad resets its unit and, one frame
 * later, reports success to SDKobj.
 */
using GoogleMobileAds.Api;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdmobInterstitial : MonoBehaviour
{
    public static AdmobInterstitial instance = null;

    private List<InterstitialFuc> AdsList = new List<InterstitialFuc>();

    /// <summary>
    /// Indices below this get a 1200-tick validity window after loading, the rest 600; with 2, only
    /// units 0 and 1 get 1200.
    /// </summary>
    private int topAdsValue = 2;

    private void Start()
    {
        instance = this;
        Init();
    }

    /// <summary>
    /// The first loaded unit in list order is shown, so lower indices have priority; with none
    /// loaded, nothing is shown and no callback runs.
    /// </summary>
    public void ShowInterstitial()
    {
        for (int i = 0; i < AdsList.Count; i++)
        {
            Debug.Log(" ShowInterstitial index = " + " " + i + "| isload = " + AdsList[i].isLoad);
            if (AdsList[i].isLoad)
            {
                AdsList[i].ShowInterstitial(ShowCallBack);
                break;
            }
        }
    }

    void ShowCallBack(int code, string msg)
    {
        StartCoroutine(MainShowCallBack(code));
    }

    IEnumerator MainShowCallBack(int code)
    {
        yield return null;
        SDKobj.instance.ShowVideoSuccess(2);
    }

    string[] GetInterstitalAds()
    {
        return SDKContent.AdmobAds_InterstitialId;
    }

    void Init()
    {
        //初始化广告列表
        foreach (string id in GetInterstitalAds())
        {
            // Skipped IDs take no index, so priority and validity window follow position among the
            // kept IDs only.
            if (id.Length > 0)
            {
                InterstitialFuc interstitialUnit = new InterstitialFuc(id);
                if (interstitialUnit != null)
                {
                    AdsList.Add(interstitialUnit);
                }
            }
        }

        LoadAdsList();
    }

    //轮训广告列表
    void LoadAdsList()
    {
        for (int i = 0; i < AdsList.Count; i++) {
            // Not loaded with FailedLoad false means a request is in flight; the unit is left
            // alone until one of its load handlers fires.
            if (!AdsList[i].isLoad)
            {
                //只请求过来失败的广告
                if (AdsList[i].FailedLoad)
                {
                    Debug.Log(" RequestInterstital : index = " + " " + i);
                    AdsList[i].RequestInterstital();
                    // The window is set at request time but counts down only after loading, one
                    // tick per second. Example: unit 1 gets 1200 and is reported ready for 1200
                    // ticks after loading. It then reaches 0, the next tick expires it via
                    // TimeOut, and the tick after that reloads it.
                    AdsList[i].LoadTimes = i < topAdsValue ? 1200f : 600f;
                }
            }
            else
            {
                    if (AdsList[i].LoadTimes > 0)
                    {
                        SDKobj.instance.AdInterstitalReady(i, 2);
                        AdsList[i].LoadTimes = Mathf.Max(0f, AdsList[i].LoadTimes - 1);
                    }
                    else if (AdsList[i].LoadTimes == 0f)
                    {
                        Debug.Log(" TimeOut ");
                        AdsList[i].TimeOut();
                    }
            }
        }

        // The method is invoked by its name each second, so renaming it stops the loop.
        Invoke("LoadAdsList", 1);
    }

}


//插屏广告
class InterstitialFuc
{
    InterstitialAd interstitial;
    string AdId;

    /// <summary>
    /// A new unit starts not loaded and failed, so the first polling tick requests it.
    /// </summary>
    public bool isLoad = false;
    public bool FailedLoad = true;

    public float LoadTimes = -1;//设置秒数倒数，广告加载成功后，时间大于0就有效，否则超时

    ShowCallback callback;

    public InterstitialFuc(string Adunit)
    {
        AdId = Adunit;
    }

    //设置过时
    public void TimeOut()
    {
        isLoad = false;
        FailedLoad = true;
        LoadTimes = -1;
    }

    public void RequestInterstital()
    {
        FailedLoad = false;
        RequestInterstital(AdId);
    }

    private void RequestInterstital(string adUnitId)
    {
        // Release the previous interstitial.
        if (interstitial != null)
        {
            // Unhooking before Destroy keeps events from the discarded ad from changing this
            // unit's flags or firing its show callback.
            interstitial.OnAdLoaded -= HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening -= HandleInterstitialOpened;
            interstitial.OnAdClosed -= HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication -= HandleInterstitialLeftApplication;
            interstitial.Destroy();
        }

        //Instantiate the interstitial.
        interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad
        interstitial.LoadAd(CreateAdRequest());
    }

    public void ShowInterstitial(ShowCallback incallabck)
    {
        callback = incallabck;
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet");
        }
    }

    private AdRequest CreateAdRequest()
    {
        // Marks the simulator and one device ID as test devices and adds a keyword, gender,
        // birthday, a not-child-directed tag and a background-color extra.
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice("0123456789ABCDEFGHIJKL")
                .AddKeyword("game")
                .SetGender(Gender.Male)
                .SetBirthday(new System.DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }

    #region Interstitial callback handlers

    public delegate void ShowCallback(int code, string msg);

    private void HandleInterstitialClosed(object sender, System.EventArgs e)
    {
        // Same reset as TimeOut, so the next tick requests a new ad; the stored show callback then
        // gets code 2 and this unit's ID.
        isLoad=false;
        FailedLoad = true;
        LoadTimes = -1;

        callback(2,AdId);
    }

    private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        FailedLoad = true;
        Debug.Log(" HandleInterstitialFailedToLoad adid = " + AdId + "| error = " + e.Message);
    }

    private void HandleInterstitialLoaded(object sender, System.EventArgs e)
    {
        isLoad = true;
        Debug.Log(" HandleInterstitialLoaded adid = " + AdId + "| LoadTimes = " + LoadTimes);

    }

    private void HandleInterstitialOpened(object sender, System.EventArgs e)
    {
    }

    private void HandleInterstitialLeftApplication(object sender, System.EventArgs e)
    {
    }

    public static double GetTimestamp(System.DateTime d)
    {
        // Seconds since the Unix epoch; one minute past midnight UTC on 1 January 1970 gives 60.
        System.TimeSpan ts = d.ToUniversalTime() - new System.DateTime(1970, 1, 1);
        return ts.TotalSeconds;
    }

    #endregion
}
