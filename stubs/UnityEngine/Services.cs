// Stand-in for Unity's static services: Time, PlayerPrefs (in memory, optionally kept in a file), Debug,
// Input (keys the host presses for one frame), Application, SystemInfo, Social (the sign-in service:
// it prints the report and answers true) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        /// <summary>A fixed 1/60 s frame, scaled.</summary>
        public static float deltaTime => timeScale / 60f;
        public static float time { get; internal set; }
    }

    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        static string file;

        /// <summary>Keeps the prefs in this file: loads it now, saves it on each change.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length < 3) continue;
                values[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                    : p[0] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key) is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteAll() { values.Clear(); Save(); }

        internal static void Clear() { values.Clear(); file = null; }

        static object Get(string key) => values.TryGetValue(key ?? "", out var v) ? v : null;

        static void Set(string key, object value) { values[key ?? ""] = value; Save(); }

        static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "int" : kv.Value is float ? "float" : "string")
                + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR " + message);
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum KeyCode { F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>The host presses a key: it is down for the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// A fixed string in this stub, whereas Unity returns the version set in the project's
        /// player settings.
        /// </summary>
        public static string version => "1.0";
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform actually running,
        /// so every platform check takes the Android branch.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>Set by Quit; the host ends its loop.</summary>
        public static bool quitRequested { get; internal set; }

        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);

        /// <summary>
        /// Only prints and sets quitRequested in this stub, unlike Unity, which closes the player
        /// and ignores the call in the editor.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); quitRequested = true; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The host's machine name in this stub, not a per-device identifier as in Unity.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string deviceModel => RuntimeInformation.OSArchitecture + " host";
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("Social.ReportProgress " + achievementID + " " + progress);
            callback(true);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class PropertyAttribute : Attribute { public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
}
