// Plain stand-in for the Unity engine's runtime services: time, application, saved
// preferences, logging, resources (art is missing: blank placeholders) and input (touches only).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Equal to deltaTime here; Unity smooths this value over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static bool inFrame;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>The game's data folder (holds uLua/); set by the host.</summary>
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
        /// <summary>Where PlayerPrefs are kept; set by the host.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-player");
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always LinuxPlayer, whatever the machine actually runs.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; }
        public static void LoadLevel(string name) { Engine.LoadLevel(name, true); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.LoadLevel(levelName, true); }
        public static void LoadLevelAdditive(string name) { Engine.LoadAdditive(name); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) prefs[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return prefs;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> p in Prefs) lines.Add(Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value));
            System.IO.File.WriteAllLines(File, lines);
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string s;
            int v;
            return Prefs.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string s;
            return Prefs.TryGetValue(key, out s) ? s : defaultValue;
        }
        /// <summary>
        /// Each set rewrites the whole file at once. Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting, and this stub has no public Save.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); Save(); }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        /// <summary>The exception and where it was thrown, on one line.</summary>
        public static void LogException(Exception e)
        {
            string trace = e.StackTrace ?? "";
            int end = trace.IndexOf('\n');
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + " " + (end < 0 ? trace : trace.Substring(0, end)).Trim());
        }
    }

    public static class Resources
    {
        /// <summary>Prefabs the host gives for paths whose scripts the game needs; any other path gets a placeholder.</summary>
        public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object prefab;
            if (prefabs.TryGetValue(path, out prefab)) return prefab;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // An unknown path gives a new blank object here, where Unity returns null.
            if (systemTypeInstance == typeof(GameObject)) return new GameObject(name, true);
            Object o = (Object)Activator.CreateInstance(systemTypeInstance);
            o.name = name;
            return o;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }

    public enum KeyCode { None = 0, A = 97, D = 100 }

    /// <summary>No keyboard; a touch the host delivers (a press or a click) is a key going down on the coming frame.</summary>
    public static class Input
    {
        static int touchFrame = -1;
        public static void Touch() { touchFrame = Time.frameCount + 1; }
        public static bool anyKeyDown { get { return Time.frameCount == touchFrame; } }
        public static bool GetKey(KeyCode key) { return false; }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            // An unknown name is added as a new layer here; Unity returns -1 for it.
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public enum Space { World, Self }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
