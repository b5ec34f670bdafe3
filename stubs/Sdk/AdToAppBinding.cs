// Stand-in for the AdToApp ad SDK's binding, not the SDK itself: written from the game's calls.
// An ad of a content type is ready once start was called for that type; each show prints what it
// showed and answers whether an ad was ready; banners are kept until removeAllBanners. No ad
// service is reached.
using System;
using System.Collections.Generic;

namespace AdToApp
{
    public static class AdToAppBinding
    {
        /// <summary>
        /// The content types started.
        /// </summary>
        public static readonly HashSet<string> Started = new HashSet<string>();

        /// <summary>
        /// The ads shown, by content type.
        /// </summary>
        public static readonly List<string> Shown = new List<string>();

        /// <summary>
        /// The banners shown and not removed.
        /// </summary>
        public static readonly List<string> Banners = new List<string>();

        public static void start(string contentType, string tag)
        {
            Started.Add(contentType);
            Console.WriteLine("[AdToApp] started " + contentType);
        }

        public static bool hasInterstitial(string contentType)
        {
            return Started.Contains(contentType);
        }

        public static bool showInterstitial(string contentType)
        {
            bool ready = hasInterstitial(contentType);
            if (ready)
                Shown.Add(contentType);
            Console.WriteLine("[AdToApp] " + contentType + (ready ? " interstitial shown" : " interstitial not ready"));
            return ready;
        }

        public static bool hasRewarded()
        {
            return Started.Contains("Rewarded");
        }

        public static void showRewarded()
        {
            if (hasRewarded())
                Shown.Add("Rewarded");
            Console.WriteLine("[AdToApp] " + (hasRewarded() ? "rewarded shown" : "rewarded not ready"));
        }

        public static void showBannerAtPosition(string position, string size, float top, float left, float bottom, float right)
        {
            string banner = string.Format("{0} at {1}, margins {2} {3} {4} {5}", size, position, top, left, bottom, right);
            Banners.Add(banner);
            Console.WriteLine("[AdToApp] banner " + banner);
        }

        public static void removeAllBanners()
        {
            Banners.Clear();
            Console.WriteLine("[AdToApp] banners removed");
        }
    }
}
