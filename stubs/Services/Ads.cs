// Stand-in for the interstitial-ad network's SDK: no ad is ever loaded. A load request reports
// OnAdFailedToLoad on the next frame, as the network's answer would come later, and Show displays
// nothing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        private readonly string _adUnitId;

        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { _adUnitId = adUnitId; }

        public bool IsLoaded() { return false; }

        public void LoadAd(AdRequest request)
        {
            Engine.Post(() =>
            {
                Engine.Report("ad", "no interstitial loaded for " + _adUnitId);
                OnAdFailedToLoad?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Show() { Engine.Report("ad", "no interstitial to show"); }

        public void Destroy() { }
    }
}
