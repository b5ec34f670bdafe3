// The host's part that Unity's scene files and build settings play: the layers, the collision
// matrix and each scene's objects with their inspector values and wiring. Blank sprites stand
// for art.
using System.Collections.Generic;
using System.Reflection;
using Altevel;
using Altevel.AdToApp;
using Altevel.Data;
using Assets.Altevel.Scripts.Bonuses;
using Assets.YandexAnalitics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SceneManager = Altevel.SceneManager;

/// <summary>
/// Builds every scene in code. Setup registers a builder per scene, and the engine calls it when
/// that scene is loaded.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The layers that Globals names, the collision matrix and the build settings.
    /// </summary>
    public static void Setup()
    {
        // The five named layers take numbers 8 to 12 in this order. LayerMask.NameToLayer in
        // BuildPlayScene depends on them, so Setup must run before any scene is built.
        string[] names = { Globals.ObstaclesLayer, Globals.RocketLayer, Globals.PlayerLayer, Globals.ObstacleCheckerLayer, Globals.PlayerNearMissLayer };
        for (int i = 0; i < names.Length; i++)
            Engine.SetLayer(8 + i, names[i]);
        // The obstacles layer is turned on against each named layer, itself included; the only
        // other pair turned on here is Default with the player.
        foreach (var other in new[] { Globals.ObstaclesLayer, Globals.RocketLayer, Globals.PlayerLayer, Globals.ObstacleCheckerLayer, Globals.PlayerNearMissLayer })
            Engine.SetCollision(Globals.ObstaclesLayer, other, true);
        Engine.SetCollision("Default", Globals.PlayerLayer, true);

        Engine.AddScene(SceneManager.MenuScene, BuildMenuScene);
        Engine.AddScene(SceneManager.LoadScene, BuildLoadScene);
        Engine.AddScene(SceneManager.PlayScene, BuildPlayScene);
    }

    public static void BuildMenuScene()
    {
        New("FrameRate").AddComponent<TargetFrameRateSetter>();
        // UserSettings is created here in the menu scene and flagged IsDontDestroyable, while the
        // play scene's matchers bind to the same setting keys.
        New("UserSettings").AddComponent<UserSettings>().IsDontDestroyable = true;
        var exit = New("ExitKeyQuit").AddComponent<ExitKeyQuit>();
        var canvas = New("Canvas").transform;

        var menu = New("MenuPanel", canvas).transform;
        // Play goes to the load scene, not straight to the play scene.
        var play = AddButton<TextButton>("Play", menu, () => SceneManager.Instance.LoadLoadScene());
        play.Text = AddText("PlayLabel", play.transform, "Play");
        play.NormalColor = Color.white;
        play.HighlightedColor = Color.yellow;
        play.PressedColor = Color.red;
        play.DisabledColor = Color.gray;

        var settingsWindow = New("SettingsWindow", canvas);
        // The window opens through the same ExitKeyQuit instance whose WindowHide the Close and No
        // buttons call.
        var settings = AddButton<Button>("Settings", menu, () => exit.WindowShow(settingsWindow));
        var window = settingsWindow.transform;
        var sound = AddToggle<SpriteSwapToggle>("Sound", window);
        sound.OnSprite = new Sprite { name = "SoundOn" };
        sound.OffSprite = new Sprite { name = "SoundOff" };
        // Each matcher ties a widget to a setting key. "IsControlVisible" is also bound in the
        // play scene, and "UserName" to both the input field and the PlayerName text.
        Bind<UiToggleMatcher>(sound, "IsSoundOn");
        var vibration = AddToggle<TextToggle>("VibrationOff", window);
        vibration.Text = AddText("VibrationLabel", vibration.transform, "Vibration off");
        vibration.isOn = false;
        vibration.ColorTansition = TextColorTansition.All;
        vibration.NormalColor = Color.white;
        vibration.ActiveColor = Color.green;
        vibration.HighlightedColor = Color.yellow;
        vibration.PressedColor = Color.red;
        vibration.DisabledColor = Color.gray;
        Bind<UiToggleMatcher>(vibration, "IsVibroOff");
        Bind<UiToggleMatcher>(AddToggle<Toggle>("Controls", window), "IsControlVisible");
        var nameInput = New("NameInput", window).AddComponent<InputField>();
        var nameMatcher = Bind<UiInputFieldMatcher>(nameInput, "UserName");
        // The input field's matcher pushes its value only when editing ends.
        nameInput.onEndEdit.AddListener(text => nameMatcher.UpdateFromUiValue());
        Bind<UiTextMatcher>(AddText("PlayerName", window, string.Empty), "UserName");
        var close = AddButton<Button>("Close", window, exit.WindowHide);
        // Windows are filled first and then deactivated, so the menu opens with them hidden.
        settingsWindow.SetActive(false);

        var confirm = New("ConfirmWindow", canvas);
        AddText("Question", confirm.transform, "Quit the game?");
        AddButton<Button>("Yes", confirm.transform, exit.Quit);
        AddButton<Button>("No", confirm.transform, exit.WindowHide);
        confirm.SetActive(false);
        // With IsNeedConfirm set, ExitKeyQuit is given the confirm window, whose Yes calls Quit.
        exit.IsNeedConfirm = true;
        exit.ConfirmWindow = confirm;

        var ads = New("Ads");
        ads.AddComponent<AdToAppBanner>();
        ads.AddComponent<AdToAppMixed>();
        var analytics = New("Analytics");
        analytics.AddComponent<ButtonAnalizer>();
        analytics.AddComponent<AnaliticsSessionWriter>().EventMessage = "MenuSession";
        // The recorder is given Settings as its start button and Close as its end button, under
        // the event name "SettingsTime".
        var timer = analytics.AddComponent<AnalitycsTimeRecorderButtons>();
        timer.EventMessageName = "SettingsTime";
        timer.StartTimerButton = settings;
        timer.EndTimerButton = close;
    }

    public static void BuildLoadScene()
    {
        // A filled image starting at 0, so Screen prints it as LoadingBar=0.00 until
        // LoadingController, which holds it, changes it.
        var bar = New("LoadingBar", New("Canvas").transform).AddComponent<Image>();
        bar.type = Image.Type.Filled;
        bar.fillAmount = 0;
        New("Loader").AddComponent<LoadingController>().LoadingProgress = bar;
        New("Ads").AddComponent<AdToAppInterstital>();
    }

    public static void BuildPlayScene()
    {
        var camera = New("Main Camera").AddComponent<GameOverCameraFollower>();
        camera.SizeIncreasseRate = 1;
        camera.MoveSpeed = 2;

        var road = New("Road").AddComponent<RoadManager>();
        // Lanes 0 to 3 make four lanes inside the vertical zone -3 to 3.
        road.VerticalZone = new RangeF(-3, 3);
        road.Lines = new RangeI(0, 3);
        var roadSurface = New("RoadSurface");
        roadSurface.AddComponent<SpriteRenderer>();
        roadSurface.AddComponent<RoadMover>();
        roadSurface.transform.localScale = new Vector3(20, 6, 1);

        // The player starts at x -6 in lane 1.
        var player = New("Player", null, -6, 0);
        player.layer = LayerMask.NameToLayer(Globals.PlayerLayer);
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<BoxCollider2D>().size = new Vector2(1.8f, 0.8f);
        var pc = player.AddComponent<PlayerComponent>();
        pc.MoveSpeed = 8;
        pc.Line = 1;
        var nearMiss = New("NearMiss", player.transform);
        nearMiss.layer = LayerMask.NameToLayer(Globals.PlayerNearMissLayer);
        nearMiss.AddComponent<AudioSource>();
        // The near-miss trigger (2.4 by 2.2) is larger than the player's box (1.8 by 0.8). It sits
        // on its own layer, which collides with obstacles, and as a child it moves with the
        // player.
        Trigger(nearMiss, 2.4f, 2.2f);
        nearMiss.AddComponent<PlayerNearMiss>();

        var environment = New("Environment").AddComponent<EnvironmentManager>();
        environment.Speed = 10;
        environment.SpawnPosition = 30;
        environment.DestroyPosition = -30;
        environment.ChunkRegeneratePostion = -30;
        // A single chunk is built and then set as the environment's Original; it is flagged
        // IsDontDestroyable.
        var chunk = New("Chunk", environment.transform).AddComponent<EnvironmentChunk>();
        chunk.Size = new Vector2(20, 10);
        chunk.gameObject.AddComponent<EnvironmentObject>().IsDontDestroyable = true;
        var scenery = Randomizer<EnvironmentRandomizer>("Scenery", chunk.transform, "Tree", "Bush");
        scenery.VerticalZone = new RangeF(4, 5);
        scenery.Density = new RangeI(1, 3);
        // Scenery and road markings share the chunk's horizontal zone from Randomizer, but only
        // scenery gets its own vertical zone of 4 to 5.
        Randomizer<RoadElementsRandomizer>("RoadElements", chunk.transform, "Marking").Density = new RangeI(0, 2);
        environment.Original = chunk;

        var obstacles = New("Obstacles").AddComponent<ObstaclesController>();
        // LimitedF clamps any later period to the range 0.5 to 1.5; it starts at 1.5.
        obstacles.CreationPeriod = new LimitedF(0.5f, 1.5f, 1.5f);
        // Obstacle and bonus objects are placed at x 100, outside the span from SpawnPosition 30
        // to DestroyPosition -30.
        var car = New("Car", obstacles.transform, 100, 0);
        car.layer = LayerMask.NameToLayer(Globals.ObstaclesLayer);
        car.AddComponent<SpriteRenderer>();
        car.AddComponent<ObstacleDynamicComponent>().InitialSpeedRange = new RangeF(2, 6);
        car.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
        car.AddComponent<EnvironmentDynamicObject>();
        var checker = New("Checker", car.transform);
        checker.layer = LayerMask.NameToLayer(Globals.ObstacleCheckerLayer);
        // The checker's trigger is offset 1.6 ahead of the car on x, on the checker layer.
        Trigger(checker, 1, 0.8f).offset = new Vector2(1.6f, 0);
        checker.AddComponent<ObstacleCheker>();
        var barrier = New("Barrier", obstacles.transform, 100, 0);
        barrier.layer = LayerMask.NameToLayer(Globals.ObstaclesLayer);
        barrier.AddComponent<SpriteRenderer>();
        barrier.AddComponent<ObstacleComponent>().ObstacleCollider.size = new Vector2(0.5f, 1);
        barrier.AddComponent<EnvironmentObject>();

        var difficulty = New("Difficulty").AddComponent<DifficultyManager>();
        difficulty.SpeedIncreaseRate = 0.2f;
        difficulty.ObstaclesSpawnPeriodDecrease = 0.02f;
        New("PlayManager").AddComponent<PlayManager>();
        New("Swipe").AddComponent<Swipe>();

        var effects = New("Effects").AddComponent<EffectManager>();
        var smoke = New("Smoke", effects.transform);
        smoke.AddComponent<SpriteRenderer>();
        smoke.AddComponent<EnvironmentObject>();
        var rocket = New("Rocket", effects.transform);
        rocket.layer = LayerMask.NameToLayer(Globals.RocketLayer);
        rocket.AddComponent<SpriteRenderer>();
        // Adds an animator event named DisableRocket at 0.3 on the IsBoom state.
        rocket.AddComponent<Animator>().AddEvent("IsBoom", 0.3f, "DisableRocket");
        Trigger(rocket, 3, 0.5f);
        rocket.AddComponent<Rocket>();
        // EffectManager's smoke and rocket are private fields, so they are set by reflection
        // through SetField.
        SetField(effects, "smoke", smoke);
        SetField(effects, "rocket", rocket);

        var bonuses = New("Bonuses").AddComponent<BonusManager>();
        // Bonus probability is set to 0.2.
        bonuses.Probability = 0.2f;
        var bonus = New("RocketBonus", bonuses.transform, 100, 0);
        bonus.AddComponent<SpriteRenderer>();
        bonus.AddComponent<EnvironmentObject>();
        bonuses.BonusRocket = bonus.AddComponent<RocketBonus>();
        bonus.GetComponent<BoxCollider2D>().isTrigger = true;

        var canvas = New("Canvas").transform;
        var distances = New("DistancePanel", canvas).transform;
        // The live distance and the record each get five digit texts; the record is marked with
        // IsRecordDistance.
        Digits(New("Distance", distances).AddComponent<GUI_Distance>(), "Distance");
        var record = New("Record", distances).AddComponent<GUI_Distance>();
        record.IsRecordDistance = true;
        Digits(record, "Record");
        AddText("Rockets", canvas, "0").gameObject.AddComponent<GUI_RocketCounter>();
        var shoot = New("RocketShoot", canvas);
        shoot.AddComponent<Animator>();
        shoot.AddComponent<GUI_RocketShoot>();
        // Shoot, Up and Down call the player component directly.
        AddButton<Button>("Shoot", shoot.transform, pc.Shoot);

        var controls = New("Controllers", canvas);
        var gui = controls.AddComponent<GUI_Controllers>();
        gui.ControlAC = controls.AddComponent<Animator>();
        AddButton<Button>("Up", controls.transform, pc.MoveUp);
        AddButton<Button>("Down", controls.transform, pc.MoveDown);
        var showControls = AddToggle<Toggle>("ShowControls", controls.transform);
        // ShowControls drives the controllers' visibility and is bound to the same key as the
        // menu's Controls toggle.
        showControls.onValueChanged.AddListener(gui.SetVisibleState);
        Bind<UiToggleMatcher>(showControls, "IsControlVisible");
        var pause = AddToggle<Toggle>("Pause", canvas);
        pause.isOn = false;
        // The pause toggle writes PlayManager.IsPaused, which Screen reports as "paused".
        pause.onValueChanged.AddListener(paused => PlayManager.Instance.IsPaused = paused);

        var gameOver = New("GameOver", canvas).AddComponent<GUI_GameOver>();
        var panel = New("GameOverPanel", gameOver.transform);
        AddButton<Button>("Restart", panel.transform, () => SceneManager.Instance.ReloadScene(0.5f));
        AddButton<Button>("Menu", panel.transform, () => SceneManager.Instance.LoadMenuScene(0.5f));
        panel.AddComponent<AdToAppMixed>();
        // The panel starts hidden, so Screen reports "down" until something activates it.
        panel.SetActive(false);
        gameOver.GameOverObject = panel;

        New("ExitKeyQuit").AddComponent<ExitKeyQuit>();
        New("Analytics").AddComponent<ButtonAnalizer>();
        New("Ads").AddComponent<AdToAppBanner>();
    }

    #region Helpers

    /// <summary>
    /// SetParent with false keeps the given local position; a null parent leaves the object at the
    /// scene root.
    /// </summary>
    private static GameObject New(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static Text AddText(string name, Transform parent, string text)
    {
        var label = New(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Every button also gets a plain, unfilled Image, which Screen skips.
    /// </summary>
    private static T AddButton<T>(string name, Transform parent, UnityAction onClick) where T : Button
    {
        var go = New(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<T>();
        button.onClick.AddListener(onClick);
        return button;
    }

    private static T AddToggle<T>(string name, Transform parent) where T : Toggle
    {
        var go = New(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The matcher goes on the widget's own object.
    /// </summary>
    private static T Bind<T>(Component widget, string key) where T : UiSettingsMatcher
    {
        var matcher = widget.gameObject.AddComponent<T>();
        matcher.SettingKey = key;
        return matcher;
    }

    private static BoxCollider2D Trigger(GameObject go, float width, float height)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
        return box;
    }

    /// <summary>
    /// The horizontal zone of -10 to 10 matches the chunk's width of 20. The vertical zone defaults
    /// to 0 to 0, and each sprite name becomes a child with a SpriteRenderer.
    /// </summary>
    private static T Randomizer<T>(string name, Transform chunk, params string[] sprites) where T : EnvironmentRandomizer
    {
        var randomizer = New(name, chunk).AddComponent<T>();
        randomizer.SourceObjects = new List<GameObject>();
        randomizer.HorizontalZone = new RangeF(-10, 10);
        randomizer.VerticalZone = new RangeF(0, 0);
        foreach (var sprite in sprites)
            New(sprite, randomizer.transform).AddComponent<SpriteRenderer>();
        return randomizer;
    }

    /// <summary>
    /// Texts are named Distance0 to Distance4 (or Record0 to Record4), with D0 taking the first.
    /// </summary>
    private static void Digits(GUI_Distance distance, string name)
    {
        var digits = new Text[5];
        for (int i = 0; i < 5; i++)
            digits[i] = AddText(name + i, distance.transform, "0");
        distance.D0 = digits[0];
        distance.D1 = digits[1];
        distance.D2 = digits[2];
        distance.D3 = digits[3];
        distance.D4 = digits[4];
    }

    private static void SetField(object target, string field, object value)
    {
        // A misspelt field name makes GetField return null, and SetValue then throws a
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    #endregion
}
