// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad server. A load fills on the next
// frame unless the ad type's NoFill switch is set (tests set it); Show raises the events in the SDK's
// order: opening, started, rewarded (videos), closed. The ads pay nothing themselves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum Gender { Male = 1 }

    public static class MobileAds
    {
        /// <summary>
        /// Only logs the call; the real SDK starts its native initialization here.
        /// </summary>
        public static void Initialize(string appId) { Debug.Log("[AdMob] Initialize(" + appId + ")"); }

        public static void SetiOSAppPauseOnBackground(bool pause) { Debug.Log("[AdMob] SetiOSAppPauseOnBackground(" + pause + ")"); }
    }

    public sealed class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        readonly string description;

        AdRequest(string description) { this.description = description; }

        public override string ToString() { return description; }

        public sealed class Builder
        {
            readonly List<string> parts = new List<string>();

            Builder Add(string part) { parts.Add(part); return this; }

            public Builder AddTestDevice(string deviceId) { return Add("testDevice=" + deviceId); }
            public Builder AddKeyword(string keyword) { return Add("keyword=" + keyword); }
            public Builder SetGender(Gender gender) { return Add("gender=" + gender); }
            public Builder SetBirthday(DateTime birthday) { return Add("birthday=" + birthday.ToString("yyyy-MM-dd")); }
            public Builder TagForChildDirectedTreatment(bool tag) { return Add("childDirected=" + tag); }
            public Builder AddExtra(string key, string value) { return Add(key + "=" + value); }

            public AdRequest Build() { return new AdRequest(string.Join(" ", parts)); }
        }
    }

    public sealed class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }

    public sealed class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public sealed class RewardBasedVideoAd
    {
        /// <summary>While set, loads fail with "No fill".</summary>
        public static bool NoFill;

        bool loaded;

        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        internal static void Reset()
        {
            Instance = new RewardBasedVideoAd();
            NoFill = false;
            InterstitialAd.NoFill = false;
            AudienceNetwork.RewardedVideoAd.NoFill = false;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Debug.Log("[AdMob] load rewarded video " + adUnitId + " (" + request + ")");
            Engine.RunNextFrame(() =>
            {
                if (NoFill) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                else
                {
                    loaded = true;
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[AdMob] rewarded video plays to its end");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // Every show pays a fixed reward of type "reward" and amount 1, whatever the ad unit
            // is set up to pay in the real SDK.
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public sealed class InterstitialAd
    {
        /// <summary>While set, loads fail with "No fill".</summary>
        public static bool NoFill;

        readonly string adUnitId;
        bool loaded, destroyed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[AdMob] load interstitial " + adUnitId);
            Engine.RunNextFrame(() =>
            {
                if (destroyed) return;
                if (NoFill) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                else
                {
                    loaded = true;
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[AdMob] interstitial " + adUnitId + " shown");
            // Opening and closed fire at once, with no wait for a user to dismiss the ad as in the
            // real SDK, and OnAdLeavingApplication is never raised here.
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
