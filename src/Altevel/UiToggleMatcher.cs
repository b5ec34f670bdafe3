/*
 * Binds a Toggle to a boolean setting. User clicks reach the setting through the onValueChanged
 * listener added in Awake, and values from the setting or from other matchers set isOn.
 */
using System;
using UnityEngine.UI;

namespace Altevel
{
    public class UiToggleMatcher : UiSettingsMatcher
    {
        private Toggle uiToggle;

        public Toggle UiToggle
        {
            get
            {
                return this.GetComponent(ref uiToggle);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            UiToggle.onValueChanged.AddListener(ValueChanged);
        }

        protected void ValueChanged(bool value)
        {
            UpdateFromUiValue();
        }

        public override void UpdateFromUiValue()
        {
            SetValue(UiToggle.isOn);
        }

        public override void UpdateUiFromValue()
        {
            UpdateUiFromValue(GetValue<bool>());
        }
        
        public override void UpdateUiFromValue<T>(T value)
        {
            var toggleValue = Convert.ToBoolean(value);
            // Assigning isOn raises onValueChanged, which writes the setting and notifies matchers
            // again, so the assignment is skipped when the toggle already matches.
            if (UiToggle.isOn != toggleValue)
                UiToggle.isOn = toggleValue;
        }
    }
}
