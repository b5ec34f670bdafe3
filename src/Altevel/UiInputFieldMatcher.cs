/*
 * Binds an InputField to the setting named by SettingKey: the field's text is written to the
 * setting, and values set elsewhere are shown as text.
 */
using System;
using UnityEngine.UI;

namespace Altevel
{
    public class UiInputFieldMatcher : UiSettingsMatcher
    {
        private InputField uiInputField;

        public InputField UiInputField
        {
            get
            {
                return this.GetComponent(ref uiInputField);
            }
        }

        public override void UpdateFromUiValue()
        {
            SetValue(UiInputField.text);
        }

        /// <summary>
        /// Reads the setting as a string, so the key must hold a string value or the cast in
        /// GetValue fails.
        /// </summary>
        public override void UpdateUiFromValue()
        {
            UpdateUiFromValue(GetValue<string>());
        }
        
        public override void UpdateUiFromValue<T>(T value)
        {
            UiInputField.text = Convert.ToString(value);
        }
    }
}
