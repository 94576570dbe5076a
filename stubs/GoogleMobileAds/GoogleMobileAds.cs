// Stand-in for the Google Mobile Ads SDK for Unity (GoogleMobileAds.Api: AdMob banners and interstitials): a
// plain ad service with no network. Loading prints what would be requested ("ads: admob ...").
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        /// <summary>The standard 320x50 banner.</summary>
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    /// <summary>A banner shows as soon as its ad is loaded.</summary>
    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            EngineLoop.Log("ads: admob banner shown " + adUnitId + " " + position);
        }
    }

    /// <summary>The game only loads it and listens to OnAdClosed; it never shows it, so nothing closes.</summary>
    public class InterstitialAd
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            EngineLoop.Log("ads: admob interstitial loaded " + adUnitId);
        }
    }
}
