/*
 * Requests a Facebook Audience Network rewarded video only on demand, trying ids from SDKContent
 * in order until one loads. PlayVideoAds starts at the first id; each frame the load rule sends
 * one request per index and gives it a timeout, and a timeout or load error moves to the next id.
 * Reaching index TopVideoGroup or the end of the list stops the attempt and reports to SDKobj, and
 * GoRequestLowVideoAds resumes from there. A successful load ends the attempt and asks SDKobj to
 * show it.
 */
using UnityEngine;

public class UFacebookAds : MonoBehaviour
{
    public static UFacebookAds instance;

    private AudienceNetwork.RewardedVideoAd rewardedVideoAd;

    /// <summary>
    /// True from the load callback until ShowRewardedVideo; while set, the load rule sends nothing.
    /// </summary>
    private bool isVideoLoad;

    private bool didClose;

    public string statusLabel;

    public float RequestVideoAdsTimes = NoneTime;

    private int VideoAdsIndex;

    /// <summary>
    /// True while an attempt is running; cleared by a successful load or by a failure that ends the
    /// attempt.
    /// </summary>
    private bool bPlayVideoAds;

    private bool bStartShow;

    private static AudienceNetwork.FBRewardedVideoAdBridgeCallback va;

    private static AudienceNetwork.FBRewardedVideoAdBridgeCallback vb;

    private static AudienceNetwork.FBRewardedVideoAdBridgeCallback vc;

    private static AudienceNetwork.FBRewardedVideoAdBridgeCallback vd;

    private int LastVideoAdsIndex = -1;

    private static float NoneTime = -1000f;

    /// <summary>
    /// Ids below this index form the first group: they get an 8 s timeout, and running out of them
    /// stops with FBNoTopVideoAds.
    /// </summary>
    private int TopVideoGroup = 2;

    private void Start()
    {
        UFacebookAds.instance = this;
    }

    private void LoadRewardedVideoRule()
    {
        if (this.bPlayVideoAds && !this.isVideoLoad)
        {
            // The current index is requested once, in the frame it changes.
            if (this.LastVideoAdsIndex != this.VideoAdsIndex)
            {
                this.LastVideoAdsIndex = this.VideoAdsIndex;
                Debug.Log("FB LoadAdsIndex = " + this.VideoAdsIndex);
                this.LoadRewardedVideo(this.GetVideoIds()[this.VideoAdsIndex]);
                // Timeout per request: 8 s for indexes below TopVideoGroup, 4 s for the rest.
                if (this.VideoAdsIndex < this.TopVideoGroup)
                {
                    this.RequestVideoAdsTimes = 8f;
                }
                else if (this.VideoAdsIndex >= this.TopVideoGroup)
                {
                    this.RequestVideoAdsTimes = 4f;
                }
            }
            // The countdown starts in the same frame as the request; reaching exactly 0 counts as
            // a failed load.
            if (this.RequestVideoAdsTimes > 0f)
            {
                this.RequestVideoAdsTimes = Mathf.Max(0f, this.RequestVideoAdsTimes - Time.deltaTime);
            }
            else if (this.RequestVideoAdsTimes == 0f)
            {
                this.NoVideoAdsLoad();
            }
        }
    }

    private string[] GetVideoIds()
    {
        return SDKContent.Facebookads_VideoId;
    }

    public void GoRequestLowVideoAds()
    {
        // Resumes without resetting the indexes; after a stop at index 2 they differ (1 and 2), so
        // the next frame requests the id at index 2.
        this.bPlayVideoAds = true;
    }

    private void VideoAdsReady()
    {
        if (this.bPlayVideoAds)
        {
            // Clearing the flag stops the countdown, and NoVideoAdsLoad ignores any later call for
            // this attempt.
            this.bPlayVideoAds = false;
            SDKobj.instance.ShowVideoAds(1);
        }
    }

    private void NoVideoAdsLoad()
    {
        // A call after the attempt has ended does nothing.
        if (this.bPlayVideoAds)
        {
            this.RequestVideoAdsTimes = UFacebookAds.NoneTime;
            this.bPlayVideoAds = false;
            if (this.rewardedVideoAd != null)
            {
                this.rewardedVideoAd.Dispose();
            }
            // With four ids: failing index 1 gives 2, equal to TopVideoGroup, and stops with
            // FBNoTopVideoAds; failing index 3 gives 4, the length, and stops with
            // FBNoLowVideoAds; otherwise the flag is set again and the next frame requests the new
            // index.
            this.VideoAdsIndex++;
            if (this.VideoAdsIndex == this.TopVideoGroup)
            {
                SDKobj.instance.FBNoTopVideoAds();
            }
            else if (this.VideoAdsIndex == this.GetVideoIds().Length)
            {
                SDKobj.instance.FBNoLowVideoAds();
            }
            else
            {
                this.bPlayVideoAds = true;
            }
        }
    }

    public void PlayVideoAds()
    {
        this.bPlayVideoAds = true;
        // LastVideoAdsIndex -1 forces a fresh request for index 0, and NoneTime clears any
        // leftover countdown.
        this.LastVideoAdsIndex = -1;
        this.VideoAdsIndex = 0;
        this.RequestVideoAdsTimes = UFacebookAds.NoneTime;
    }

    public void LoadRewardedVideo(string Adsid)
    {
        this.statusLabel = "Loading rewardedVideo ad...";
        AudienceNetwork.RewardData rewardData = new AudienceNetwork.RewardData();
        rewardData.UserId = "USER_ID";
        rewardData.Currency = "REWARD_ID";
        // A new ad object is made for each id and registered on this GameObject; all callbacks are
        // attached before LoadAd starts the request.
        this.rewardedVideoAd = new AudienceNetwork.RewardedVideoAd(Adsid, rewardData);
        this.rewardedVideoAd.Register(base.gameObject);
        this.rewardedVideoAd.RewardedVideoAdDidLoad = delegate
        {
            Debug.Log("RewardedVideo ad loaded.");
            this.isVideoLoad = true;
            this.didClose = false;
            this.statusLabel = "Ad loaded. Click show to present!";
            this.VideoAdsReady();
        };
        this.rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error)
        {
            Debug.Log("RewardedVideo ad failed to load with error =" + error + "\n index = " + this.VideoAdsIndex);
            this.statusLabel = "RewardedVideo ad failed to load. Check console for details.";
            this.NoVideoAdsLoad();
        };
        this.rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate
        {
            Debug.Log("RewardedVideo ad logged impression.");
            // SDKobj hears of success when the impression is logged, not when the reward is
            // validated.
            SDKobj.instance.ShowVideoSuccess(1);
        };
        this.rewardedVideoAd.RewardedVideoAdDidClick = delegate
        {
            Debug.Log("RewardedVideo ad clicked.");
        };
        this.rewardedVideoAd.RewardedVideoAdDidSucceed = delegate
        {
            Debug.Log("Rewarded video ad validated by server");
        };
        this.rewardedVideoAd.RewardedVideoAdDidFail = delegate
        {
            Debug.Log("Rewarded video ad not validated, or no response from server");
        };
        this.rewardedVideoAd.RewardedVideoAdDidClose = delegate
        {
            Debug.Log("Rewarded video ad did close.");
            this.didClose = true;
            if (this.rewardedVideoAd != null)
            {
                // The closed ad is disposed and not reused; the next attempt creates a new object.
                this.rewardedVideoAd.Dispose();
            }
        };
        this.rewardedVideoAd.rewardedVideoAdActivityDestroyed = delegate ()
        {
            if (!this.didClose)
            {
                Debug.Log("Rewarded video activity destroyed without being closed first.");
                Debug.Log("Game should resume. User should not get a reward.");
            }
        };
        this.rewardedVideoAd.LoadAd();
    }

    public void ShowRewardedVideo()
    {
        if (this.isVideoLoad)
        {
            this.rewardedVideoAd.Show();
            // Cleared on show so the load rule can send requests again on the next attempt.
            this.isVideoLoad = false;
            this.statusLabel = string.Empty;
        }
        else
        {
            this.statusLabel = "Ad not loaded. Click load to request an ad.";
        }
    }

    private void Update()
    {
        this.LoadRewardedVideoRule();
    }
}
