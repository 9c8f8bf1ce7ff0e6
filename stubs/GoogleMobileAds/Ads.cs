/*
 * Stand-in for the Google Mobile Ads plug-in (not the plug-in; no ads are fetched). A load with a
 * unit ID is ready at once; one with no unit ID fails, and the failure is raised on a later frame.
 * Show of a loaded ad logs it, raises OnAdRewarded for the rewarded video, then OnAdClosed; an ad
 * shows once per load.
 */
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; internal set; }
    }

    public class Reward : EventArgs { }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { unitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = unitId != null; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Ad: interstitial shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance = new RewardBasedVideoAd();
        bool loaded;

        public static RewardBasedVideoAd Instance { get { return instance; } }
        internal static void ResetInstance() { instance = new RewardBasedVideoAd(); }

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = adUnitId != null;
            if (!loaded)
                Engine.Later(() => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Ad failed to load: no ad unit ID" }));
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Ad: rewarded video shown");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }
}
