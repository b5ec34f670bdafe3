/*
 * Gives each subclass one shared instance through Instance, which is resolved lazily. The cached
 * static is returned while it is alive; otherwise the scene is searched, then a prefab named by
 * SingletonPrefabAttribute is loaded from Resources, and failing that a new GameObject is created.
 * Awake and OnDestroy keep the cache and the don't-destroy flag consistent with that lookup.
 */
using System;
using System.Linq;
using UnityEngine;
using Altevel;
using Logger = Altevel.Logger;

namespace Singleton
{
    public abstract class Singleton<T> : MonoBehaviour
        where T : MonoBehaviour
    {
        public bool IsDontDestroyable;

        private static T instance = default(T);
        public static T Instance
        {
            get
            {
                if (instance != null)
                    return instance;

                var type = typeof(T);

                // FindObjectsOfType returns only active objects. The first is kept, and each other
                // match loses its whole GameObject, not just the component.
                var objects = GameObject.FindObjectsOfType<T>();
                if (objects.Length > 0)
                {
                    instance = objects[0];
                    if (objects.Length > 1)
                    {
                        Logger.LogWarningFormat("There is more than one instance of Singleton of type '{0}'. Keeping the first. Destroying the others.", type);
                        for (int i = 1; i < objects.Length; ++i)
                            GameObject.DestroyImmediate(objects[i].gameObject);
                    }

                    return instance;
                }

                // Looked up on the concrete type; because the attribute is declared Inherited, a
                // subclass of an attributed class uses its parent's prefab name.
                var singletonPrefabAttribute = Attribute.GetCustomAttribute(type, typeof(SingletonPrefabAttribute)) as SingletonPrefabAttribute;
                if (singletonPrefabAttribute != null)
                {
                    var prefabName = singletonPrefabAttribute.Name;
                    var dontDestroyable = singletonPrefabAttribute.IsDontDestroyable;
                    if (string.IsNullOrEmpty(prefabName))
                    {
                        Logger.LogErrorFormat("Prefab name is empty for Singleton type of '{0}'.", type);
                        // Returning null leaves the static unset, so the next Instance read
                        // repeats the whole search.
                        return null;
                    }

                    var prefab = Resources.Load<GameObject>(prefabName);
                    var go = prefab != null ? GameObject.Instantiate(prefab) : null;
                    if (go == null)
                    {
                        Logger.LogErrorFormat("Could not find Prefab '{0}' int Resources for loading Singleton type of '{1}'.", prefabName, type);
                        return null;
                    }
                    // Replaces the "(Clone)" suffix Instantiate adds, so the object carries the
                    // prefab's name.
                    go.name = prefabName;

                    instance = go.GetComponent<T>();
                    if (instance == null)
                    {
                        // When the prefab root has no such component, one on a child is accepted,
                        // even if that child is inactive.
                        instance = go.GetComponentsInChildren<T>(true).FirstOrDefault();
                        if (instance == null)
                        {
                            Logger.LogWarningFormat("There wasn't a component type of '{0}' inside prefab '{1}'. Autoadding.", type, prefabName);
                            instance = go.AddComponent<T>();
                            // The attribute's IsDontDestroyable is applied only to a component
                            // added here. A component already in the prefab keeps its serialized
                            // value. Awake ran before the flag was set, so it is acted on here.
                            var singletonComponent = instance.gameObject.GetComponent<Singleton<T>>();
                            singletonComponent.IsDontDestroyable = dontDestroyable;
                            if (dontDestroyable)
                                DontDestroyOnLoad(go);
                        }
                    }
                }
                else
                {
                    // Named from the type, for example "[Singleton]UserSettings".
                    var singletonObject = new GameObject("[Singleton]" + type.Name);
                    instance = singletonObject.AddComponent<T>();

                    Logger.LogFormat("Autocreating Singleton type of {0}. GameObject '{1}'", type, singletonObject.name);
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            // Goes through Instance rather than this, so the object kept across scene loads is the
            // resolved instance's; if none is cached yet, this runs the lookup above.
            if (this.IsDontDestroyable)
                DontDestroyOnLoad(Instance.gameObject);
        }

        protected virtual void OnDestroy()
        {
            // Clearing the static lets the next Instance access find or create a fresh object
            // after this one is gone; a destroyed duplicate leaves the kept instance in place.
            if (instance == this)
                instance = null;
        }
    }

    [AttributeUsage(System.AttributeTargets.Class, Inherited = true)]
    public class SingletonPrefabAttribute : System.Attribute
    {
        /// <summary>
        /// Resources path given to Resources.Load; if it is null or empty, Instance logs an error
        /// and returns null.
        /// </summary>
        public readonly string Name;
        public readonly bool IsDontDestroyable;

        public SingletonPrefabAttribute(string name, bool isDontDestroyable)
        {
            Name = name;
            IsDontDestroyable = isDontDestroyable;
        }

        public SingletonPrefabAttribute(string name)
        {
            Name = name;
            IsDontDestroyable = false;
        }
    }
}
