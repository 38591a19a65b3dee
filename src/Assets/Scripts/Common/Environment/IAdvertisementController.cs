/*
 * Interstitial-ad controller contract: request, show and destroy an ad, plus events for its
 * closing or failing to load.
 */
using System;

namespace Assets.Scripts.Common.Environment
{
    public interface IAdvertisementController
    {
        event EventHandler<EventArgs> AdClosed;
        event EventHandler<EventArgs> AdFailedToLoad;

        void RequestInterstitial();
        void ShowInterstitial();
        void DestroyInterstitial();
    }
}
