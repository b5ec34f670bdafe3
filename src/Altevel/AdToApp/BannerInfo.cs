/*
 * Serializable banner description passed to AdToAppManager.ShowBanner; Default returns a fresh
 * value with a set position and size and Margin at its default.
 */
using UnityEngine;

namespace Altevel.AdToApp
{
    [System.Serializable]
    public struct BannerInfo
    {
        public string Position;
        public string Size;
        public Margin Margin;
        
        public static BannerInfo Default
        {
            get
            {
                return new BannerInfo()
                {
                    Position = "1;0",
                    Size = "320x50",
                };
            }
        }
    }
}
