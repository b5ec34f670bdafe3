/*
 * Each time the object is enabled, asks AdToAppManager for an interstitial of the chosen kind
 * unless IsAutoshowEnabled is off; Show can also be called directly.
 */
using UnityEngine;

namespace Altevel.AdToApp
{
    public class AdToAppInterstital : MonoBehaviour
    {
        public AdToAppManager.TypeOfInterstital InterstitalType = AdToAppManager.TypeOfInterstital.Interstitial;
        public bool IsAutoshowEnabled = true;
        
        protected virtual void OnEnable()
        {
            if (IsAutoshowEnabled)
                this.Show();
        }

        public void Show()
        {
            AdToAppManager.ShowInterstitial(InterstitalType);
        }
    }
}
