/*
 * Tests the menu side of the game: settings saved to PlayerPrefs, the setting matchers, and the
 * scene flow from the menu through loading to play and back. It also covers the back key's popup
 * stack and exit confirmation, the analytics event names, and the colour and sprite states of the
 * custom widgets. Game.Click and Program.Play drive input by object name. Game.Start with a prefs
 * path restarts the game on saved settings.
 */
using System;
using System.Linq;
using Altevel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Settings, scene flow, the back key, analytics and the widgets.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Holds the event keys in the order they were reported, so whole sequences can be compared.
    /// </summary>
    private static string[] Events => AppMetrica.Instance.Events.Select(e => e.Key).ToArray();

    [Fact]
    public void SettingsAreKeptBetweenRuns()
    {
        Game.Start(SceneManager.MENU_SCENE_ID);
        string prefs = PlayerPrefs.FilePath;
        Game.Click("Settings");
        Game.Click("Sound");
        Game.Click("VibrationOff");
        Game.Click("Controls");
        Program.Play("type NameInput Alice");
        Assert.Equal("Alice", Game.Find<Text>("PlayerName").text);
        Assert.True(AudioListener.pause);

        // Restarting on the saved prefs file must bring back every change: sound off,
        // vibration-off on, controls hidden and the typed name.
        Game.Start(SceneManager.MENU_SCENE_ID, prefs);
        Game.Click("Settings");
        Assert.False(Game.Find<Toggle>("Sound").isOn);
        Assert.True(Game.Find<Toggle>("VibrationOff").isOn);
        Assert.False(Game.Find<Toggle>("Controls").isOn);
        Assert.Equal("Alice", Game.Find<InputField>("NameInput").text);
        Assert.Equal("Alice", Game.Find<Text>("PlayerName").text);
        Assert.True(AudioListener.pause);
        // Typing an empty name falls back to the default Player.
        Program.Play("type NameInput");
        Assert.Equal("Player", UserSettings.Instance.UserName);
    }

    [Fact]
    public void SettingsHaveDefaultsAndRefuseAnUnknownKey()
    {
        Game.Start(SceneManager.LOAD_SCENE_ID);
        var settings = UserSettings.Instance;
        // The defaults, in order, are sound on, vibration not off, name Player, best distance 0
        // and controls shown.
        Assert.Equal(new object[] { true, false, "Player", 0f, true },
            new[] { "IsSoundOn", "IsVibroOff", "UserName", "MaxDistance", "IsControlVisible" }.Select(settings.TempIOSGetValue));
        Assert.Throws<ArgumentException>(() => settings.TempIOSGetValue("Volume"));
        // The setter takes the value first and the key second, and an unknown key throws for both
        // reading and writing.
        Assert.Throws<ArgumentException>(() => settings.TempIOSSetValue(1, "Volume"));
    }

    [Fact]
    public void MatchersOfOneKeyStayInStep()
    {
        Game.Start(SceneManager.LOAD_SCENE_ID);
        var toggles = Enumerable.Range(0, 2).Select(i =>
        {
            var go = new GameObject("Sound" + i);
            // Each object stays inactive while the matcher's key is set, so Unity runs Awake and
            // OnEnable on the new components only after the key is in place.
            go.SetActive(false);
            var toggle = go.AddComponent<Toggle>();
            go.AddComponent<UiToggleMatcher>().SettingKey = "IsSoundOn";
            go.SetActive(true);
            return toggle;
        }).ToList();
        // Changing one toggle updates the setting and the other toggle of the same key, in both
        // directions.
        toggles[0].isOn = false;
        Assert.False(toggles[1].isOn);
        Assert.False(UserSettings.Instance.IsSoundOn);
        toggles[1].isOn = true;
        Assert.True(toggles[0].isOn);
    }

    [Fact]
    public void PlayGoesThroughTheLoadingSceneAndTheMenuComesBackInRealTime()
    {
        Game.Start(SceneManager.MENU_SCENE_ID);
        Game.Click("Play");
        Engine.Step(Game.Frame);
        Assert.Equal(SceneManager.LOAD_SCENE_ID, Application.loadedLevel);
        Game.Run(0.3f);
        // At 0.3 seconds into loading, the bar is partly filled, neither empty nor complete.
        Assert.InRange(Game.Find<Image>("LoadingBar").fillAmount, 0.1f, 0.75f);
        Assert.True(Game.RunUntil(() => SceneManager.IsPlayScene, 2));

        var player = UnityEngine.Object.FindObjectOfType<PlayerComponent>();
        UnityEngine.Object.FindObjectOfType<GUI_GameOver>().GameOverObject.SetActive(true);
        Game.Click("Pause");
        Game.Click("Restart");
        // Restart waits before acting: after 0.4 seconds the old player is still there, and by 0.6
        // seconds a new one has replaced it, with the time scale back to 1 despite the pause.
        Game.Run(0.4f);
        Assert.Same(player, UnityEngine.Object.FindObjectOfType<PlayerComponent>());
        Game.Run(0.2f);
        Assert.NotSame(player, UnityEngine.Object.FindObjectOfType<PlayerComponent>());
        Assert.Equal(1, Time.timeScale);

        UnityEngine.Object.FindObjectOfType<GUI_GameOver>().GameOverObject.SetActive(true);
        Game.Click("Menu");
        Assert.True(Game.RunUntil(() => SceneManager.IsMenuScene, 1));
    }

    [Fact]
    public void TheBackKeyClosesPopupsThenAsksAndQuits()
    {
        Game.Start(SceneManager.MENU_SCENE_ID);
        Game.Click("Settings");
        var exit = UnityEngine.Object.FindObjectOfType<ExitKeyQuit>();
        // Opening settings pushes its window onto the popup stack. The first escape closes it, and
        // the second escape asks for confirmation instead of quitting.
        var settings = exit.ShowedPopups.Peek();
        Program.Play("key escape");
        Assert.False(settings.activeSelf);
        Program.Play("key escape");
        Assert.True(exit.ConfirmWindow.activeSelf);
        Game.Click("No");
        Assert.False(exit.ConfirmWindow.activeSelf);
        Program.Play("key escape");
        Game.Click("Yes");
        Assert.True(Engine.HasQuit);
        Assert.Empty(AdToApp.AdToAppBinding.Banners);
    }

    [Fact]
    public void WithoutConfirmationTheBackKeyQuitsAndAStrayHideIsHarmless()
    {
        Game.StartSafeRun();
        var exit = UnityEngine.Object.FindObjectOfType<ExitKeyQuit>();
        // Hiding a window when none is shown must not quit, and the escape key then quits with no
        // confirmation step.
        exit.WindowHide();
        Assert.False(Engine.HasQuit);
        Program.Play("key escape");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void ClicksTogglesTheSessionAndTheSettingsTimeAreReported()
    {
        Game.Start(SceneManager.MENU_SCENE_ID);
        Assert.Equal(new[] { "MenuSession" }, Events);
        Game.Click("Settings");
        Game.Click("Sound");
        Game.Click("VibrationOff");
        Game.Run(2);
        Game.Click("Close");
        // Names begin with 0_, then the scene, panel and control. Toggles add their new state, so
        // turning Sound off ends in False.
        Assert.Equal(new[] { "MenuSession", "0_MenuScene_MenuPanel_Settings", "0_MenuScene_SettingsWindow_Sound_False",
            "0_MenuScene_SettingsWindow_VibrationOff_True", "0_MenuScene_SettingsWindow_Close", "0_MenuScene_SettingsTime" }, Events);
        // The settings time covers the two-second run plus the time the clicks take, hence the
        // range just above 2.
        Assert.InRange((float)AppMetrica.Instance.Events.Last().Value["Time"], 2.05f, 2.2f);
    }

    [Fact]
    public void TextWidgetsColourTheirTextAndTheSpriteToggleSwapsItsSprite()
    {
        Game.Start(SceneManager.MENU_SCENE_ID);
        var play = Game.Find<TextButton>("Play");
        Assert.Equal(play.NormalColor, play.Text.color);
        play.OnPointerEnter(null);
        Assert.Equal(play.HighlightedColor, play.Text.color);
        play.OnPointerDown(null);
        Assert.Equal(play.PressedColor, play.Text.color);
        play.OnPointerExit(null);
        // Once the button is disabled and a frame has passed, a pointer enter keeps the disabled
        // colour instead of highlighting.
        play.interactable = false;
        Engine.Step(Game.Frame);
        play.OnPointerEnter(null);
        Assert.Equal(play.DisabledColor, play.Text.color);

        var holder = new GameObject("Locked");
        // The toggle is built inactive so Text and DisabledColor are set before it is enabled, and
        // it must start in the disabled colour.
        holder.SetActive(false);
        var locked = holder.AddComponent<TextToggle>();
        locked.Text = holder.AddComponent<Text>();
        locked.DisabledColor = Color.red;
        locked.interactable = false;
        holder.SetActive(true);
        Engine.Step(Game.Frame);
        Assert.Equal(Color.red, locked.Text.color);

        Game.Click("Settings");
        var vibration = Game.Find<TextToggle>("VibrationOff");
        Assert.Equal(vibration.NormalColor, vibration.Text.color);
        vibration.OnPointerDown(null);
        Assert.Equal(vibration.PressedColor, vibration.Text.color);
        Game.Click("VibrationOff");
        // Once clicked on, the toggle shows its active colour rather than the normal one.
        Assert.Equal(vibration.ActiveColor, vibration.Text.color);

        var sound = Game.Find<SpriteSwapToggle>("Sound");
        var image = (Image)sound.targetGraphic;
        // Sound starts on, so the on sprite shows until the click.
        Assert.Same(sound.OnSprite, image.sprite);
        Game.Click("Sound");
        Assert.Same(sound.OffSprite, image.sprite);
    }
}
