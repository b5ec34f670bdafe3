// Stand-in for the Unity engine, not Unity itself: time, input, screen, application and scenes,
// saved preferences, logging, gizmos, resources, layers and the attributes that the game's
// scripts call, written from those calls. The host sets input for one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Advanced by the frame step that the host gives, not by the wall clock.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            unscaledTime += step;
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
    }

    public static class Input
    {
        private static Touch[] touchList = new Touch[0];
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        /// <summary>
        /// Never set here, so it stays the zero vector, whereas Unity's reports the pointer's
        /// position in pixels.
        /// </summary>
        public static Vector3 mousePosition { get; }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        /// <summary>
        /// The host has no mouse: its pointer is a touch.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        /// <summary>
        /// The host's input for the next frame.
        /// </summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touchList = new[] { new Touch { phase = phase, position = position } };
        }

        public static void SetKey(KeyCode key, bool down)
        {
            (down ? keysDown : keysUp).Add(key);
        }

        internal static void EndFrame()
        {
            touchList = new Touch[0];
            keysDown.Clear();
            keysUp.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Defaults to 480 by 800 and can be set by the host, whereas Unity's Screen.width and
        /// height are read-only and report the real window.
        /// </summary>
        public static int width { get; set; } = 480;

        public static int height { get; set; } = 800;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static int loadedLevel { get; internal set; } = -1;

        public static string loadedLevelName
        {
            get { return Engine.SceneName(loadedLevel); }
        }

        /// <summary>
        /// Loads at the start of the next frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.RequestLoad(index);
        }

        /// <summary>
        /// Progress stops at 0.9 until allowSceneActivation.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Engine.RequestLoadAsync(levelName);
        }

        /// <summary>
        /// Sends OnDisable and OnDestroy to the live objects, then saves the preferences.
        /// </summary>
        public static void Quit()
        {
            Engine.Quit();
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Kept in a file that survives runs: PLAYERPREFS_PATH, or FilePath, names it.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");

        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values = null;
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(filePath))
                    {
                        foreach (var line in File.ReadAllLines(filePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                            values[Uri.UnescapeDataString(line[0])] = Parse(line[1], Uri.UnescapeDataString(line[2]));
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void SetFloat(string key, float value) => Values[key] = value;

        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllLines(filePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + kv.Value.GetType().Name + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        private static object Parse(string type, string text)
        {
            switch (type)
            {
                case "Int32": return int.Parse(text, CultureInfo.InvariantCulture);
                case "Single": return float.Parse(text, CultureInfo.InvariantCulture);
                default: return text;
            }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output with a text prefix, whereas Unity sends the message to its own
        /// log with a severity and context.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    /// <summary>
    /// Nothing is drawn; the lines are kept so that a host can look at them.
    /// </summary>
    public static class Gizmos
    {
        public static readonly List<KeyValuePair<Vector3, Vector3>> Lines = new List<KeyValuePair<Vector3, Vector3>>();

        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) => Lines.Add(new KeyValuePair<Vector3, Vector3>(from, to));

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    /// <summary>
    /// Serves the assets that the host registers; a registered GameObject leaves the scene.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
                go.isAsset = true;
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out var asset) ? asset as T : null;
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) => Engine.LayerIndex(layerName);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;

        public RequireComponent(Type requiredComponent)
        {
            this.m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            this.m_Type0 = requiredComponent;
            this.m_Type1 = requiredComponent2;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public string name
        {
            get { return Engine.SceneName(this.buildIndex); }
        }

        /// <summary>
        /// The scene's roots; objects kept on load are not the scene's.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            return Engine.Roots.Where(go => !go.persistent && !go.isAsset).ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Application.loadedLevel };
    }
}
