/*
 * Ad networks that AdvertisementManager.CreateController can build a controller for.
 */
namespace Assets.Scripts.Common.Environment
{
    public enum AdNetworks
    {
        GoogleAdMob
    }
}
