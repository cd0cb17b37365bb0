// Stand-in for the Immersv video-ad SDK (outside package): init succeeds at once, LoadAd makes an ad ready (at once, or when the host delivers it), StartAd reports it watched; no network.
using System;

namespace Immersv
{
    public static class ImmersvSDK
    {
        public static bool IsInit { get; private set; }
        public static ImmersvAds Ads { get; private set; } = new ImmersvAds();
        public static event Action OnInitSuccess;
        public static event Action<string> OnInitFailure;
        /// <summary>Host side: while set, a loading ad arrives only when the host calls DeliverAd, as over a slow network.</summary>
        public static bool HoldAds;

        public static void Init(string appId)
        {
            IsInit = true;
            OnInitSuccess?.Invoke();
        }

        /// <summary>Host side: forgets the init, the ad and every handler, as for a fresh app.</summary>
        public static void Reset()
        {
            IsInit = false;
            Ads = new ImmersvAds();
            OnInitSuccess = null;
            OnInitFailure = null;
            HoldAds = false;
        }

        /// <summary>Host side: the ad that LoadAd left loading arrives and is ready.</summary>
        public static void DeliverAd() { Ads.Arrive(); }
    }

    public sealed class ImmersvAds
    {
        public bool IsAdReady { get; private set; }
        bool loading;
        public event Action OnAdReady;
        public event Action<AdViewResult> OnAdComplete;
        public event Action<string> OnAdError;

        public void LoadAd(string placementId)
        {
            if (!ImmersvSDK.IsInit) { OnAdError?.Invoke("The SDK is not initialised."); return; }
            loading = true;
            if (!ImmersvSDK.HoldAds) Arrive();
        }

        internal void Arrive()
        {
            if (!loading) return;
            loading = false;
            IsAdReady = true;
            OnAdReady?.Invoke();
        }

        // Plays the ready ad to its end at once.
        public void StartAd()
        {
            if (!IsAdReady) { OnAdError?.Invoke("No ad is ready."); return; }
            IsAdReady = false;
            OnAdComplete?.Invoke(new AdViewResult(true));
        }
    }

    public sealed class AdViewResult
    {
        public bool Completed { get; private set; }
        public AdViewResult(bool completed) { Completed = completed; }
    }
}
