/*
 * Tests the shared helpers: singleton lookup and deduplication, the Globals layers, sorting orders
 * and corner drawing, dictionary views and keyed lists, the search under RootTransform, and the
 * sprite and object pools. Tests that need a scene start one with Game.Start. Engine.Step advances
 * a frame where a result shows only a frame later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Altevel;
using Altevel.Data;
using Singleton;
using UnityEngine;
using Xunit;

public class Probe : Singleton<Probe>
{
}

/// <summary>
/// The second attribute argument shows up below as IsDontDestroyable.
/// </summary>
[SingletonPrefab("PrefabProbe", true)]
public class PrefabProbe : Singleton<PrefabProbe>
{
}

[SingletonPrefab("NoSuchPrefab")]
public class MissingProbe : Singleton<MissingProbe>
{
}

/// <summary>
/// Singletons and the helpers.
/// </summary>
public class HelperTests
{
    /// <summary>
    /// Utils.HashList takes the key from the Key field and the value as the item itself, so the
    /// dictionary maps each key back to its own list entry.
    /// </summary>
    private class Named : IPair
    {
        public string Key;

        public object GetKey() => this.Key;

        public object GetValue() => this;
    }

    [Fact]
    public void SingletonsAreFoundLoadedMadeKeptAndDeduplicated()
    {
        Game.Start(SceneManager.MENU_SCENE_ID);
        var settings = UserSettings.Instance;
        Assert.Equal("UserSettings", settings.name);
        Assert.Equal("[Singleton]SceneManager", SceneManager.Instance.name);
        Game.Click("Play");
        Assert.True(Game.RunUntil(() => SceneManager.IsPlayScene, 2));
        Assert.Same(settings, UserSettings.Instance);
        Assert.True(settings != null);

        new GameObject("a").AddComponent<Probe>();
        var second = new GameObject("b").AddComponent<Probe>();
        Assert.NotNull(Probe.Instance);
        // The second Probe is destroyed, which Unity's overloaded == reports as null.
        Assert.True(second == null);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Probe>());

        var prefab = new GameObject("asset");
        Resources.Register("PrefabProbe", prefab);
        // The instance is named after the path, and the registered object gets no PrefabProbe of
        // its own, so the instance is a separate copy.
        Assert.Equal("PrefabProbe", PrefabProbe.Instance.name);
        Assert.True(PrefabProbe.Instance.IsDontDestroyable);
        Assert.Empty(prefab.GetComponents<PrefabProbe>());
        var kept = PrefabProbe.Instance;
        Application.LoadLevel(SceneManager.MENU_SCENE_ID);
        Engine.Step(Game.Frame);
        Assert.True(kept != null);
        Assert.Same(kept, PrefabProbe.Instance);

        // Console output is captured so the missing-prefab message can be checked, and the finally
        // block restores stdout even if the assertion throws.
        var stdout = Console.Out;
        var log = new System.IO.StringWriter();
        Console.SetOut(log);
        try
        {
            Assert.Null(MissingProbe.Instance);
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Contains("Could not find Prefab 'NoSuchPrefab'", log.ToString());
    }

    [Fact]
    public void GlobalsGiveLayersCornersOrderAndContours()
    {
        Game.Start(SceneManager.LOAD_SCENE_ID);
        Assert.Equal(new[] { 8, 9, 10, 11, 12 }, new[] { Globals.ObstaclesLayerID, Globals.RocketLayerID, Globals.PlayerLayerID, Globals.ObstacleCheckerID, Globals.PlayerNearMissID });
        // The expected orders fall by 1500 per unit of input: -10 gives 30000, 0 gives 15000 and
        // 10 gives 0.
        Assert.Equal(new[] { 30000, 15000, 0 }, new[] { -10f, 0, 10 }.Select(Globals.GetSortingOrder));
        var corners = Globals.GetCorners(new Vector2(1, 1), new Vector2(2, 4));
        // Center (1, 1) and size (2, 4) give x from 0 to 2 and y from -1 to 3, listed
        // counterclockwise from the lower left.
        Assert.Equal(new[] { "(0.00, -1.00)", "(2.00, -1.00)", "(2.00, 3.00)", "(0.00, 3.00)" }, corners.Select(c => c.ToString()));
        Gizmos.Lines.Clear();
        Globals.DrawCorners(corners, Color.red);
        Assert.Equal(4, Gizmos.Lines.Count);
        // By default the four edges close the loop, while passing false adds only three lines and
        // leaves the last edge open.
        Globals.DrawCorners(corners, Color.red, false);
        Assert.Equal(7, Gizmos.Lines.Count);
        Assert.Equal(Color.red, Gizmos.color);
    }

    [Fact]
    public void DictionaryViewsRoundTripAndListsHashByKey()
    {
        var view = Utils.ToView(new Dictionary<string, int> { { "a", 1 }, { "b", 2 } });
        Assert.Equal(2, Utils.FromView(view)["b"]);
        Assert.Throws<ArgumentException>(() => Utils.FromView(view.Concat(view)));

        var list = new List<Named> { new Named { Key = "x" }, new Named { Key = "y" } };
        Dictionary<string, Named> hashed = null;
        Utils.HashList(ref list, ref hashed);
        Assert.IsType<XDictionary<string, Named>>(hashed);
        Assert.Same(list[1], hashed["y"]);
        // A second call with the now filled dictionary must throw on the repeated keys.
        Assert.Throws<ArgumentException>(() => Utils.HashList(ref list, ref hashed));
    }

    [Fact]
    public void RootTransformFindsBelowItselfInactiveIncluded()
    {
        Game.Start(SceneManager.LOAD_SCENE_ID);
        var root = new GameObject("Root").AddComponent<RootTransform>();
        var child = new GameObject("Child");
        child.transform.parent = root.transform;
        var hidden = new GameObject("Hidden").AddComponent<Camera>();
        hidden.transform.parent = child.transform;
        hidden.gameObject.SetActive(false);

        // The camera is inactive and two levels down, yet both searches find it, and GetRoots
        // lists only the root's direct children.
        Assert.Same(hidden, RootTransform.FindComponent<Camera>());
        Assert.Equal(new[] { hidden.gameObject }, RootTransform.FindSceneObjectsOfType<Camera>());
        Assert.Equal(new[] { child.transform }, RootTransform.GetRoots());
    }

    [Fact]
    public void SpritePoolHandsOutHitAndMissMarkers()
    {
        Game.Start(SceneManager.LOAD_SCENE_ID);
        var field = new GameObject("Field");
        var holder = new GameObject("Pool");
        // The fields are set while the holder is inactive, since Unity defers Awake on an inactive
        // object until it is activated.
        holder.SetActive(false);
        var pool = holder.AddComponent<SpritePool>();
        pool.PlacingFieldTransform = field.transform;
        pool.HitPrefab = new GameObject("Hit");
        pool.MissPrefab = new GameObject("Miss");
        pool.hitCount = 1;
        pool.missCount = 1;
        holder.SetActive(true);

        var hit = pool.GetHitInstance();
        Assert.True(hit.activeSelf);
        Assert.Same(field.transform, hit.transform.parent);
        Assert.Equal(HideFlags.HideInHierarchy, hit.hideFlags);
        // With hitCount at 1, the second hit request gets an object with no parent, while the
        // separate miss pool still places its first copy under the field.
        Assert.Null(pool.GetHitInstance().transform.parent);
        Assert.Same(field.transform, pool.GetMissInstance().transform.parent);
    }

    [Fact]
    public void TheFrameRateIsCappedAndThePoolReusesFreeCopies()
    {
        Game.Start(SceneManager.MENU_SCENE_ID);
        Assert.Equal(30, Application.targetFrameRate);

        var template = new GameObject("Template");
        ObjectPool.CreatePool(template, 2);
        var first = ObjectPool.GetObject(template);
        var second = ObjectPool.GetObject(template);
        var third = ObjectPool.GetObject(template);
        // The pool was created with two copies, yet it still yields a distinct third, and a
        // returned copy is handed out again.
        Assert.Equal(3, new[] { first, second, third }.Distinct().Count());
        second.ReturnToPool();
        Assert.Same(second, ObjectPool.GetObject(template));
    }
}
