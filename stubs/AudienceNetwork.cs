// Stand-in for the Facebook Audience Network SDK (AudienceNetwork): no ad server. A load fills on the
// next frame unless NoFill is set (tests set it); Show raises impression, server validation and close,
// in that order. The ad pays nothing itself.
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBRewardedVideoAdBridgeCallback();

    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    public sealed class RewardData
    {
        public string UserId { get; set; }

        public string Currency { get; set; }
    }

    public sealed class RewardedVideoAd
    {
        /// <summary>While set, loads fail with "No fill".</summary>
        public static bool NoFill;

        readonly string placementId;
        GameObject owner;
        bool loaded, disposed;

        public RewardedVideoAd(string placementId, RewardData rewardData) { this.placementId = placementId; }

        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad { get; set; }
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdWillLogImpression { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClick { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidSucceed { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidFail { get; set; }
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClose { get; set; }
        public FBRewardedVideoAdBridgeCallback rewardedVideoAdActivityDestroyed { get; set; }

        /// <summary>Ties the ad's callbacks to an object of the scene: none arrive once it is destroyed.</summary>
        public void Register(GameObject gameObject) { owner = gameObject; }

        public void LoadAd()
        {
            Debug.Log("[Audience Network] load rewarded video " + placementId);
            Engine.RunNextFrame(() =>
            {
                if (disposed || (owner is object && owner == null)) return;
                if (NoFill) RewardedVideoAdDidFailWithError?.Invoke("No fill");
                else
                {
                    loaded = true;
                    RewardedVideoAdDidLoad?.Invoke();
                }
            });
        }

        public bool Show()
        {
            if (!loaded || disposed) return false;
            loaded = false;
            Debug.Log("[Audience Network] rewarded video " + placementId + " plays to its end");
            RewardedVideoAdWillLogImpression?.Invoke();
            RewardedVideoAdDidSucceed?.Invoke();
            RewardedVideoAdDidClose?.Invoke();
            return true;
        }

        public void Dispose()
        {
            disposed = true;
            loaded = false;
        }
    }
}
