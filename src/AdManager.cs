using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Singleton that requests and shows interstitial and rewarded video ads. It keeps its object
/// across scene loads.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager Instance;
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private bool interstitialLoading;
    public RewardBasedVideoAd rewardBasedVideo;
    private AdRequest request;
    public FirebaseRemoteControlInit FirebaseRC;

    private long adsDelay;

    private long adsDelayFirstStart;


#if UNITY_IOS
    private string adUnitIdInterstitial = "YOUR_INTERSTITIAL_IOS_0_AD_UNIT_ID";
    private string adUnitIdRewarded = "YOUR_REWARDED_IOS_0_AD_UNIT_ID";
#else
    private string adUnitIdInterstitial = "YOUR_INTERSTITIAL_ANDROID_0_AD_UNIT_ID";
    private string adUnitIdRewarded = "YOUR_REWARDED_ANDROID_0_AD_UNIT_ID";
#endif

    public UnityAction AdClosedEvent;

    private IEnumerator delayedAd;


    private AdRewardsEnum reward;

    private string INTERSTITIAL_ANDROID_0 = "YOUR_INTERSTITIAL_ANDROID_0_AD_UNIT_ID";
    private string REWARDED_ANDROID_0 = "YOUR_REWARDED_ANDROID_0_AD_UNIT_ID";

    private string INTERSTITIAL_IOS_0 = "YOUR_INTERSTITIAL_IOS_0_AD_UNIT_ID";
    private string REWARDED_IOS_0 = "YOUR_REWARDED_IOS_0_AD_UNIT_ID";

    private string INTERSTITIAL_ANDROID_1 = "YOUR_INTERSTITIAL_ANDROID_1_AD_UNIT_ID";
    private string REWARDED_ANDROID_1 = "YOUR_REWARDED_ANDROID_1_AD_UNIT_ID";

    private string INTERSTITIAL_IOS_1 = "YOUR_INTERSTITIAL_IOS_1_AD_UNIT_ID";
    private string REWARDED_IOS_1 = "YOUR_REWARDED_IOS_1_AD_UNIT_ID";

    /// <summary>
    /// Region codes that make ad requests ask for non-personalized ads (npa "1"). The match is an
    /// exact string compare against PreciseLocale.GetRegion().
    /// </summary>
    private string[] GDPRRegions = new string[] { "BE", "GR", "LT", "PT", "BG", "ES", "LU", "RO", "CZ", "FR", "HU",
                                "SI", "DK", "HR", "MT", "SK", "DE", "IT", "NL", "FI", "EE", "CY", "AT", "SE",
                                "IE", "LV", "PL", "GB", "CH", "NO", "IS", "LI"};

    /// <summary>
    /// True only once a rewarded video has finished loading. rewardBasedVideo is assigned in Start,
    /// so reading this before Start has run fails on a null reference.
    /// </summary>
    public bool willShowRewardedAd
    {
        get { return rewardBasedVideo.IsLoaded(); }
    }


    private void Awake()
    {
        // The first instance becomes Instance; any later copy destroys its own GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this);
    }

    public void OnGameOver()
    {
    }

    private void Start()
    {
        FirebaseRC.FetchCompleteSuccess += OnFetchCompleteSuccess;
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdRewarded += OnAdRewarded;
        rewardBasedVideo.OnAdClosed += OnAdClosed;

        RequestRewardBasedVideo();
    }

    public void RequestRewardBasedVideo()
    {
        Debug.Log("AdManager Request rewarded ad");

        var rewardedRequest = new AdRequest.Builder()
            .AddKeyword("game").AddKeyword("games").AddKeyword("puzzle")
            .AddExtra("npa", GetNPAValue())
            .Build();


        rewardBasedVideo.LoadAd(rewardedRequest, adUnitIdRewarded);
    }

    private void OnFetchCompleteSuccess()
    {
        // Unity calls made in reaction to the fetch go through the main-thread dispatcher as a
        // coroutine.
        UnityMainThreadDispatcher.Instance().Enqueue(OnFetchCompleteCoroutine());
    }

    private IEnumerator OnFetchCompleteCoroutine()
    {
        yield return null;

        if (!SaveManager.Instance.NoAds)
        {
            SetAdIds();

            // Both delays are seconds, compared with Time.realtimeSinceStartup. Until the first
            // fetch they are 0, so any time after launch passes the gate.
            adsDelay = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("adsDelay").LongValue;
            adsDelayFirstStart = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("adsDelayFirstStart").LongValue;

            CheckAndRequest();
        }
    }

    public void OnPurchaseFinished()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
            bannerView.Destroy();
        }
    }

    /// <summary>
    /// Returns true only when ads are allowed, the delay has passed and an interstitial is already
    /// loaded. Loading is asynchronous, so the call that issues a request usually returns false and
    /// a later call finds the ad ready. Example: with adsDelay 60, no interstitial is requested
    /// during the first 60 s of real time.
    /// </summary>
    public bool CheckAndRequest()
    {
        Debug.Log("AdManager Check And Request");

        if (SaveManager.Instance.NoAds)
        {
            return false;
        }
        else if (!SaveManager.Instance.FirstStart && Time.realtimeSinceStartup > adsDelay ||
                 SaveManager.Instance.FirstStart && Time.realtimeSinceStartup > adsDelayFirstStart)
        {
            if (interstitial == null || !interstitial.IsLoaded() && !interstitialLoading) RequestInterstitial();
            return interstitial != null && interstitial.IsLoaded();
        }

        return false;
    }

    private void SetAdIds()
    {
        Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();

        // ad_frequency is a percentage. random is 1..100 because the int upper bound is exclusive.
        // Example: 30 sends about 30% of sessions to set 0 and the rest to set 1. A value of 0 or
        // less always picks set 1; 100 or more always picks set 0.
        double value = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("ad_frequency").DoubleValue;
        int random = UnityEngine.Random.Range(1, 101);

        int val = Convert.ToInt32(value);
        if (random <= val)
        {
#if UNITY_IOS
            adUnitIdInterstitial = INTERSTITIAL_IOS_0;
            adUnitIdRewarded = REWARDED_IOS_0;
#else
            adUnitIdInterstitial = INTERSTITIAL_ANDROID_0;
            adUnitIdRewarded = REWARDED_ANDROID_0;
#endif
        }
        else
        {
#if UNITY_IOS
            adUnitIdInterstitial = INTERSTITIAL_IOS_1;
            adUnitIdRewarded = REWARDED_IOS_1;
#else
            adUnitIdInterstitial = INTERSTITIAL_ANDROID_1;
            adUnitIdRewarded = REWARDED_ANDROID_1;
#endif
        }
    }

    private void RequestInterstitial()
    {
        Debug.Log("AdManager Request interstitial");

        // Each request destroys the previous InterstitialAd and builds a new one, and the handlers
        // are attached only to that object.
        if (interstitial != null)
            interstitial.Destroy();
        interstitial = new InterstitialAd(adUnitIdInterstitial);
        interstitialLoading = true;

        request = new AdRequest.Builder()
            .AddKeyword("game").AddKeyword("games").AddKeyword("puzzle")
            .AddExtra("npa", GetNPAValue())
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .Build();

        interstitial.OnAdClosed += HandleAdClosed;
        interstitial.OnAdLoaded += HandleAdLoaded;
        interstitial.OnAdFailedToLoad += HandleAdFailedToLoad;

        if (!interstitial.IsLoaded()) interstitial.LoadAd(request);
    }

    public void ShowInterstitialWithDelay(float delay)
    {
        // Only one delayed show can be pending; a new call restarts the timer.
        if (delayedAd != null)
            StopCoroutine(delayedAd);

        delayedAd = ShowInterstitial(delay);
        StartCoroutine(delayedAd);
    }

    private IEnumerator ShowInterstitial(float delay)
    {
        yield return new WaitForSeconds(delay);

        Debug.Log("AdManager Show interstitial");
        // If no ad is loaded when the delay ends, nothing is shown and nothing new is requested.
        if (interstitial != null && interstitial.IsLoaded())
        {
            try
            {
                Debug.Log("AdManager Show interstitial interstitial.Show");
                interstitial.Show();
            }
            catch (Exception)
            {
                Debug.LogError("Ads crashed");
            }

            Debug.Log("Here is the interstitial ad!");
        }
    }

    private void HandleAdClosed(object obj, EventArgs args)
    {
        if (AdClosedEvent != null) AdClosedEvent();
    }

    private void HandleAdLoaded(object obj, EventArgs args)
    {
        interstitialLoading = false;
    }

    private void HandleAdFailedToLoad(object obj, EventArgs args)
    {
        interstitialLoading = false;
        Debug.Log("AdManager Ad Failed To Load");
    }

    private void OnDestroy()
    {
        if (interstitial != null)
        {
            interstitial.OnAdClosed -= HandleAdClosed;
        }

        if (delayedAd != null)
            StopCoroutine(delayedAd);

        if (FirebaseRC != null)
        {
            FirebaseRC.FetchCompleteSuccess -= OnFetchCompleteSuccess;
        }
    }

    /// <summary>
    /// Waits 1 s before granting the reward.
    /// </summary>
    private IEnumerator GetReward(AdRewardsEnum reward)
    {
        yield return new WaitForSeconds(1f);

        if (reward == AdRewardsEnum.Illuminator)
        {
            GameManager.instance.cube.PickUpIlluminator();
            GameManager.instance.cube.PickUpBooster();

            Firebase.Analytics.FirebaseAnalytics.LogEvent("Ads", "Reward", "ad");            
        }
        else if(reward == AdRewardsEnum.Resurect)
            UIManager.instance.OnResurrect();
    }

    private string GetNPAValue()
    {
        string region = PreciseLocale.GetRegion();
        return Array.Exists(GDPRRegions, (string element) => element == region) ? "1" : "0";
    }

    private void OnAdRewarded(object sender, Reward e)
    {
        // Every completed rewarded video grants Resurect.
        StartCoroutine(GetReward(AdRewardsEnum.Resurect));
    }

    private void OnAdClosed(object sender, EventArgs args)
    {
        // Requests the next rewarded video as soon as one closes, so willShowRewardedAd can become
        // true again.
        if (!rewardBasedVideo.IsLoaded())
            RequestRewardBasedVideo();
    }

    private void HandleShowResult()
    {
        
    }
}
