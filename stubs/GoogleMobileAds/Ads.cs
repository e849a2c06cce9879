// Stand-in for the ads plug-in (no ad service can be reached here): a request loads at once and
// raises the loaded event, or the failed one while NoFill is set; an interstitial's Show raises its
// closed event.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        /// <summary>Stand-in switch for an ad server with nothing to serve; only tests set it.</summary>
        public static bool NoFill;

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public abstract class AdBase
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public string AdUnitId { get; protected set; }
        public bool Loaded { get; protected set; }
        public bool Destroyed { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Loaded = !AdRequest.NoFill;
            if (Loaded) { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); }
            else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public void Destroy() { Destroyed = true; Loaded = false; }
    }

    public class BannerView : AdBase
    {
        public AdPosition Position { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Position = position;
        }
    }

    public class InterstitialAd : AdBase
    {
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }

        public bool IsLoaded() { return Loaded; }

        /// <summary>The player sees the ad and closes it.</summary>
        public void Show()
        {
            if (!Loaded) return;
            Loaded = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
