/*
 * Ties banner display to a game object's life. Enabling it shows the banner described by Info when
 * AutoShow is set, and disabling it clears banners when AutoHide is set.
 */
using UnityEngine;
using Altevel;

namespace Altevel.AdToApp
{
    public class AdToAppBanner : MonoBehaviour
    {
        [EnumFlags] 
        public TypeOfAdBehaviour Behaviour = TypeOfAdBehaviour.AutoShow | TypeOfAdBehaviour.AutoHide;
        public BannerInfo Info = BannerInfo.Default;
        
        
        protected virtual void OnEnable()
        {
            if ((Behaviour & TypeOfAdBehaviour.AutoShow) != 0)
                Show();
        }

        protected virtual void OnDisable()
        {
            if ((Behaviour & TypeOfAdBehaviour.AutoHide) != 0)
                HideAll();
        }

        public void SetVisibilityState(bool isVisible)
        {
            if (isVisible)
                this.Show();
            else
                this.HideAll();
        }

        public void Show()
        {
            AdToAppManager.ShowBanner(Info);
        }

        /// <summary>
        /// Calls the manager's RemoveAllBanners, which takes no banner info, so it is not limited
        /// to the banner this component's Info described.
        /// </summary>
        public void HideAll()
        {
            AdToAppManager.RemoveAllBanners();
        }
    }
}
