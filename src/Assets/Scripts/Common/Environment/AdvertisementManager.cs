/*
 * Picks the advertisement controller for a network: GoogleAdMob gets an AdMobController, and any
 * other value throws ArgumentOutOfRangeException.
 */
using System;

namespace Assets.Scripts.Common.Environment
{
    public static class AdvertisementManager
    {
        public static IAdvertisementController CreateController(AdNetworks network)
        {
            switch (network)
            {
                case AdNetworks.GoogleAdMob:
                    return new AdMobController();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
