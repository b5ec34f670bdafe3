/*
 * Keeps, per template, a list of copies and treats any inactive copy as free. GetObject activates
 * the first free copy or instantiates a new one, and ReturnToPool only deactivates, so the copy
 * stays listed. All state is one static dictionary keyed by template object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Copies of a template, handed out active and free again once deactivated.
/// </summary>
public static class ObjectPool
{
    private static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// Makes count inactive copies of the template.
    /// </summary>
    public static void CreatePool(GameObject template, int count)
    {
        // Destroyed templates compare equal to null under Unity's == operator, so their lists are
        // dropped here.
        foreach (var stale in pools.Keys.Where(k => k == null).ToList())
        {
            pools.Remove(stale);
        }
        List<GameObject> copies;
        if (!pools.TryGetValue(template, out copies))
        {
            copies = new List<GameObject>();
            pools.Add(template, copies);
        }
        for (int i = 0; i < count; i++)
        {
            var copy = Object.Instantiate(template);
            copy.SetActive(false);
            copies.Add(copy);
        }
    }

    public static void CreatePool<T>(T template, int count)
        where T : Component
    {
        CreatePool(template.gameObject, count);
    }

    /// <summary>
    /// A free copy, made active; one more is made when none is free.
    /// </summary>
    public static GameObject GetObject(GameObject template)
    {
        List<GameObject> copies;
        if (!pools.TryGetValue(template, out copies))
        {
            // An unknown template gets an empty list first, so GetObject works without CreatePool.
            CreatePool(template, 0);
            copies = pools[template];
        }
        // Copies destroyed elsewhere are removed before the search.
        copies.RemoveAll(c => c == null);
        var copy = copies.FirstOrDefault(c => !c.activeSelf);
        if (copy == null)
        {
            copy = Object.Instantiate(template);
            copies.Add(copy);
        }
        // A copy that its caller deactivates directly is also treated as free again.
        copy.SetActive(true);
        return copy;
    }

    public static T GetComponent<T>(T template)
        where T : Component
    {
        return GetObject(template.gameObject).GetComponent<T>();
    }

    public static void ReturnToPool(this GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

    public static void ReturnToPool(this Component component)
    {
        component.gameObject.SetActive(false);
    }
}
