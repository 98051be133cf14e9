/*
 * Loads a Google Mobile Ads rewarded video by cycling through the id list from SDKContent, one
 * request at a time, driven from Update once Init has subscribed to the ad events. A failed load
 * moves to the next id and wraps to the first. A successful load is held for a refresh interval,
 * and after that interval the cycle restarts at the first id. When a shown ad closes, the state is
 * reset and, one frame later, SDKobj gets ShowVideoSuccess or StopVideoAds depending on whether
 * the rewarded event arrived.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;

public class UAdmobAds : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static UAdmobAds instance;

    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// NoneTime (-1000) means no timer is running. The countdowns only act on values above zero or
    /// exactly zero, so a negative value leaves them idle.
    /// </summary>
    public float RequestVideoAdsTimes = NoneTime;

    private static float NoneTime = -1000f;

    /// <summary>
    /// True while a loaded ad is held; the per-frame rule then only counts down
    /// LoadNextVideoInterval instead of requesting.
    /// </summary>
    private bool bVideoLoad;

    public float GroupLoadTimes = 6f;

    /// <summary>
    /// Position in the id array of the current or next request; -1 is only a transient value handed
    /// to SafeIndexLoop, which turns it into 0.
    /// </summary>
    private int VideoLoadIndex;

    private float LoadNextVideoInterval = NoneTime;

    /// <summary>
    /// Index most recently requested; compared with VideoLoadIndex so each index is requested once
    /// instead of every frame.
    /// </summary>
    private int LastVideoAdsIndex = -1;

    /// <summary>
    /// Gates Update so the load rule never touches rewardBasedVideo before Init has assigned it.
    /// </summary>
    private bool bInit;

    /// <summary>
    /// Set by the rewarded event, then read and cleared by the closed handler.
    /// </summary>
    private bool bShowSuccess;

    private void Start()
    {
        UAdmobAds.instance = this;
        this.Init();
    }

    private void Init()
    {
        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(SDKContent.Admob_Appid);
        // The SDK exposes one shared rewarded-video object; every handler below is subscribed to
        // it here, once.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        this.rewardBasedVideo.OnAdLoaded += new EventHandler<EventArgs>(this.HandleRewardBasedVideoLoaded);
        this.rewardBasedVideo.OnAdFailedToLoad += new EventHandler<AdFailedToLoadEventArgs>(this.HandleRewardBasedVideoFailedToLoad);
        this.rewardBasedVideo.OnAdOpening += new EventHandler<EventArgs>(this.HandleRewardBasedVideoOpened);
        this.rewardBasedVideo.OnAdStarted += new EventHandler<EventArgs>(this.HandleRewardBasedVideoStarted);
        this.rewardBasedVideo.OnAdRewarded += new EventHandler<Reward>(this.HandleRewardBasedVideoRewarded);
        this.rewardBasedVideo.OnAdClosed += new EventHandler<EventArgs>(this.HandleRewardBasedVideoClosed);
        this.rewardBasedVideo.OnAdLeavingApplication += new EventHandler<EventArgs>(this.HandleRewardBasedVideoLeftApplication);
        this.bInit = true;
    }

    private AdRequest CreateAdRequest()
    {
        // A fresh request with the same fixed targeting and test-device settings is built for
        // every load.
        return new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("0123456789ABCDEF0123456789ABCDEF").AddKeyword("game").SetGender(Gender.Male).SetBirthday(new DateTime(1985, 1, 1)).TagForChildDirectedTreatment(false).AddExtra("color_bg", "9B30FF").Build();
    }

    private void LoadVideoAdsRule()
    {
        if (!this.bVideoLoad)
        {
            // A request is sent only when LastVideoAdsIndex differs from the index: a failure or
            // a reset sets it to -1, so with a single id a failure requests that id again.
            if (this.LastVideoAdsIndex != this.VideoLoadIndex)
            {
                this.LastVideoAdsIndex = this.VideoLoadIndex;
                this.RequestVideAds(this.GetVideoId()[this.VideoLoadIndex]);
                this.RequestVideoAdsTimes = 9f;
                return;
            }
        }
        else
        {
            if (this.LoadNextVideoInterval > 0f)
            {
                // Counting down by frame time and clamping at 0 lets the next branch fire exactly
                // once, e.g. 1800 s after a load at index 0.
                this.LoadNextVideoInterval = Mathf.Max(0f, this.LoadNextVideoInterval - Time.deltaTime);
            }
            else if (this.LoadNextVideoInterval == 0f)
            {
                // Setting both indexes to -1 and stepping gives VideoLoadIndex 0 and a mismatch
                // with LastVideoAdsIndex, so the next frame requests the first id again and
                // replaces the held ad.
                this.LastVideoAdsIndex = -1;
                this.VideoLoadIndex = -1;
                this.SafeIndexLoop();
                this.bVideoLoad = false;
                // Parks the interval at NoneTime so neither branch runs again until the next load.
                this.LoadNextVideoInterval = UAdmobAds.NoneTime;
            }
        }
    }

    private void SafeIndexLoop()
    {
        // Steps forward and wraps past the last id: with three ids the order is 0, 1, 2, 0, and -1
        // becomes 0.
        this.VideoLoadIndex = ((this.VideoLoadIndex < this.GetVideoId().Length - 1) ? (this.VideoLoadIndex + 1) : 0);
        // Landing on index 0 sets GroupLoadTimes to 18; any other index keeps its current value.
        this.GroupLoadTimes = ((this.VideoLoadIndex == 0) ? 18f : this.GroupLoadTimes);
    }

    private string[] GetVideoId()
    {
        return SDKContent.AdmobAds_Videoid;
    }

    private void VideoAdsFailedToLoad()
    {
        this.RequestVideoAdsTimes = UAdmobAds.NoneTime;
        // Clearing LastVideoAdsIndex and advancing the index makes the next Update request the
        // following id, wrapping to the first after the last.
        this.LastVideoAdsIndex = -1;
        this.SafeIndexLoop();
    }

    private void ShowSuccessVideoAds()
    {
        // Resets the cycle to index 0 with bVideoLoad cleared, so the next Update requests the
        // first id again.
        this.LoadNextVideoInterval = UAdmobAds.NoneTime;
        this.RequestVideoAdsTimes = UAdmobAds.NoneTime;
        this.GroupLoadTimes = UAdmobAds.NoneTime;
        this.LastVideoAdsIndex = -1;
        this.VideoLoadIndex = -1;
        this.SafeIndexLoop();
        this.bVideoLoad = false;
        // SDKobj is notified from a coroutine one frame later rather than inside the SDK's closed
        // callback.
        base.StartCoroutine(this.MainShowSuccessVideoAds());
    }

    private IEnumerator MainShowSuccessVideoAds()
    {
        yield return null;
        SDKobj.instance.ShowVideoSuccess(2);
    }

    private void StopVideoAds()
    {
        // Same reset as after a rewarded close; only the SDKobj call made one frame later differs.
        this.LoadNextVideoInterval = UAdmobAds.NoneTime;
        this.RequestVideoAdsTimes = UAdmobAds.NoneTime;
        this.GroupLoadTimes = UAdmobAds.NoneTime;
        this.LastVideoAdsIndex = -1;
        this.VideoLoadIndex = -1;
        this.SafeIndexLoop();
        this.bVideoLoad = false;
        base.StartCoroutine(this.MainStopVideoAds());
    }

    private IEnumerator MainStopVideoAds()
    {
        yield return null;
        SDKobj.instance.StopVideoAds(2);
    }

    private void AdVideoAdsReady()
    {
        this.bVideoLoad = true;
        // Ads from the first two ids are held 1800 s before the cycle restarts; later ids only 600
        // s.
        if (this.VideoLoadIndex < 2)
        {
            this.LoadNextVideoInterval = 1800f;
        }
        else
        {
            this.LoadNextVideoInterval = 600f;
        }
        this.GroupLoadTimes = UAdmobAds.NoneTime;
        this.RequestVideoAdsTimes = UAdmobAds.NoneTime;
        // Passes the index of the id that produced this ad.
        SDKobj.instance.AdVideoAdsReady(this.VideoLoadIndex, 2);
    }

    private void RequestVideAds(string adUnitId)
    {
        this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);
    }

    public void ShowVideoAds()
    {
        // Without a loaded ad this only logs; no load is started and SDKobj is not told.
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }
        else
        {
            MonoBehaviour.print("RewardVideo is not ready yet");
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received : sender = " + sender.ToString() + "\n args = " + args.ToString() + "\n Id = " + this.VideoLoadIndex);
        this.AdVideoAdsReady();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoFailedToLoad event received with message: args =" + args.Message + "\n id = " + this.VideoLoadIndex);
        this.VideoAdsFailedToLoad();
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        // bShowSuccess is true only if the rewarded event arrived for this ad before it closed;
        // clearing it afterwards makes the next ad start unrewarded.
        if (this.bShowSuccess)
        {
            this.ShowSuccessVideoAds();
        }
        else
        {
            this.StopVideoAds();
        }
        this.bShowSuccess = false;
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        this.bShowSuccess = true;
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }

    private void Update()
    {
        if (this.bInit)
        {
            this.LoadVideoAdsRule();
        }
    }
}
