/*
 * Tests the running game: road chunks scrolling and recycling, and the five-digit distance and
 * record displays. It also covers the difficulty steps for speed, obstacles per cycle and spawn
 * period, and the traffic spawner's lanes, spacing and random picks. Most tests start with
 * Game.StartSafeRun and advance time with Game.Run or Engine.Step. State is read from the
 * EnvironmentManager, ObstaclesController and DifficultyManager singletons.
 */
using System.Linq;
using Altevel;
using UnityEngine;
using Xunit;

/// <summary>
/// The run, the difficulty and the traffic.
/// </summary>
public class RunTests
{
    /// <summary>
    /// Joins the digit texts from D4 down to D0, so a distance of 53 reads 00053.
    /// </summary>
    private static string Shown(GUI_Distance d) => d.D4.text + d.D3.text + d.D2.text + d.D1.text + d.D0.text;

    private static int CarTemplate => ObstaclesController.Instance.OriginalObstacles.FindIndex(o => o is ObstacleDynamicComponent);

    [Fact]
    public void TheRoadScrollsChunksRecycleAndTheDistanceShows()
    {
        var player = Game.StartSafeRun();
        var chunks = EnvironmentManager.Instance.Chunks.ToList();
        // Each chunk has two randomizers, and the one other than the road elements randomizer
        // already holds objects at the start.
        Assert.All(chunks, c => Assert.Equal(2, c.Randomizers.Count));
        Assert.All(chunks, c => Assert.NotEmpty(c.Randomizers.First(r => !(r is RoadElementsRandomizer)).CurrentObjects));

        Game.Run(5);

        // Five seconds give 50 to 56 units, about 10 to 11 per second.
        Assert.InRange(player.TravelDistance, 50, 56);
        Assert.True(chunks.Max(c => c.transform.position.x) > 20, "a chunk passing the recycle line goes to the front");
        // No chunk lags more than one unit behind ChunkRegeneratePostion, and the road texture
        // offset has moved forward.
        Assert.All(chunks, c => Assert.True(c.transform.position.x > EnvironmentManager.Instance.ChunkRegeneratePostion - 1));
        Assert.True(Game.Find<Renderer>("RoadSurface").material.GetTextureOffset("_MainTex").x > 0);
        Assert.Equal(((int)player.TravelDistance).ToString("00000"), Shown(Game.Find<GUI_Distance>("Distance")));
        // In a fresh run the record shows the current distance.
        Assert.Equal(((int)player.TravelDistance).ToString("00000"), Shown(Game.Find<GUI_Distance>("Record")));
    }

    [Fact]
    public void TheDistanceDigitsWrapAndTheRecordKeepsTheBest()
    {
        var player = Game.StartSafeRun();
        player.TravelDistance = 123456;
        Engine.Step(Game.Frame);
        // Only the last five digits show, so 123456 gives 23456, and the last digit may already
        // have moved on after the frame.
        Assert.StartsWith("2345", Shown(Game.Find<GUI_Distance>("Distance")));

        UserSettings.Instance.MaxDistance = 500;
        Game.Start(Altevel.SceneManager.PLAY_SCENE_ID, PlayerPrefs.FilePath);
        Game.Run(1);
        // The saved best of 500 shows until the distance passes it, and at 600 the record follows
        // the distance.
        Assert.Equal("00500", Shown(Game.Find<GUI_Distance>("Record")));
        Object.FindObjectOfType<PlayerComponent>().TravelDistance = 600;
        Engine.Step(Game.Frame);
        Assert.StartsWith("006", Shown(Game.Find<GUI_Distance>("Record")));
    }

    [Fact]
    public void DifficultyRaisesSpeedAndObstaclesAndShortensThePeriod()
    {
        var player = Game.StartSafeRun();
        var em = EnvironmentManager.Instance;
        var oc = ObstaclesController.Instance;

        Game.Run(3.1f);
        // After 3.1 seconds the speed has risen to about 10.6 and the spawn period has started
        // shortening.
        Assert.InRange(em.Speed, 10.55f, 10.65f);
        Assert.True(oc.CreationPeriod.Value < oc.CreationPeriod.Max);

        player.TravelDistance = 1200;
        Game.Run(1.1f);
        // At a distance of 1200 the obstacle count steps up to 3 and the period resets to within
        // 0.03 of its maximum.
        Assert.Equal(3, oc.ObstaclesPerCycle.Value);
        Assert.InRange(oc.CreationPeriod.Value, oc.CreationPeriod.Max - 0.03f, oc.CreationPeriod.Max);

        // At 3000 the count is at its maximum, and the period is sampled twice to see it still
        // falls.
        player.TravelDistance = 3000;
        Game.Run(1.1f);
        float period = oc.CreationPeriod.Value;
        Game.Run(1.1f);
        Assert.Equal(oc.ObstaclesPerCycle.Max, oc.ObstaclesPerCycle.Value);
        Assert.True(oc.CreationPeriod.Value < period, "past the count's limit the period goes on shortening");
    }

    [Fact]
    public void DifficultyStopsAtItsLimits()
    {
        var player = Game.StartSafeRun();
        var dm = DifficultyManager.Instance;
        // The very large rates and distance push every value to its limit within one step.
        dm.SpeedIncreaseRate = 100;
        dm.ObstaclesSpawnPeriodDecrease = 100;
        player.TravelDistance = 100000;
        Game.Run(1.1f);

        var oc = ObstaclesController.Instance;
        Assert.Equal(dm.SpeedLimit, EnvironmentManager.Instance.Speed);
        Assert.Equal(oc.ObstaclesPerCycle.Max, oc.ObstaclesPerCycle.Value);
        Assert.Equal(oc.CreationPeriod.Min, oc.CreationPeriod.Value);

        player.Explode();
        float speed = EnvironmentManager.Instance.Speed;
        Game.Run(2);
        Assert.Equal(0, EnvironmentManager.Instance.Speed);
        // The speed is 0 right after the explosion and still 0 two seconds later, so difficulty
        // steps no longer raise it.
        Assert.Equal(0, speed);
    }

    [Fact]
    public void TrafficSpawnsPooledOnLanes()
    {
        Game.StartSafeRun();
        var oc = ObstaclesController.Instance;
        var kinds = new System.Collections.Generic.HashSet<string>();
        Assert.True(Game.RunUntil(() =>
        {
            kinds.UnionWith(Object.FindObjectsOfType<ObstacleComponent>().Select(o => o.name));
            // Runs until two distinct template names have appeared, for up to 20 seconds.
            return kinds.Count == 2;
        }, 20),
            "the spawner picks every template");

        var live = Object.FindObjectsOfType<ObstacleComponent>();
        Assert.NotEmpty(live);
        // Every live obstacle sits in a lane from 0 to 3 at that lane's height, is listed under
        // that lane, and is a clone of a template.
        Assert.All(live, o => Assert.InRange(o.Line, 0, 3));
        Assert.All(live, o => Assert.Equal(RoadManager.Instance.GetLineY(o.Line), o.transform.position.y, 3));
        Assert.All(live, o => Assert.Contains(o, oc.OnSceneObstacles[o.Line]));
        Assert.All(live, o => Assert.EndsWith("(Clone)", o.name));
    }

    [Fact]
    public void CarsSlowBehindSlowerOnesCrashIntoWrecksAndLeavePastTheDestroyLine()
    {
        Game.StartSafeRun();
        Game.StopTraffic();
        var oc = ObstaclesController.Instance;
        oc.CreateObstacle(2, 10, CarTemplate);
        var front = (ObstacleDynamicComponent)oc.OnSceneObstacles[2].Single();
        oc.CreateObstacle(2, 0, CarTemplate);
        var rear = (ObstacleDynamicComponent)oc.OnSceneObstacles[2].Last();
        front.Speed = 3;
        rear.Speed = 8;
        int created = 0, removed = 0;
        front.Created += o => created++;
        front.Removed += o => removed++;

        // The rear car starts 10 behind at speed 8 against 3, and must drop to 3 while the gap is
        // still over 2.
        Assert.True(Game.RunUntil(() => rear.Speed == 3, 5), "the rear car takes the speed of the slower one ahead");
        Assert.True(front.transform.position.x - rear.transform.position.x > 2, "before the two touch");
        Assert.False(rear.IsDestroyed);

        front.Explode(rear.ObstacleCollider);
        Assert.True(Game.RunUntil(() => rear.IsDestroyed, 5), "a car that meets a wreck crashes");
        // The wreck leaves lane 2 empty once it has passed the destroy line, raising Removed once,
        // and reactivating it raises Created once.
        Assert.True(Game.RunUntil(() => !front.gameObject.activeSelf && oc.OnSceneObstacles[2].Count == 0, 10));
        Assert.Equal(1, removed);
        front.gameObject.SetActive(true);
        Assert.Equal(1, created);
    }

    [Fact]
    public void ObstaclesKeepTheirSpacingPerLane()
    {
        Game.StartSafeRun();
        var oc = ObstaclesController.Instance;
        oc.MinDistanceToObstacle = 1000;
        int most = 0;
        // With a 1000 unit minimum gap, no lane may ever hold more than one obstacle over 200
        // frames, and at least one obstacle must appear.
        for (int i = 0; i < 200; i++)
        {
            Engine.Step(Game.Frame);
            most = System.Math.Max(most, oc.OnSceneObstacles.Values.Max(l => l.Count));
        }
        Assert.Equal(1, most);
    }

    [Fact]
    public void RandomPicksReachTheTopLaneAndTheLastTemplate()
    {
        Game.StartSafeRun();
        Game.StopTraffic();
        var oc = ObstaclesController.Instance;
        // Forty rounds must reach lane 3 and the last template, which fails if a random range
        // leaves out its upper end.
        for (int i = 0; i < 40; i++)
        {
            oc.CreateObstacle();
            oc.CreateObstacle(0);
            Assets.Altevel.Scripts.Bonuses.BonusManager.Instance.Spawn();
        }
        var live = Object.FindObjectsOfType<ObstacleComponent>();
        Assert.Contains(live, o => o.Line == 3);
        Assert.Contains(live, o => o.name.StartsWith(oc.OriginalObstacles.Last().name));
        float top = RoadManager.Instance.GetLineY(3);
        Assert.Contains(Object.FindObjectsOfType<RocketBonus>(), b => System.Math.Abs(b.transform.position.y - top) < 0.01);

        var roadElements = Object.FindObjectOfType<RoadElementsRandomizer>();
        var lines = Enumerable.Range(0, 40).Select(i => { roadElements.Regenerate(); return roadElements.Line; }).ToList();
        // The road elements randomizer must also reach lane 3 within 40 regenerations.
        Assert.Contains(3, lines);
    }
}
