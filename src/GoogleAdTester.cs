/*
 * Loads one interstitial and one rewarded video at startup, shows each only when it is ready, and
 * reloads each after it closes. Every load reuses the request field, which GetTestRequest rebuilds
 * as a plain request. A failed rewarded load is logged and retried. A finished rewarded video asks
 * the StateManager found in Awake to grant a life, and Awake runs before Start issues any load.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdTester : MonoBehaviour {

    private AdRequest request;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardedVideo;
    private StateManager stateManager;

    private string interstitialID, rewardedVidID;

    private void Awake()
    {
        stateManager = GameObject.Find("GameStateManager").GetComponent<StateManager>();
    }
    // Use this for initialization
    public void Start ()
    {     
        RequestInterstitial();
        RequestRewardedVideo();
    }

    private void GetTestRequest()
    {
        request = new AdRequest.Builder().Build();
    }

    public void RequestInterstitial()
    {
        // On any other platform the ID keeps its previous value, which is null before the first
        // call.
        if(Application.platform == RuntimePlatform.Android)
        {
            interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        }

        interstitial = new InterstitialAd(interstitialID);
        GetTestRequest();

        interstitial.LoadAd(request);
        interstitial.OnAdClosed += LoadNewInterstitial;
    }

    public void RequestRewardedVideo()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            rewardedVidID = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            rewardedVidID = "YOUR_IOS_REWARDED_AD_UNIT_ID";
        }

        // RewardBasedVideoAd.Instance is one shared object, so the unit ID is passed with each
        // load instead of at construction.
        rewardedVideo = RewardBasedVideoAd.Instance;
        GetTestRequest();

        rewardedVideo.LoadAd(request, rewardedVidID);
        rewardedVideo.OnAdFailedToLoad += FailedLoad;
        rewardedVideo.OnAdClosed += LoadNewRewardedVideo;
        rewardedVideo.OnAdRewarded += RewardUser;

    }

    public void ShowInterstitial()
    {
        // A call made before the ad has loaded does nothing and is not queued.
        if(interstitial.IsLoaded())
        {
            interstitial.Show();
        }
      
    }

    public void ShowRewardedVideo()
    {
        if (rewardedVideo.IsLoaded())
        {
            rewardedVideo.Show();
        }
    }

    public void LoadNewInterstitial(object sender, System.EventArgs args)
    {
        interstitial.LoadAd(request);
    }

    public void LoadNewRewardedVideo(object sender, System.EventArgs args)
    {
        rewardedVideo.LoadAd(request, rewardedVidID);
    }

    public void FailedLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.LogError(args.Message);
        // Retries at once with the same request and ID, and again after each further failure.
        rewardedVideo.LoadAd(request, rewardedVidID);
    }

    public void RewardUser(object sender, Reward args)
    {
        stateManager.GainLifeFromAd();
    }

    // The rewarded video is shared across scenes: this scene's handlers go with it
    private void OnDestroy()
    {
        RewardBasedVideoAd.Instance.OnAdFailedToLoad -= FailedLoad;
        RewardBasedVideoAd.Instance.OnAdClosed -= LoadNewRewardedVideo;
        RewardBasedVideoAd.Instance.OnAdRewarded -= RewardUser;
    }
}
