/*
 * Tests the player in the play scene: lane changes from swipes, buttons and direct calls, and
 * swipe classification. It also covers picking up and firing rockets, the crash with its saved
 * record and game over panel, and pausing. Game.StartSafeRun returns the player for a run. Tests
 * that place their own cars with CarAt call Game.StopTraffic first.
 */
using System.Linq;
using Altevel;
using Assets.Altevel.Scripts.Bonuses;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Lanes, rockets, the crash and the pause.
/// </summary>
public class PlayerTests
{
    /// <summary>
    /// Places a car from the first dynamic template in the given lane at x and returns it, taking
    /// the last entry of that lane's list as the one just added.
    /// </summary>
    private static ObstacleDynamicComponent CarAt(int line, float x)
    {
        var oc = ObstaclesController.Instance;
        oc.CreateObstacle(line, x, oc.OriginalObstacles.FindIndex(o => o is ObstacleDynamicComponent));
        return (ObstacleDynamicComponent)oc.OnSceneObstacles[line].Last();
    }

    [Fact]
    public void SwipesAndControlsChangeLanesAndTheControlsVisibilityIsSaved()
    {
        var player = Game.StartSafeRun();
        Program.Play("swipe up");
        // The player starts in lane 1. One swipe up gives 2, then a swipe down and the Down button
        // give 0, and Up gives 1.
        Assert.Equal(2, player.Line);
        Game.Run(1);
        // Within a second the player has moved to lane 2's height, to three decimals.
        Assert.Equal(RoadManager.Instance.GetLineY(2), player.PositionY, 3);
        Program.Play("swipe down");
        Game.Click("Down");
        Assert.Equal(0, player.Line);
        Game.Click("Up");
        Assert.Equal(1, player.Line);

        Game.Click("ShowControls");
        Assert.False(UserSettings.Instance.IsControlVisible);
        Assert.False(Game.Find<Animator>("Controllers").GetBool("IsVisible"));
        // Hidden controls are saved, so a restart on the same prefs keeps them hidden and the
        // toggle off.
        Game.Start(Altevel.SceneManager.PLAY_SCENE_ID, PlayerPrefs.FilePath);
        Assert.False(Game.Find<Animator>("Controllers").GetBool("IsVisible"));
        Assert.False(Game.Find<Toggle>("ShowControls").isOn);
    }

    [Fact]
    public void LanesStopAtTheEdges()
    {
        var player = Game.StartSafeRun();
        // Five moves each way exceed the lanes, so the lane must clamp at Lines.Max and at
        // Lines.Min.
        for (int i = 0; i < 5; i++)
            player.MoveUp();
        Assert.Equal(RoadManager.Instance.Lines.Max, player.Line);
        for (int i = 0; i < 5; i++)
            player.MoveDown();
        Assert.Equal(RoadManager.Instance.Lines.Min, player.Line);
    }

    [Fact]
    public void ShortAndDiagonalSwipesGiveNone()
    {
        Game.StartSafeRun();
        var from = new Vector2(200, 400);
        // A 50 pixel upward drag is too short and an even 200 by 200 drag too diagonal. A mostly
        // leftward drag counts, but only for one frame.
        Game.Swipe(from, from + new Vector2(0, 50));
        Assert.Equal(TypeOfSwipe.None, Swipe.Instance.CurrentSwipe);
        Game.Swipe(from, from + new Vector2(200, 200));
        Assert.Equal(TypeOfSwipe.None, Swipe.Instance.CurrentSwipe);
        Game.Swipe(from, from + new Vector2(-200, 30));
        Assert.Equal(TypeOfSwipe.Left, Swipe.Instance.CurrentSwipe);
        Engine.Step(Game.Frame);
        Assert.Equal(TypeOfSwipe.None, Swipe.Instance.CurrentSwipe);
    }

    [Fact]
    public void ARocketBonusIsPickedUpAndARocketRemovesTheCarItHits()
    {
        Game.Start(Altevel.SceneManager.PLAY_SCENE_ID);
        Game.StopTraffic();
        var player = Object.FindObjectOfType<PlayerComponent>();
        BonusManager.Instance.Spawn();
        var bonus = Object.FindObjectsOfType<RocketBonus>().Single();
        // Lanes 0 to 3 are searched for the one whose height matches the bonus, and the player is
        // then clicked towards it.
        int lane = Enumerable.Range(0, 4).Single(l => System.Math.Abs(RoadManager.Instance.GetLineY(l) - bonus.transform.position.y) < 0.01);
        while (player.Line != lane)
            Game.Click(player.Line < lane ? "Up" : "Down");

        Assert.True(Game.RunUntil(() => player.RocketsCount == 1, 6));
        Assert.False(bonus.gameObject.activeSelf);
        Engine.Step(Game.Frame);
        Assert.Equal("1", Game.Find<Text>("Rockets").text);
        Assert.True(Game.Find<Animator>("RocketShoot").GetBool("IsVisible"));

        var car = CarAt(player.Line, 10);
        Program.Play("key space");
        Assert.True(Game.RunUntil(() => !car.gameObject.activeSelf, 1));
        // The rocket deactivates the car without putting it in the destroyed state that a crash
        // sets.
        Assert.False(car.IsDestroyed);
        Assert.Equal("0", Game.Find<Text>("Rockets").text);
        Assert.False(Game.Find<Animator>("RocketShoot").GetBool("IsVisible"));
        Assert.True(Game.RunUntil(() => !Object.FindObjectsOfType<Rocket>().Any(), 1), "the exploded rocket goes back to its pool");
    }

    [Fact]
    public void AShotNeedsARocketAndComesFromTheButtonOrARightSwipe()
    {
        var player = Game.StartSafeRun();
        Game.Click("Shoot");
        Program.Play("swipe right");
        // With no rockets, neither the button nor a right swipe fires, and with two rockets, each
        // of them fires one.
        Assert.Empty(Object.FindObjectsOfType<Rocket>());
        Assert.Equal(0, player.RocketsCount);

        player.RocketsCount = 2;
        Game.Click("Shoot");
        Program.Play("swipe right");
        Assert.Equal(0, player.RocketsCount);
        Assert.Equal(2, Object.FindObjectsOfType<Rocket>().Length);
    }

    [Fact]
    public void ACrashStopsTheRunSavesTheBestAndShowsTheGameOver()
    {
        Game.Start(Altevel.SceneManager.PLAY_SCENE_ID);
        Game.StopTraffic();
        var player = Object.FindObjectOfType<PlayerComponent>();
        var nearMiss = player.GetComponentsInChildren<AudioSource>().Single();
        CarAt(player.Line + 1, 0);
        var car = CarAt(player.Line, 12);

        // The car in the player's own lane starts at x 12 and arrives later, destroying both the
        // player and itself.
        Assert.True(Game.RunUntil(() => nearMiss.isPlaying, 3) && !player.IsDestroyed, "a car in the next lane plays the near miss");
        Assert.True(Game.RunUntil(() => player.IsDestroyed, 5));
        Assert.True(car.IsDestroyed);
        Assert.Equal(0, EnvironmentManager.Instance.Speed);
        // The crash stops the road and saves this run's distance as the best.
        Assert.Equal(player.TravelDistance, UserSettings.Instance.MaxDistance);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Smoke(Clone)");
        var panel = Object.FindObjectOfType<GUI_GameOver>().GameOverObject;
        // The panel is hidden at the crash and shown after 1.1 seconds. Meanwhile the distance
        // stays frozen and the camera pulls left and widens.
        Assert.False(panel.activeSelf);

        float distance = player.TravelDistance;
        Game.Run(1.1f);
        Assert.True(panel.activeSelf);
        Assert.True(player.GetComponent<Animator>().GetBool("IsCrashed"));
        Assert.Equal(distance, player.TravelDistance);
        var camera = Object.FindObjectOfType<Camera>();
        Assert.True(camera.transform.position.x < -1 && camera.orthographicSize > 5);
    }

    [Fact]
    public void TheBestDistanceIsKeptWhenNotBeaten()
    {
        Game.StartSafeRun();
        // A best of 1000 is above a fresh run's distance, so exploding must leave it alone.
        UserSettings.Instance.MaxDistance = 1000;
        Object.FindObjectOfType<PlayerComponent>().Explode();
        Assert.Equal(1000, UserSettings.Instance.MaxDistance);
    }

    [Fact]
    public void PauseStopsAndResumesTheRun()
    {
        var player = Game.StartSafeRun();
        Game.Click("Pause");
        Assert.True(PlayManager.Instance.IsPaused);
        float distance = player.TravelDistance;
        Game.Run(1);
        Assert.Equal(distance, player.TravelDistance);
        Game.Click("Pause");
        Assert.False(PlayManager.Instance.IsPaused);
        Game.Run(1);
        // While paused for a second the distance stays put, and once resumed it grows by more than
        // 5 in a second.
        Assert.True(player.TravelDistance > distance + 5);
    }
}
