using System.Collections.Generic;
using UnityEngine;

public static class MonoExt
{
    /// <summary>
    /// The component of type T on the same object, looked up once and kept in the cache.
    /// </summary>
    public static T GetComponent<T>(this Component component, ref T cache)
        where T : Component
    {
        if (cache == null)
        {
            cache = component.GetComponent<T>();
        }
        return cache;
    }

    /// <summary>
    /// The first T of the scene, looked up once and kept in the cache.
    /// </summary>
    public static T FindComponent<T>(this Component component, ref T cache)
        where T : Component
    {
        if (cache == null)
        {
            cache = Object.FindObjectOfType<T>();
        }
        return cache;
    }

    /// <summary>
    /// Fills the list from the children, inactive ones included, while it is empty.
    /// </summary>
    public static List<T> GetComponentsInChildren<T>(this Component component, ref List<T> list)
        where T : Component
    {
        if (list.Count == 0)
        {
            component.GetComponentsInChildren(true, list);
        }
        return list;
    }

    /// <summary>
    /// Every T of the loaded scene, inactive ones included.
    /// </summary>
    public static List<T> FindAllScriptsWithComponent<T>()
        where T : Component
    {
        var result = new List<T>();
        foreach (var root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
        {
            result.AddRange(root.GetComponentsInChildren<T>(true));
        }
        return result;
    }
}
