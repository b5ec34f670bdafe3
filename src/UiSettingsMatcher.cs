/*
 * Base for components that mirror one UserSettings value, chosen by SettingKey, in a UI control.
 * Matchers stay in a static list from Awake until OnDestroy and refresh their control on each
 * enable. SetValue saves a value and pushes it to the other matchers that share the key.
 */
using System;
using System.Collections.Generic;
using Singleton;
using UnityEngine;

public abstract class UiSettingsMatcher : MonoBehaviour
{
    public static readonly List<UiSettingsMatcher> Matchers = new List<UiSettingsMatcher>();
    public string SettingKey = string.Empty;

    protected virtual void Awake()
    {
        Matchers.Add(this);
    }

    protected virtual void OnEnable()
    {
        UpdateUiFromValue();
    }

    protected virtual void OnDestroy()
    {
        Matchers.Remove(this);
    }

    public abstract void UpdateFromUiValue();

    public abstract void UpdateUiFromValue();

    public T GetValue<T>()
    {
        object obj = Singleton<UserSettings>.Instance.TempIOSGetValue(SettingKey);
        // This is an unboxing cast, so T must match the stored type exactly, such as bool for
        // "IsSoundOn"; a mismatch throws InvalidCastException.
        return (T) obj;
    }

    public void SetValue<T>(T value)
        where T: IConvertible
    {
        Singleton<UserSettings>.Instance.TempIOSSetValue(value, SettingKey);
        foreach (var matcher in Matchers)
        {
            // Matchers on inactive objects are still registered and are updated too.
            if (matcher.Equals(this) || matcher.SettingKey != this.SettingKey)
                continue;
            matcher.UpdateUiFromValue(value);
        }
    }

    public abstract void UpdateUiFromValue<T>(T value);
}
