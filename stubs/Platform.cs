// Stand-in for UnityEngine's player services: Time, Input (pointer and touch that the host sets),
// Screen, SleepTimeout, Application, SystemInfo, Debug (standard output), PlayerPrefs (a file under
// Application.persistentDataPath), JsonUtility (System.Text.Json), Resources (assets the host
// registers) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; Unity's attribute keeps it in a public header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        /// <summary>Scaled seconds of the last frame; inside FixedUpdate, the fixed step.</summary>
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime * timeScale : frameDelta; } }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        /// <summary>
        /// Fixed at Unity's default step of 0.02 seconds and not settable by scripts, unlike
        /// Unity's Time.fixedDeltaTime.
        /// </summary>
        internal const float fixedDeltaTime = 0.02f;
        static float frameDelta;

        internal static void Advance(float realSeconds)
        {
            unscaledDeltaTime = realSeconds;
            frameDelta = realSeconds * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = 0f;
            frameDelta = unscaledDeltaTime = 0f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool held, pressPending, releasePending, downNow, upNow;
        static Vector3 pointer;

        public static Vector3 mousePosition { get { return pointer; } }

        public static bool GetMouseButton(int button) { return button == 0 && held; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && downNow; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && upNow; }

        /// <summary>
        /// The single mouse-style pointer counts as one touch while held and in its release frame,
        /// whereas Unity reports no touches for a mouse; GetTouch also never reports Moved during a
        /// drag.
        /// </summary>
        public static int touchCount { get { return held || upNow ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            return new Touch { phase = downNow ? TouchPhase.Began : upNow ? TouchPhase.Ended : TouchPhase.Stationary };
        }

        /// <summary>The pointer goes down at (x, y) from the next frame on; while it is down, it moves
        /// there (a drag).</summary>
        public static void Press(float x, float y)
        {
            pointer = new Vector3(x, y, 0);
            if (!held) pressPending = true;
        }

        /// <summary>The pointer goes up at the next frame.</summary>
        public static void Release() { releasePending = true; }

        internal static void BeginFrame()
        {
            downNow = pressPending;
            upNow = releasePending && !pressPending && held;
            if (pressPending) held = true;
            if (upNow) held = false;
            pressPending = false;
            if (upNow || !held) releasePending = false;
        }

        internal static void Reset()
        {
            held = pressPending = releasePending = downNow = upNow = false;
            pointer = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 size, where Unity reports the real window or display.
        /// </summary>
        public static int width { get { return 1280; } }

        public static int height { get { return 720; } }

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { LinuxEditor = 16, Android = 11 }

    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 43 }

    public static class Application
    {
        /// <summary>
        /// Always reports the Linux editor, and the identifier and Unity version below are fixed
        /// strings, not values from a build.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }

        public static bool isEditor { get { return true; } }

        public static string identifier { get { return "com.example.game"; } }

        public static string unityVersion { get { return "stand-in"; } }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>The folder named by GAME_DATA, else persistent/ beside the program.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The user interface language of this machine.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.TwoLetterISOLanguageName == "zh")
                {
                    if (c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK")) return SystemLanguage.ChineseTraditional;
                    return c.Name.Contains("Hans") || c.Name.EndsWith("CN") ? SystemLanguage.ChineseSimplified : SystemLanguage.Chinese;
                }
                return c.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        /// <summary>Runs OnApplicationQuit on every script; the host then ends its run.</summary>
        public static void Quit() { Engine.Quit(); }
    }

    public enum DeviceType { Desktop = 3 }

    /// <summary>This machine, which has no graphics device.</summary>
    public static class SystemInfo
    {
        public static string deviceModel { get { return RuntimeInformation.OSDescription; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return string.Empty; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0"; } }
        public static int graphicsMemorySize { get { return 0; } }
        /// <summary>
        /// Memory available to the .NET garbage collector in megabytes, which can differ from the
        /// physical memory Unity reports.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }

        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }

        /// <summary>A line in the scene view; there is no renderer, so nothing is drawn.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Saved in playerprefs.json under Application.persistentDataPath at every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : string.Empty;
        }

        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllText(FilePath, "{}");
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also fills public properties with setters and skips private fields
        /// marked for serialization, while Unity's JsonUtility does the reverse.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Public fields are filled from the JSON object; unknown keys are ignored.</summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers an asset under its Resources path; the host does this for the art and
        /// prefabs that the scripts load.</summary>
        public static void Add(string path, Object asset) { assets[path] = asset; }

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object o) ? o as T : null;
        }

        internal static void Clear() { assets.Clear(); }
    }
}
