/*
 * Typed properties over PlayerPrefs with a default for each missing key, plus key-based accessors
 * that let UiSettingsMatcher read and write any setting by key. Writes go to PlayerPrefs at once;
 * Save, also run from OnDisable, writes them to disk.
 */
using System;
using System.Globalization;
using UnityEngine;
using Singleton;

/// <summary>
/// This scripts store and contain all the user selected settings. You can expand it
/// if you need to add more user generated settings, like the name of the player, the
/// current score...
/// </summary>
public class UserSettings : Singleton<UserSettings>
{
    
    private const string SOUND_KEY = "IsSoundOn";
    private const string VIBRO_KEY = "IsVibroOff";
    private const string USER_NAME_KEY = "UserName";
    private const string MAX_DISTANCE_KEY = "MaxDistance";
    private const string IS_CONTROL_KEY = "IsControlVisible";

    public bool IsSoundOn
    {
        get
        {
            // A missing key means sound is on.
            if (!PlayerPrefs.HasKey(SOUND_KEY))
                return true;
            return PlayerPrefs.GetInt(SOUND_KEY) == 1;
        }
        set
        {
            // Every write also pauses or resumes the global AudioListener, keeping stored and live
            // state matched.
            AudioListener.pause = !value;
            PlayerPrefs.SetInt(SOUND_KEY, value ? 1 : 0);
        }
    }
    
    public bool IsVibroOff
    {
        get
        {
            // GetInt returns 0 for a missing key, so vibration counts as on until it is turned
            // off.
            return PlayerPrefs.GetInt(VIBRO_KEY) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(VIBRO_KEY, value ? 1 : 0);
        }
    }
    
    public string UserName
    {
        get
        {
            var str = PlayerPrefs.GetString(USER_NAME_KEY);
            // A missing or empty name becomes "Player" and is stored at once, so later reads find
            // it.
            if (string.IsNullOrEmpty(str))
            {
                str = "Player";
                PlayerPrefs.SetString(USER_NAME_KEY, str);
            }
            return str;
        }
        set
        {
            PlayerPrefs.SetString(USER_NAME_KEY, value);
        }
    }

    public float MaxDistance
    {
        get
        {
            // Returns 0 when nothing has been stored.
            return PlayerPrefs.GetFloat(MAX_DISTANCE_KEY);
        }
        set
        {
            PlayerPrefs.SetFloat(MAX_DISTANCE_KEY, value);
        }
    }

    public bool IsControlVisible
    {
        get
        {
            if (!PlayerPrefs.HasKey(IS_CONTROL_KEY))
                return true;
            return PlayerPrefs.GetInt(IS_CONTROL_KEY) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(IS_CONTROL_KEY, value ? 1 : 0);
        }
    }

    public void TurnOnVibro()
    {
        SetVibroEnabledState(true);
    }

    public void TurnOffVibro()
    {
        SetVibroEnabledState(false);
    }

    public void SetVibroEnabledState(bool value)
    {
        // Stored inverted: enabling vibration writes IsVibroOff = false, that is 0.
        IsVibroOff = !value;
    }

    public void TurnOnSound()
    {
        SetSoundEnabledState(true);
    }

    public void TurnOffSound()
    {
        SetSoundEnabledState(false);
    }

    public void SetSoundEnabledState(bool value)
    {
        IsSoundOn = value;
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    protected override void Awake()
    {
        base.Awake();
        // Assigning the property to itself runs the setter, which applies the stored sound state
        // to AudioListener.pause at start-up.
        IsSoundOn = IsSoundOn;
    }

    protected virtual void OnDisable()
    {
        Save();
    }

    /// <summary>
    /// The cases are the constants' values, such as "IsSoundOn". The result is a boxed bool, string
    /// or float, and any other key throws ArgumentException.
    /// </summary>
    public object TempIOSGetValue(string key)
    {
        switch (key)
        {
            case SOUND_KEY: return IsSoundOn;
            case VIBRO_KEY: return IsVibroOff;
            case USER_NAME_KEY: return UserName;
            case MAX_DISTANCE_KEY: return MaxDistance;
            case IS_CONTROL_KEY: return IsControlVisible;
            default: throw new ArgumentException(string.Format("key notFound: {0}", key));
        }
    }

    public void TempIOSSetValue<T>(T value, string key)
        where T : IConvertible
    {
        switch (key)
        {
            // Convert.ToBoolean accepts bools, numbers (non-zero is true) and the strings "True"
            // or "False" in any case; other strings throw FormatException.
            case SOUND_KEY: IsSoundOn = Convert.ToBoolean(value); break;
            case VIBRO_KEY: IsVibroOff = Convert.ToBoolean(value); break;
            case USER_NAME_KEY: UserName = Convert.ToString(value, CultureInfo.InvariantCulture); break;
            // Converted through double, then narrowed to float.
            case MAX_DISTANCE_KEY: MaxDistance = (float) Convert.ToDouble(value); break;
            case IS_CONTROL_KEY: IsControlVisible = Convert.ToBoolean(value); break;
            default: throw new ArgumentException(string.Format("key notFound: {0}", key));
        }
    }
}
