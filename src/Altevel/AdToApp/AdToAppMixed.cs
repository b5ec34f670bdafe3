/*
 * Paces full-screen ads with static state shared by every instance, so the timing carries across
 * objects and scene loads. The first enable only initializes the interstitial, image and video
 * content. The next enable shows an image or a video picked at random. Later enables try a video
 * once VideoShowPreiod seconds have passed since the last video, or else an image once
 * ImageShowPeriod has passed since the last image.
 */
using System;
using UnityEngine;
using Altevel;

namespace Altevel.AdToApp
{
    public class AdToAppMixed : MonoBehaviour
    {
        private static bool isInitialized = false;
        private static bool isFirstAd = true;
        private static float lastImageShowTime = 0;
        private static float lastVideoShowTime = 0;
        private static bool isImageFirst;
        private static bool isPrewarmed;
        public float ImageShowPeriod = 180;
        public float VideoShowPreiod = 360;
        
        protected virtual void Awake()
        {
            if (!AdToAppMixed.isInitialized)
            {
                AdToAppMixed.isImageFirst = (UnityEngine.Random.value > .5f);
                AdToAppMixed.isInitialized = true;
            }
        }

        protected virtual void OnEnable()
        {
            if (!isPrewarmed)
            {
                isPrewarmed = true;
                AdToAppManager.Initialize(AdToAppManager.TypeOfInterstital.Interstitial);
                AdToAppManager.Initialize(AdToAppManager.TypeOfInterstital.Image);
                AdToAppManager.Initialize(AdToAppManager.TypeOfInterstital.Video);
            }
            else
            {
                this.TryShowAd();
            }
        }

        private void TryShowAd()
        {
            Logger.Log("Checking AD");
            if (AdToAppMixed.isFirstAd)
            {
                AdToAppMixed.isFirstAd = false;
                if (AdToAppMixed.isImageFirst)
                    AdToAppManager.ShowInterstitialImage();
                else
                    AdToAppManager.ShowInterstitialVideo();

                return;
            }

            // Both stamps start at 0 and the first ad does not set them. With default periods, an
            // enable at unscaled time 400 s tries a video (400 > 360); if it shows, both stamps
            // become 400. At 600 s the video gap is 200, not over 360, but the image gap of 200
            // exceeds 180, so an image is tried.
            float time = Time.unscaledTime;
            float timeFromImageAd = time - AdToAppMixed.lastImageShowTime;
            float timeFromVideoAd = time - AdToAppMixed.lastVideoShowTime;
            if (timeFromVideoAd > VideoShowPreiod)
            {
                // A failed video attempt leaves both stamps unchanged and does not fall through to
                // an image in the same call.
                bool isVideo = AdToAppManager.ShowInterstitialVideo();
                if (isVideo)
                {
                    AdToAppMixed.lastVideoShowTime = time;
                    AdToAppMixed.lastImageShowTime = time;
                }
            }
            else if (timeFromImageAd > ImageShowPeriod)
            {
                bool isImage = AdToAppManager.ShowInterstitialImage();
                if (isImage)
                    AdToAppMixed.lastImageShowTime = time;
            }
        }
    }
}
