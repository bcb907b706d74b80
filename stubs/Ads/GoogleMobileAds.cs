// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): no network; every request loads at
// once, a banner shows and hides, a shown interstitial closes, a shown rewarded video rewards and then
// closes. Each ad shown writes one line to the console ("[ad] ... shown").
// AdFailedToLoadEventArgs comes from the plugin file src/GoogleMobileAds/Api/AdFailedToLoadEventArgs.cs.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs
    {
    }

    /// <summary>Raises an ad event, dropping handlers whose engine object has been destroyed
    /// (a manager from an earlier scene still subscribed to the shared rewarded video).</summary>
    static class AdEvents
    {
        public static void Raise<T>(ref EventHandler<T> handlers, object sender, T args)
        {
            if (handlers == null) return;
            foreach (EventHandler<T> h in handlers.GetInvocationList())
            {
                if (h.Target is UnityEngine.Object o && o == null) { handlers -= h; continue; }
                h(sender, args);
            }
        }
    }

    public class BannerView
    {
        bool loaded, shown;
        public event EventHandler<EventArgs> OnAdLoaded;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request) { loaded = true; AdEvents.Raise(ref OnAdLoaded, this, EventArgs.Empty); }

        public void Show()
        {
            if (!loaded || shown) return;
            shown = true;
            Console.WriteLine("[ad] banner shown");
        }

        public void Hide()
        {
            if (!shown) return;
            shown = false;
            Console.WriteLine("[ad] banner hidden");
        }
    }

    public class InterstitialAd
    {
        bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            loaded = true;
            AdEvents.Raise(ref OnAdLoaded, this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded && !destroyed; }

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Console.WriteLine("[ad] interstitial shown");
            AdEvents.Raise(ref OnAdClosed, this, EventArgs.Empty);
        }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; AdEvents.Raise(ref OnAdLoaded, this, EventArgs.Empty); }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ad] rewarded video shown");
            AdEvents.Raise(ref OnAdRewarded, this, new Reward());
            AdEvents.Raise(ref OnAdClosed, this, EventArgs.Empty);
        }
    }
}
