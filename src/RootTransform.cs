/*
 * Scene-wide lookups limited to the hierarchy under the RootTransform singleton; reading Instance
 * may first locate or create that object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Singleton;

public class RootTransform : Singleton<RootTransform>
{
    public static T[] FindSceneComponentsOfType<T>(bool includeInactive = true)
        where T : Component
    {
        // Passes true, so inactive descendants and the root object itself are searched.
        return Instance.GetComponentsInChildren<T>(true);
    }

    public static GameObject[] FindSceneObjectsOfType<T>(bool includeInactive = true)
        where T : Component
    {
        var components = Instance.GetComponentsInChildren<T>(true);
        return components.Select(x => x.gameObject).ToArray();
    }

    public static T FindComponent<T>()
    {
        var components = Instance.GetComponentsInChildren<T>(true);
        // Returns the first match in hierarchy order, or default when none exists.
        return components.FirstOrDefault();
    }

    /// <summary>
    /// Collects only the root's direct children, in sibling order.
    /// </summary>
    public static List<Transform> GetRoots()
    {
        var result = new List<Transform>();
        var root = Instance.transform;
        for (var i = 0; i < root.childCount; i++)
        {
            result.Add(root.GetChild(i));
        }
        return result;
    }
}
