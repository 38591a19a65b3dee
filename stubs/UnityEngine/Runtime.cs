// Stand-in for the Unity engine's runtime services: Time, Input, Application, PlayerPrefs (a file
// in the data folder), Debug, Random (seedable) and Social. The host sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset() { timeScale = 1; deltaTime = time = 0; frameCount = 0; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { Escape = 27, Home = 278, Menu = 319 }

    /// <summary>The host puts this frame's touches and held keys here; they clear after the frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        public static void HoldKey(KeyCode key) { keys.Add(key); }

        public static void SetTouches(params Touch[] frameTouches) { touches = frameTouches; }

        internal static void Clear() { keys.Clear(); touches = new Touch[0]; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum LogType { Error, Warning, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static string _dataPath = Path.Combine(Path.GetTempPath(), "runner-data");

        /// <summary>Set by the host; PlayerPrefs and cached files live here.</summary>
        public static string persistentDataPath
        {
            get { return _dataPath; }
            // Unity's persistentDataPath is read-only; this stub lets the host set it, creates the
            // folder and drops the loaded PlayerPrefs so the next read comes from the new folder.
            set { _dataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Unload(); }
        }

        /// <summary>Set by the host: offline unless it runs with the network.</summary>
        public static NetworkReachability internetReachability { get; set; }

        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; private set; }

        internal static void Reset(string dataPath)
        {
            logMessageReceived = null;
            internetReachability = NetworkReachability.NotReachable;
            OpenedUrls.Clear();
            QuitRequested = false;
            if (dataPath != null) persistentDataPath = dataPath;
        }

        public static void LoadLevel(string name) { Engine.LoadLevel(name); }

        /// <summary>
        /// Unity would open the address; this stub only records it in OpenedUrls and reports it.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Engine.Report("url", url);
        }

        /// <summary>
        /// Unity's player would close here; this stub only sets QuitRequested and reports it, so
        /// the game keeps running.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
            Engine.Report("quit", "the application quits");
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Engine.Report(type.ToString().ToLowerInvariant(), condition);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Unload() { values = null; }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Every Set writes the whole file at once, where Unity keeps changes in memory until
            // Save or quit, so a value set by one host is read by the next host on the same
            // folder.
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message) { Application.Log(message?.ToString(), "", LogType.Warning); }
        public static void LogError(object message) { Application.Log(message?.ToString(), "", LogType.Error); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary>
        /// Seeding makes a System.Random, so a given seed gives a different sequence than Unity's
        /// own generator would.
        /// </summary>
        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>An int from min up to but not including max.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    /// <summary>Reports go to the active platform; without one, nothing is signed in.</summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active?.localUser ?? new NoUser(); } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active == null) callback(false);
            else Active.ReportScore(score, board, callback);
        }

        private class NoUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback(false); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}
