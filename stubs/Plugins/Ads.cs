// Stand-in for the ad mediation SDK (CrimsonPlugins.Internal.Ads over Supersonic/ironSource): requested ads load after a short time; a ready reward ad plays and reports whether it was watched to the end; mediation events go to the ISCrimsonEvents object.
using System;
using UnityEngine;

namespace CrimsonPlugins.Internal.Ads
{
    public interface IAdEvents
    {
        void InitSdk(string appKey, string userId);
        bool IsFullScreenAdLoaded();
        void RequestInterstitial();
        bool IsBannerLoaded();
        void RequestBanner();
    }

    public interface IRewardAd
    {
        bool IsReady { get; }
        void InitializeAndRequest(string adUnitId);
        // Plays the ready ad; onFinished(true) when it was watched to the end.
        void Show(string placement, Action<bool> onFinished);
    }

    public class SuperSonicObject : MonoBehaviour, IAdEvents
    {
        // Seconds of game time an ad takes to load.
        private const float LoadTime = 1f;

        private bool interstitialLoaded;
        private bool bannerLoaded;

        public void InitSdk(string appKey, string userId)
        {
            Debug.Log("SuperSonic init, app key " + appKey + ", user " + (userId ?? "(none)"));
            RequestInterstitial();
        }

        public bool IsFullScreenAdLoaded()
        {
            return interstitialLoaded;
        }

        public void RequestInterstitial()
        {
            if (!interstitialLoaded && !IsInvoking("InterstitialLoaded"))
            {
                Invoke("InterstitialLoaded", LoadTime);
            }
        }

        public bool IsBannerLoaded()
        {
            return bannerLoaded;
        }

        public void RequestBanner()
        {
            if (!bannerLoaded && !IsInvoking("BannerLoaded"))
            {
                Invoke("BannerLoaded", LoadTime);
            }
        }

        private void InterstitialLoaded()
        {
            interstitialLoaded = true;
        }

        private void BannerLoaded()
        {
            bannerLoaded = true;
        }
    }

    public class SuperSonicRewardAd : MonoBehaviour, IRewardAd
    {
        // Whether the player watches a shown reward ad to the end; a test may close it early.
        public static bool WatchedToEnd = true;

        private const float LoadTime = 1f;
        // Seconds of game time the ad plays.
        public const float PlayTime = 2f;

        private string adUnitId;
        private bool playing;
        private Action<bool> onFinished;

        // The mediated network this stand-in plays its ads from.
        private const string Network = "AdMob";

        public bool IsReady { get; private set; }

        public void InitializeAndRequest(string adUnitId)
        {
            this.adUnitId = adUnitId;
            if (!IsReady && !IsInvoking("AdLoaded"))
            {
                Invoke("AdLoaded", LoadTime);
            }
        }

        /// <summary>
        /// Without a ready ad the callback still comes, on a later frame, as not watched.
        /// </summary>
        public void Show(string placement, Action<bool> onFinished)
        {
            this.onFinished = onFinished;
            playing = IsReady;
            IsReady = false;
            Debug.Log("SuperSonic reward ad " + (playing ? "playing" : "not ready") + ", placement " + (placement ?? "(default)"));
            if (playing)
            {
                SendMediationEvent("OnRewardShow", Network);
            }
            Invoke("AdEnded", playing ? PlayTime : 0f);
        }

        private void AdLoaded()
        {
            IsReady = true;
            SendMediationEvent("OnRewardStatus", Network + "||1||0");
        }

        /// <summary>
        /// The native SDK reports each mediation event to the scene object named ISCrimsonEvents, as
        /// UnitySendMessage does: fields joined by "||".
        /// </summary>
        private static void SendMediationEvent(string method, string fields)
        {
            GameObject receiver = GameObject.Find("ISCrimsonEvents");
            if (receiver != null)
            {
                receiver.transform.SendMessage(method, fields, SendMessageOptions.DontRequireReceiver);
            }
        }

        private void AdEnded()
        {
            bool watched = playing && WatchedToEnd;
            if (watched)
            {
                SendMediationEvent("OnRewardVideoRewarded", Network);
            }
            if (playing)
            {
                SendMediationEvent("OnRewardClosed", Network);
            }
            playing = false;
            Action<bool> finished = onFinished;
            onFinished = null;
            // The next ad starts loading as soon as this one closes.
            InitializeAndRequest(adUnitId);
            if (finished != null)
            {
                finished(watched);
            }
        }
    }
}
