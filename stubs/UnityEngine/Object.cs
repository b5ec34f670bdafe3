// Stand-in for the Unity engine, not Unity itself: the object model (Object, GameObject,
// Component, Transform, Behaviour, MonoBehaviour) that the game's scripts call, written from
// those calls. Engine.cs runs their messages, coroutines, triggers and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
    }

    public class Object
    {
        internal bool destroyed;
        private string objectName = string.Empty;
        public HideFlags hideFlags;

        public virtual string name
        {
            get { return this.objectName; }
            set { this.objectName = value; }
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // Reference equality only, so a destroyed object's Equals(null) is false here, unlike
            // Unity, whose Equals agrees with the == operator.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return this.name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Engine.Clone(original);
        }

        public static void Destroy(Object obj)
        {
            Engine.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // This stub keeps the whole hierarchy of the object's root, while Unity only keeps
            // root objects and components on them, and logs a warning for anything else.
            go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Components on active objects, in the order the objects were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so asking for GameObject finds nothing here, unlike
            // Unity, which returns the active game objects.
            return Engine.Objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool persistent;
        internal bool isAsset;
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            this.transform = new Transform();
            this.Attach(this.transform);
            Engine.Register(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return this.active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                var parent = this.transform.parent;
                return this.active && !this.destroyed && !this.isAsset && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value == this.active)
                return;
            bool was = this.activeInHierarchy;
            this.active = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the components that the type requires first, then the type itself.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (t != null && !this.components.Any(c => !c.destroyed && t.IsInstanceOfType(c)))
                        this.AddComponent(t);
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            this.Attach(component);
            Engine.Added(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            this.components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (var c in this.components)
            {
                if (!c.destroyed && c is T t)
                    return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return this.components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            this.GetComponentsInChildren(includeInactive, result);
            return result.ToArray();
        }

        /// <summary>
        /// This object and its descendants, depth first.
        /// </summary>
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            this.Collect(includeInactive, result);
        }

        private void Collect<T>(bool includeInactive, List<T> result)
        {
            if (!includeInactive && !this.activeInHierarchy)
                return;
            result.AddRange(this.GetComponents<T>());
            foreach (var child in this.transform.children.ToArray())
                child.gameObject.Collect(includeInactive, result);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public GameObject gameObject
        {
            get { return this.owner; }
        }

        public Transform transform
        {
            get { return this.owner.transform; }
        }

        public override string name
        {
            get { return this.owner.name; }
            set { this.owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return this.owner.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return this.owner.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            this.owner.GetComponentsInChildren(includeInactive, result);
        }
    }

    /// <summary>
    /// Position and scale only: the game's scripts use no rotation.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return this.parentTransform; }
            set { this.SetParent(value, true); }
        }

        public Transform root
        {
            get { return this.parentTransform == null ? this : this.parentTransform.root; }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        public Vector3 lossyScale
        {
            get { return this.parentTransform == null ? this.localScale : Vector3.Scale(this.parentTransform.lossyScale, this.localScale); }
        }

        public Vector3 position
        {
            get
            {
                if (this.parentTransform == null)
                    return this.localPosition;
                return this.parentTransform.position + Vector3.Scale(this.parentTransform.lossyScale, this.localPosition);
            }
            set
            {
                if (this.parentTransform == null)
                    this.localPosition = value;
                else
                    this.localPosition = Divide(value - this.parentTransform.position, this.parentTransform.lossyScale);
            }
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        public void SetParent(Transform newParent)
        {
            this.SetParent(newParent, true);
        }

        /// <summary>
        /// Keeps the world position and scale unless told otherwise; an object that leaves or
        /// enters an inactive parent is disabled or enabled.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = this.position;
            Vector3 scale = this.lossyScale;
            bool was = this.gameObject.activeInHierarchy;
            if (this.parentTransform != null)
                this.parentTransform.children.Remove(this);
            this.parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                this.position = pos;
                this.localScale = newParent == null ? scale : Divide(scale, newParent.lossyScale);
            }
            Engine.ActiveChanged(this.gameObject, was);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return this.m_Enabled; }
            set
            {
                if (this.m_Enabled == value)
                    return;
                this.m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return this.m_Enabled && this.owner != null && this.owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even when the object is inactive, while Unity refuses with an
            // error in that case.
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        /// <summary>
        /// Calls the named method after the delay, in scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            // A name with no matching method does nothing when the call comes due, while Unity
            // logs an error for it.
            Engine.Schedule(this.gameObject, this, methodName, time);
        }
    }
}
