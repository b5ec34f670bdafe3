/*
 * Static front over AdToAppBinding. It turns TypeOfInterstital values into the content names the
 * binding takes, checks availability before showing full-screen ads, and logs each attempt. It
 * also forwards banner requests with their size, position and margins. The name "Rewarded" is
 * routed to separate rewarded calls and every other name goes to the generic interstitial calls,
 * so the names from GetContentName and the ones tested in HasAd and ShowInterstitial must stay in
 * step.
 */
using System;
using Altevel;
using Debug = UnityEngine.Debug;

namespace Altevel.AdToApp
{
    using global::AdToApp;
    
	public static class AdToAppManager
	{
	    public enum TypeOfInterstital
	    {
	        Interstitial,
            Image,
            Video,
            Rewarded,
	    }    
       
		public const string IOS_ID = "YOUR_ADTOAPP_IOS_ID";

        public static void Initialize(TypeOfInterstital contentType)
        {
            string tag = string.Empty;
            global::AdToApp.AdToAppBinding.start(GetContentName(contentType), tag);
        }
		
        /// <summary>
        /// Starts from a fresh copy of BannerInfo.Default, so only the position differs from the
        /// default size and margins.
        /// </summary>
        public static void ShowBanner(string position)
        {
            var banner = BannerInfo.Default;
            banner.Position = position;

            ShowBanner(banner);
        }

        /// <summary>
        /// Returns false without trying to show when HasAd reports nothing ready. For a rewarded ad
        /// the show call gives no result back, so true is returned; for other kinds the binding's
        /// own result is returned.
        /// </summary>
        public static bool ShowInterstitial(string contentType)
        {
            bool hasAd = AdToAppManager.HasAd(contentType);
            Logger.Log("{0} Interstitial {1} availability check. Result: {2}", DateTime.Now, contentType, hasAd);
            if (hasAd)
            {
                bool result = true; // if we are not sure, say it is visible to not recheck

                if (contentType == "Rewarded")
                    global::AdToApp.AdToAppBinding.showRewarded();
                else
                    result = global::AdToApp.AdToAppBinding.showInterstitial(contentType);

                Logger.Log("{0} Interstitial {1}  vizualization result: {2}", DateTime.Now, contentType, result);
                return result;
            }

            return false;
        }

        public static bool HasAd(TypeOfInterstital contentType)
        {
            return HasAd(GetContentName(contentType));
        }

        public static bool HasAd(string contentType)
        {
            if (contentType == "Rewarded")
                return AdToAppBinding.hasRewarded();
            
            return AdToAppBinding.hasInterstitial(contentType);
        }

        public static bool ShowInterstitial(TypeOfInterstital contentType)
        {
            return ShowInterstitial(GetContentName(contentType));
        }

        public static bool ShowInterstitial()
        {
            return ShowInterstitial("Interstitial");
        }

        public static bool ShowInterstitialImage()
        {
            return ShowInterstitial("Image");
        }

        public static bool ShowInterstitialVideo()
        {
            return ShowInterstitial("Video");
        }

        public static bool ShowRewarded()
        {
            return ShowInterstitial("Rewarded");
        }

        public static void ShowBanner(BannerInfo banner)
        {
            Logger.LogFormat("{0} Trying to display banner size: {1} at position: {2}", DateTime.Now, banner.Size, banner.Position);
            AdToAppBinding.showBannerAtPosition(banner.Position, banner.Size, banner.Margin.Top, banner.Margin.Left, banner.Margin.Bottom, banner.Margin.Right);
        }

        public static void RemoveAllBanners()
        {
            AdToAppBinding.removeAllBanners();
        }

        /// <summary>
        /// Anything other than Image, Video or Rewarded, including Interstitial itself, maps to
        /// "Interstitial".
        /// </summary>
        public static string GetContentName(TypeOfInterstital type)
        {
            switch (type)
            {
                case TypeOfInterstital.Image : return "Image";
                case TypeOfInterstital.Video: return "Video";
                case TypeOfInterstital.Rewarded: return "Rewarded";
            }
            return "Interstitial";
        }
    }
}
