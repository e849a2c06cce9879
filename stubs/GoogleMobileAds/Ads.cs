// Stand-in for the ads plug-in (no ad service can be reached here): a request loads at once and
// raises the loaded event, or the failed one while NoFill is set; an interstitial's Show raises its
// closed event. Each of these, and a Destroy, prints a line.
using System;
using UnityEngine;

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
        /// <summary>"banner" or "interstitial", as the printed lines name the ad.</summary>
        protected string Kind;

        public void LoadAd(AdRequest request)
        {
            Loaded = !AdRequest.NoFill;
            Debug.Log("[Ads] " + Kind + (Loaded ? " loaded" : " failed to load: no fill"));
            if (Loaded) { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); }
            else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public void Destroy()
        {
            Destroyed = true;
            Loaded = false;
            Debug.Log("[Ads] " + Kind + " destroyed");
        }
    }

    public class BannerView : AdBase
    {
        public AdPosition Position { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Position = position;
            Kind = "banner";
        }
    }

    public class InterstitialAd : AdBase
    {
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
            Kind = "interstitial";
        }

        public bool IsLoaded() { return Loaded; }

        /// <summary>The player sees the ad and closes it.</summary>
        public void Show()
        {
            if (!Loaded) return;
            Loaded = false;
            Debug.Log("[Ads] interstitial shown");
            Debug.Log("[Ads] interstitial closed");
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
