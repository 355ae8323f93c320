/*
 * Wraps the Google Mobile Ads SDK for banner, interstitial and rewarded video ads. Start picks one
 * ID set from the serialized m_adInfos array and initializes the SDK with its app ID. It uses
 * index 1 when the game manager's build flag is set and 0 otherwise, so Start must run before any
 * ad is requested. Interstitial and rewarded requests load an ad, show it as soon as it loads, and
 * report a Result to the caller when the ad closes or fails to load. The banner is rebuilt each
 * time it is shown and only hidden when turned off.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using System.Collections;

public class GoogleAdsManager : MonoBehaviour
{
    /// <summary>
    /// Outcome handed to ad callbacks. m_success is true when a shown ad was closed and false when
    /// loading failed. m_click is set when the user left the app through the ad, and m_rewared is
    /// set only by the rewarded video's reward event.
    /// </summary>
    public class Result
    {
        public bool m_success;
        public bool m_click;
        public bool m_rewared;

        public override string ToString()
        {
            return string.Format("success:{0} click:{1} rewared:{2}", m_success, m_click, m_rewared);
        }
    }

    [Serializable]
    class AdInfo
    {
        public string appID;
        public string admobBannderID;
        public string admobInterstitialID;
        public string admobRewardedVideoID;
    }

    /// <summary>
    /// Active ID set, copied from m_adInfos in Start and empty until then.
    /// </summary>
    private string m_appID;
    private string m_admobBannderID;
    private string m_admobInterstitialID;
    private string m_admobRewardedVideoID;
    /// <summary>
    /// Needs at least one entry, and at least two when the build flag is set, or Start indexes past
    /// the end.
    /// </summary>
    [SerializeField]
    private AdInfo[] m_adInfos;
    private BannerView m_bannerView;
    /// <summary>
    /// SDK singleton fetched on the first rewarded request; its handlers are attached only then, so
    /// repeat requests do not stack duplicate handlers.
    /// </summary>
    private RewardBasedVideoAd m_rewardBasedVideo;
    /// <summary>
    /// Handlers read the pending callback and result from these fields rather than from captured
    /// locals, so a new request replaces any earlier pending one.
    /// </summary>
    private Action<Result> m_rewardAdCallback;
    private Result m_rewardResult;

    // Use this for initialization
    void Start()
    {
        var idx = SYVIRIO.Singleton<GameMgr>.Instance.BUILD_FOR_FENVOVO ? 1 : 0; 
        m_appID = m_adInfos[idx].appID;
        m_admobBannderID = m_adInfos[idx].admobBannderID;
        m_admobInterstitialID = m_adInfos[idx].admobInterstitialID;
        m_admobRewardedVideoID = m_adInfos[idx].admobRewardedVideoID;

        MobileAds.Initialize(m_appID);
    }

    /// <summary>
    /// 광고 요청 Request를 만듬 (수정불필요)
    /// </summary>
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    /// <summary>
    /// 배너 광고 출력 요청
    /// </summary>
    void RequestBanner(AdPosition position)
    {
        // The view is created fresh on each call, replacing the previous reference; SmartBanner
        // sizes it to the screen width.
        m_bannerView = new BannerView(m_admobBannderID, AdSize.SmartBanner, position);

        m_bannerView.OnAdClosed += (s, e) =>
        {
        };
        m_bannerView.OnAdFailedToLoad += (s, e) =>
        {

        };
        m_bannerView.OnAdLeavingApplication += (s, e) =>
        {
        };
        m_bannerView.OnAdLoaded += (s, e) =>
        {
        };
        m_bannerView.OnAdOpening += (s, e) =>
        {
        };

        m_bannerView.LoadAd(CreateAdRequest());
    }

    void RequestInterstitial(Action<Result> callback)
    {
        // One Result per interstitial, captured by the handlers below so overlapping requests each
        // report their own outcome.
        Result result = new Result();

        InterstitialAd interstitial = new InterstitialAd(m_admobInterstitialID);
        interstitial.OnAdClosed += (s, e) =>
        {
            result.m_success = true;
            callback.Invoke(result);
            // Destroyed after reporting, ending this request's ad object.
            interstitial.Destroy();
        };
        interstitial.OnAdFailedToLoad += (s, e) =>
        {
            result.m_success = false;
            callback.Invoke(result);
            interstitial.Destroy();
        };
        interstitial.OnAdLeavingApplication += (s, e) =>
        {
            result.m_click = true;
        };
        interstitial.OnAdLoaded += (s, e) =>
        {
            // Showing inside the load handler means callers never need a separate show step.
            interstitial.Show();
        };
        interstitial.OnAdOpening += (s, e) =>
        {
        };

        interstitial.LoadAd(CreateAdRequest());
    }

    void RequestRewardBasedVideo(Action<Result> callback)
    {
        m_rewardAdCallback = callback;

        m_rewardResult = new Result();

        if (m_rewardBasedVideo == null)
        {
            m_rewardBasedVideo = RewardBasedVideoAd.Instance;

            m_rewardBasedVideo.OnAdClosed += (s, e) =>
            {
                m_rewardResult.m_success = true;
                m_rewardAdCallback.Invoke(m_rewardResult);
                // Cleared after invoking so the callback runs once per request.
                m_rewardAdCallback = null;
            };
            m_rewardBasedVideo.OnAdFailedToLoad += (s, e) =>
            {
                m_rewardResult.m_success = false;
                m_rewardAdCallback.Invoke(m_rewardResult);
                m_rewardAdCallback = null;
            };
            m_rewardBasedVideo.OnAdLeavingApplication += (s, e) =>
            {
                m_rewardResult.m_click = true;
            };
            m_rewardBasedVideo.OnAdLoaded += (s, e) =>
            {
                m_rewardBasedVideo.Show();
            };
            m_rewardBasedVideo.OnAdOpening += (s, e) =>
            {
            };
            m_rewardBasedVideo.OnAdRewarded += (s, e) =>
            {
                m_rewardResult.m_rewared = true;
            };
        }

        // The ad unit ID is passed on every load, unlike the interstitial, which binds it in its
        // constructor.
        m_rewardBasedVideo.LoadAd(CreateAdRequest(), m_admobRewardedVideoID);
    }

    private IEnumerator CoWait(Action callback)
    {
        // Runs the callback after a five-second delay when started as a coroutine.
        yield return new WaitForSeconds(5);
        callback();
    }

    public void SetActiveBanner(AdPosition position, bool b)
    {
        if (b)
        {
            // The old banner is destroyed before a new one is requested, so only one BannerView is
            // kept.
            if (m_bannerView != null)
            {
                m_bannerView.Destroy();
            }

            RequestBanner(position);
            m_bannerView.Show();
        }
        else
        {
            if (m_bannerView != null)
            {
                // Hiding keeps the view; a later true call destroys it and builds a new one.
                m_bannerView.Hide();
            }
        }
    }

    public void ShowInterstitial(Action<Result> callback)
    {
        RequestInterstitial(callback);
    }

    public void ShowRewardedVideo(Action<Result> callback)
    {
        RequestRewardBasedVideo(callback);
    }
}
