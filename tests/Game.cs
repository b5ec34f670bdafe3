using System;
using System.IO;
using System.Linq;
using AdToApp;
using Altevel.AdToApp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the example does, on a clean engine, fresh saved settings and stand-ins.
/// </summary>
public static class Game
{
    /// <summary>
    /// At 30 frames a second, Run(1) makes 30 steps.
    /// </summary>
    public const float Frame = 1f / 30;

    public static void Start(int scene, string prefs = null)
    {
        Engine.Reset();
        // Setting FilePath drops the cached values, so the next read loads the new file, which
        // does not exist yet, and starts out empty.
        PlayerPrefs.FilePath = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        // A fixed seed makes the random choices repeat from one run to the next.
        UnityEngine.Random.InitState(7);
        AppMetrica.Instance.Events.Clear();
        AdToAppBinding.Started.Clear();
        AdToAppBinding.Banners.Clear();
        AdToAppBinding.Shown.Clear();
        // These statics outlive a scene load and would carry one test's ad timing into the next
        // test.
        foreach (var field in new[] { "isInitialized", "isPrewarmed" })
            SetStatic(typeof(AdToAppMixed), field, false);
        SetStatic(typeof(AdToAppMixed), "isFirstAd", true);
        SetStatic(typeof(AdToAppMixed), "lastImageShowTime", 0f);
        SetStatic(typeof(AdToAppMixed), "lastVideoShowTime", 0f);
        Scenes.Setup();
        // LoadLevel only requests the load; the step that follows performs it.
        Application.LoadLevel(scene);
        Engine.Step(Frame);
    }

    /// <summary>
    /// The play scene with a player that no obstacle can hit.
    /// </summary>
    public static PlayerComponent StartSafeRun()
    {
        Start(Altevel.SceneManager.PLAY_SCENE_ID);
        var player = UnityEngine.Object.FindObjectOfType<PlayerComponent>();
        // With the player's collider off, no obstacle can register a hit on it.
        player.GetComponent<BoxCollider2D>().enabled = false;
        return player;
    }

    /// <summary>
    /// No more random obstacles or bonuses, and none left on the road.
    /// </summary>
    public static void StopTraffic()
    {
        Altevel.ObstaclesController.Instance.StopAllCoroutines();
        Assets.Altevel.Scripts.Bonuses.BonusManager.Instance.Probability = 0;
        foreach (var obstacle in UnityEngine.Object.FindObjectsOfType<Altevel.ObstacleComponent>())
            obstacle.ReturnToPool();
    }

    public static void Run(float seconds)
    {
        // Rounding guards against float error: 1 / (1f/30) may not come out as exactly 30, and
        // without rounding the loop could make one step too many or too few.
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
            Engine.Step(Frame);
    }

    public static bool RunUntil(Func<bool> done, float seconds)
    {
        // The condition is checked before each step, and once more at the end, so the result is
        // true when the last step met it.
        for (int i = 0; i < seconds / Frame && !done(); i++)
            Engine.Step(Frame);
        return done();
    }

    public static T Find<T>(string name) where T : Component
    {
        // Single throws when no component of that type has the name, or when more than one does.
        return UnityEngine.Object.FindObjectsOfType<T>().Single(c => c.name == name);
    }

    public static void Click(string name)
    {
        Engine.Click(Find<Selectable>(name));
        Engine.Step(Frame);
    }

    public static void Swipe(Vector2 from, Vector2 to)
    {
        Input.SetTouch(TouchPhase.Began, from);
        Engine.Step(Frame);
        Input.SetTouch(TouchPhase.Ended, to);
        Engine.Step(Frame);
    }

    public static void Key(KeyCode key, bool down)
    {
        Input.SetKey(key, down);
        Engine.Step(Frame);
    }

    private static void SetStatic(Type type, string field, object value)
    {
        // GetField gives null for a name that does not exist, so a misspelled field name fails
        // here with a NullReferenceException.
        type.GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, value);
    }
}
