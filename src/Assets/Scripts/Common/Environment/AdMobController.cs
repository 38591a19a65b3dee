/*
 * Wraps one interstitial ad from the Google Mobile Ads library behind IAdvertisementController. A
 * request builds a new ad, subscribes to its closed and failed-to-load events, and starts loading
 * it. Those two events are passed on to this class's own listeners with the ad's sender and
 * arguments. Show and destroy act on the most recently requested ad and do nothing before the
 * first request.
 */
using System;
using GoogleMobileAds.Api;

namespace Assets.Scripts.Common.Environment
{
    /// <summary>
    /// Interstitial ads of the GoogleAdMob network.
    /// </summary>
    public class AdMobController : IAdvertisementController
    {
        private const string INTERSTITIAL_ID = "interstitial";

        private InterstitialAd _interstitial;

        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdFailedToLoad;

        public void RequestInterstitial()
        {
            // Each request replaces the field, so only the newest ad can be shown or destroyed.
            _interstitial = new InterstitialAd(INTERSTITIAL_ID);
            _interstitial.OnAdClosed += OnAdClosed;
            _interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
            _interstitial.LoadAd(new AdRequest.Builder().Build());
        }

        private void OnAdClosed(object sender, EventArgs e)
        {
            if (AdClosed != null)
            {
                AdClosed(sender, e);
            }
        }

        private void OnAdFailedToLoad(object sender, EventArgs e)
        {
            if (AdFailedToLoad != null)
            {
                AdFailedToLoad(sender, e);
            }
        }

        /// <summary>
        /// Shows the ad only once one has loaded.
        /// </summary>
        public void ShowInterstitial()
        {
            if (_interstitial != null && _interstitial.IsLoaded())
            {
                _interstitial.Show();
            }
        }

        public void DestroyInterstitial()
        {
            if (_interstitial != null)
            {
                _interstitial.Destroy();
            }
        }
    }
}
