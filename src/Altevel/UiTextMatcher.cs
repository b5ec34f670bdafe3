/*
 * Binds a Text label to the setting named by SettingKey, showing any value pushed to it through
 * Convert.ToString.
 */
using System;
using UnityEngine.UI;

namespace Altevel
{
    public class UiTextMatcher : UiSettingsMatcher
    {
        private Text uiText;

        public Text UiText
        {
            get
            {
                return this.GetComponent(ref uiText);
            }
        }

        public override void UpdateFromUiValue()
        {
            SetValue(UiText.text);
        }

        /// <summary>
        /// The key must store a string, because GetValue&lt;string&gt; cannot cast a boxed bool or
        /// float.
        /// </summary>
        public override void UpdateUiFromValue()
        {
            UpdateUiFromValue(GetValue<string>());
        }
        
        public override void UpdateUiFromValue<T>(T value)
        {
            UiText.text = Convert.ToString(value);
        }
    }
}
