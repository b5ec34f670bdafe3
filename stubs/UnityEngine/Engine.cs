// Stand-in for the Unity engine, not Unity itself: the player loop that the host drives. It sends
// the scripts' messages by name, runs coroutines and Invokes, tests 2D trigger boxes, loads the
// scenes that the host registers and copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: scenes, layers, the collision matrix and frames.
    /// </summary>
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly string[] layers = new string[32];
        /// <summary>
        /// After Reset no pair of layers collides until SetCollision turns it on, unlike Unity,
        /// whose layer collision matrix starts with every pair on.
        /// </summary>
        private static readonly bool[,] collisions = new bool[32, 32];
        private static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        private static int deferred;
        private static int pendingLoad = -1;
        private static AsyncOperation pendingAsync;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool HasQuit { get; internal set; }

        internal static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(go => !go.destroyed).ToList(); }
        }

        internal static IEnumerable<GameObject> Roots
        {
            get { return Objects.Where(go => go.transform.parent == null); }
        }

        /// <summary>
        /// Destroys every object with its messages, as quitting does, and clears time, input,
        /// scenes and layers.
        /// </summary>
        public static void Reset()
        {
            Quit();
            objects.Clear();
            coroutines.Clear();
            invocations.Clear();
            toDestroy.Clear();
            scenes.Clear();
            overlaps.Clear();
            Array.Clear(layers, 0, layers.Length);
            Array.Clear(collisions, 0, collisions.Length);
            layers[0] = "Default";
            deferred = 0;
            pendingLoad = -1;
            pendingAsync = null;
            HasQuit = false;
            Time.Reset();
            Input.EndFrame();
            Application.loadedLevel = -1;
            Application.targetFrameRate = -1;
            AudioListener.pause = false;
        }

        /// <summary>
        /// A scene of the build settings, in index order, and the code that builds its objects.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void SetLayer(int index, string name)
        {
            layers[index] = name;
        }

        public static void SetCollision(string layerA, string layerB, bool collide)
        {
            int a = LayerMask.NameToLayer(layerA), b = LayerMask.NameToLayer(layerB);
            collisions[a, b] = collide;
            collisions[b, a] = collide;
        }

        internal static int LayerIndex(string name)
        {
            return Array.IndexOf(layers, name);
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < scenes.Count ? scenes[index].Key : string.Empty;
        }

        /// <summary>
        /// One frame: a scene load asked for in the last one, pending Starts, Update, coroutines
        /// and Invokes, LateUpdate, triggers and delayed destroys, then the frame's input is
        /// cleared. A loaded scene is thus started and updated before the host sees it.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);

            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                Load(index);
            }

            foreach (var b in Behaviours())
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }

            foreach (var b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    Send(b, "Update");
            }

            foreach (var co in coroutines.ToList())
            {
                if (!co.done && co.Ready())
                    Advance(co);
            }

            foreach (var call in invocations.Where(i => i.due <= Time.time).ToList())
            {
                invocations.Remove(call);
                if (call.target != null)
                    Send(call.target, call.method);
                else if (call.gameObject != null)
                    SendMessage(call.gameObject, call.method);
            }

            foreach (var b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    Send(b, "LateUpdate");
            }

            // Trigger messages come after LateUpdate here, while Unity's 2D physics sends them in
            // its fixed step, before Update.
            Triggers();

            foreach (var obj in toDestroy.ToList())
                DestroyNow(obj);
            toDestroy.Clear();

            if (pendingAsync != null)
            {
                // Progress here grows by the frame's unscaled time rather than by real loading
                // work, and it holds at 0.9 while allowSceneActivation is false.
                pendingAsync.progress = Math.Min(0.9f, pendingAsync.progress + Time.unscaledDeltaTime);
                if (pendingAsync.allowSceneActivation && pendingAsync.progress >= 0.9f)
                {
                    pendingLoad = pendingAsync.scene;
                    pendingAsync.progress = 1;
                    pendingAsync.isDone = true;
                    pendingAsync = null;
                }
            }

            Input.EndFrame();
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
                throw new ArgumentException("Scene " + index + " is not in the build settings.");
            pendingLoad = index;
        }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            int index = SceneIndex(name);
            if (index < 0)
                throw new ArgumentException("Scene '" + name + "' is not in the build settings.");
            pendingAsync = new AsyncOperation { scene = index };
            return pendingAsync;
        }

        /// <summary>
        /// Destroys all that is not kept on load, builds the scene, then wakes its objects once all
        /// of them exist.
        /// </summary>
        private static void Load(int index)
        {
            foreach (var go in Roots.Where(go => !go.persistent && !go.isAsset).ToList())
                DestroyNow(go);
            Application.loadedLevel = index;
            deferred++;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                deferred--;
            }
            foreach (var go in Roots.ToList())
                Activate(go);
        }

        /// <summary>
        /// What quitting sends to the live objects: OnDisable, then OnDestroy.
        /// </summary>
        internal static void Quit()
        {
            // Only OnDisable and OnDestroy are sent here; Unity sends OnApplicationQuit to the
            // scripts first.
            foreach (var go in Roots.ToList())
                DestroyNow(go);
            HasQuit = true;
        }

        /// <summary>
        /// A click as a pointer makes it: enter, down, up, the click, exit.
        /// </summary>
        public static void Click(Selectable selectable)
        {
            var data = new PointerEventData();
            selectable.OnPointerEnter(data);
            selectable.OnPointerDown(data);
            selectable.OnPointerUp(data);
            if (selectable is Button button)
                button.OnPointerClick(data);
            else if (selectable is Toggle toggle)
                toggle.OnPointerClick(data);
            selectable.OnPointerExit(data);
        }

        #region Objects

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Added(Component component)
        {
            if (deferred == 0)
                Enable(component);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now == was || deferred > 0)
                return;
            if (now)
                Activate(go);
            else
                Deactivate(go, true);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (deferred > 0 || !behaviour.awoken)
                return;
            if (behaviour.enabled)
                Enable(behaviour);
            else
                Disable(behaviour, false);
        }

        private static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (var c in go.components.ToList())
                Enable(c);
            foreach (var child in go.transform.children.ToList())
                Activate(child.gameObject);
        }

        private static void Enable(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.enableCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enableCalled = true;
                Send(c, "OnEnable");
            }
        }

        private static void Deactivate(GameObject go, bool stopCoroutines)
        {
            foreach (var c in go.components.ToList())
                Disable(c, stopCoroutines);
            foreach (var child in go.transform.children.ToList())
                Deactivate(child.gameObject, stopCoroutines);
        }

        private static void Disable(Component c, bool stopCoroutines)
        {
            if (stopCoroutines && c is MonoBehaviour mb)
                StopCoroutines(mb);
            if (!c.enableCalled)
                return;
            c.enableCalled = false;
            Send(c, "OnDisable");
        }

        internal static void DestroyLater(Object obj)
        {
            if (!toDestroy.Contains(obj))
                toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList())
                    DestroyNow(c);
                go.destroyed = true;
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
                return;
            }

            var component = (Component)obj;
            Disable(component, true);
            if (component.awoken)
                Send(component, "OnDestroy");
            component.destroyed = true;
            invocations.RemoveAll(i => ReferenceEquals(i.target, component));
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        #endregion

        #region Messages

        /// <summary>
        /// Calls the most derived method of that name, private ones too; a Start that returns an
        /// IEnumerator runs as a coroutine.
        /// </summary>
        internal static void Send(Component target, string name, object arg = null)
        {
            if (!(target is MonoBehaviour mb) || target.destroyed)
                return;
            var method = Find(target.GetType(), name, arg == null ? 0 : 1);
            if (method == null)
                return;
            object result;
            try
            {
                result = method.Invoke(target, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // The script's exception goes on to the host and ends the rest of this Step, while
                // Unity logs exceptions thrown by messages and carries on with the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine)
                StartCoroutine(mb, routine);
        }

        internal static void SendMessage(GameObject go, string name, object arg = null)
        {
            foreach (var c in go.components.ToList())
                Send(c, name, arg);
        }

        private static MethodInfo Find(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            if (methods.TryGetValue(key, out var found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; found == null && t != typeof(Behaviour); t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            methods[key] = found;
            return found;
        }

        internal static void Schedule(GameObject go, MonoBehaviour target, string method, float delay)
        {
            invocations.Add(new Invocation { gameObject = go, target = target, method = method, due = Time.time + delay });
        }

        private class Invocation
        {
            public GameObject gameObject;
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        private static void Advance(Coroutine co)
        {
            co.frame = Time.frameCount;
            if (!co.routine.MoveNext())
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds w)
                co.resumeAt = Time.time + w.seconds;
        }

        #endregion

        #region Physics 2D

        private static void Triggers()
        {
            var colliders = Objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // No Rigidbody2D is needed here, while Unity's 2D physics gives no trigger
                    // contact between two colliders when neither has a Rigidbody2D attached.
                    if (!collisions[a.gameObject.layer, b.gameObject.layer] || !(a.isTrigger || b.isTrigger) || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    string message = overlaps.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    SendMessage(a.gameObject, message, b);
                    SendMessage(b.gameObject, message, a);
                }
            }
            // A pair that stops overlapping, or whose collider is disabled or destroyed, simply
            // drops out of the set; Unity sends OnTriggerExit2D for it.
            overlaps = now;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            Rect ra = a.WorldBox(), rb = b.WorldBox();
            return ra.xMin < rb.xMax && rb.xMin < ra.xMax && ra.yMin < rb.yMax && rb.yMin < ra.yMax;
        }

        #endregion

        #region Instantiate

        /// <summary>
        /// Copies the hierarchy with its public and [SerializeField] fields; references into the
        /// copied hierarchy point at the copies. The copy wakes once it is whole.
        /// </summary>
        internal static Object Clone(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            deferred++;
            try
            {
                root = CloneTree(source, map);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = source.transform.position;
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, pair.Value, c.GetType(), map);
                }
            }
            finally
            {
                deferred--;
            }
            if (deferred == 0)
                Activate(root);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (CopyValue(f.GetValue(source), map, out var value))
                        f.SetValue(target, value);
                }
            }
        }

        private static bool CopyValue(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType)
                return true;
            if (value is Object obj)
            {
                copy = map.TryGetValue(obj, out var mapped) ? mapped : obj;
                return true;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    CopyValue(array.GetValue(i), map, out var item);
                    result.SetValue(item, i);
                }
                copy = result;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var result = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                {
                    CopyValue(element, map, out var item);
                    result.Add(item);
                }
                copy = result;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, type, map);
                return true;
            }
            return false;
        }

        #endregion
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;

        internal bool Ready()
        {
            if (this.wait is WaitForSeconds)
                return Time.time >= this.resumeAt;
            if (this.wait is Coroutine other)
                return other.done;
            if (this.wait is AsyncOperation op)
                return op.isDone;
            return Time.frameCount > this.frame;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;

        public bool allowSceneActivation { get; set; } = true;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }
}
