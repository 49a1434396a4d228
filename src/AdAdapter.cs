using System;
using UnityEngine;
using CrimsonPlugins.Internal.Ads;

public class AdAdapter : MonoBehaviour
{
    [SerializeField] string ironSource_Android;
    [SerializeField] string ironSource_Ios;

    [HideInInspector]
    public bool m_showAlways = false;

    public bool BannerActive = false;

    private bool m_isBannerShallShown = false;

    private string rewardAdsId;

    private IAdEvents m_adsInterface = null;
    private IRewardAd m_rewardAds = null;

    public bool SupportFullScreen { get { return true; } }
    public bool SupportBanner { get { return false; } }

    public Action<bool> OnBannerVisible = (a) => { };
    public Action OnIntersistialClosed = () => { };

    bool latchInRun = false;

    private void Awake()
    {
        padController = FindObjectOfType<PadController>();

        OnBannerVisible += OnBannerVisibleAction;

        if (!PlayerPrefs.HasKey("_adsFreeTime"))
        {
            PlayerPrefs.SetString("_adsFreeTime", System.DateTime.UtcNow.Ticks.ToString());
        }

        string appKey;
#if UNITY_ANDROID
        appKey = ironSource_Android;
        rewardAdsId = null;
#elif UNITY_IOS
        appKey = ironSource_Ios;
#else
        appKey = ironSource_Android;
        rewardAdsId = null;
#endif

        this.gameObject.AddComponent<SuperSonicObject>();
        this.gameObject.AddComponent<SuperSonicRewardAd>();
        m_adsInterface = GetComponent(typeof(IAdEvents)) as IAdEvents;
        m_adsInterface.InitSdk(appKey, null);

        m_rewardAds = GetComponent(typeof(IRewardAd)) as IRewardAd;

        GameManager.OnCrash += () =>
        {
            var distance = GameManager.CurrentDistance;
            var record = GameManager.RecordDistanceActualWorld;

            if (padController.PadCount() < 1
              && !latchInRun
              && IsRewardAdReady()
              && distance < record)
            {
                if (distance > 1000f
                  || distance > 200f
                  && (distance > record * 0.3f
                      || distance > record * 0.6f))
                {
                    latchInRun = true;
                    GameManager.OnContinueChance();
                    return;
                }
            }

            latchInRun = false;
            GameManager.OnGameOver();
        };

        InternalCascadeRequestRewardAd();

        Invoke("RequestInterstitial", 1f);
    }

    PadController padController;

    public void ShowBanner() { }

    public bool IsRewardAdReady()
    {
        return m_rewardAds != null && m_rewardAds.IsReady;
    }

    public void HideBanner()
    {
        Debug.LogError("Not Supported");
    }

    public void ShowRewardAds(string placement, Action<bool> onFinishCallback)
    {
        m_rewardAds.Show(placement, onFinishCallback);
    }

    public void RequestInterstitial()
    {
        if (m_adsInterface.IsFullScreenAdLoaded() == false)
        {
            m_adsInterface.RequestInterstitial();
        }
    }

    public void RequestBanner()
    {
        if (SupportBanner && m_adsInterface.IsBannerLoaded() == false)
        {
            m_adsInterface.RequestBanner();
        }
    }

    private bool IsTimeAllowShowFullAds()
    {
        long adsFreeTime = long.Parse(PlayerPrefs.GetString("_adsFreeTime", "0"));
        long adsShownTime = long.Parse(PlayerPrefs.GetString("_adsShownTime", "0"));

        TimeSpan timeFromInstall = new TimeSpan(DateTime.UtcNow.Ticks - adsFreeTime);
        TimeSpan lastTimeInter = new TimeSpan(DateTime.UtcNow.Ticks - adsShownTime);

        bool isFromInstallSufficited = timeFromInstall.TotalSeconds > Parameters.interstitialFromInstallTime;
        bool isLastShownSufficited = lastTimeInter.TotalSeconds > Parameters.interstitialBetweenTime;

        return (SupportFullScreen && isFromInstallSufficited && isLastShownSufficited) || m_showAlways;
    }

    public bool IsInterstitialReady()
    {
        return IsTimeAllowShowFullAds() && m_adsInterface != null && m_adsInterface.IsFullScreenAdLoaded();
    }

    public bool IsRewardInterstitialReady()
    {
        return m_adsInterface != null && m_adsInterface.IsFullScreenAdLoaded();
    }

    public void InternalCascadeRequestRewardAd()
    {
        m_rewardAds.InitializeAndRequest(rewardAdsId);
    }

    public bool InternalCascadeFullAdLoaded()
    {
        return m_adsInterface.IsFullScreenAdLoaded();
    }


    public bool ShowInterstitial()
    {
        return false;
    }

    public bool ShowRewardInterstitial()
    {
        return false;
    }

    public void BannerLoaded()
    {
        if (!m_isBannerShallShown)
        {
            HideBanner();
        }

        Debug.Log("xaz BannerLoaded(): " + m_isBannerShallShown);

        OnBannerVisible(m_isBannerShallShown);
    }

    private void AdsClosedCallback()
    {
        OnIntersistialClosed();

        RequestInterstitial();
    }

    private void OnBannerVisibleAction(bool visible)
    {
        BannerActive = visible;
    }
}
