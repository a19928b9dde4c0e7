// Stand-in for the Google Mobile Ads SDK, not the SDK: no ads are fetched or shown; each call
// only tells in one printed line what the device would have done.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine("[ads] initialized for " + appId);
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;
        bool shown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            shown = true;
            Console.WriteLine("[ads] banner " + adUnitId + " shown at the " + position);
        }

        /// <summary>
        /// Removes a shown banner; once it is gone, a further call does nothing.
        /// </summary>
        public void Destroy()
        {
            if (shown)
            {
                shown = false;
                Console.WriteLine("[ads] banner removed");
            }
        }
    }
}
