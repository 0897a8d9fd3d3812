// Stand-in for the Unity engine's platform services: Debug, Input, Screen, Application,
// SystemInfo, PlayerPrefs (a JSON file), Resources, Handheld, TouchScreenKeyboard, AndroidJava*.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write(message?.ToString()); }
        /// <summary>
        /// Here LogError adds "ERROR: " to the text and stores it in Runtime.Log like any other
        /// line, while Unity logs the message unchanged with the error log type.
        /// </summary>
        public static void LogError(object message) { Write("ERROR: " + message); }

        static void Write(string line)
        {
            lock (Runtime.Log) Runtime.Log.Add(line);
            if (Runtime.Echo) Console.WriteLine(line);
        }
    }

    public enum KeyCode { None, Escape, Space, Return, Q, W, C }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>The key counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { down.Clear(); }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// Always 1920 in this stub, whatever the window; Unity gives the current screen height in
        /// pixels.
        /// </summary>
        public static int height { get { return 1920; } }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, so checks for Android or iPhone are false here; Unity
        /// reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool runInBackground { get; set; }

        /// <summary>From the setting SYSTEM_LANGUAGE, English when unset.</summary>
        public static SystemLanguage systemLanguage
        {
            // Comes from an environment variable, read case-insensitively, where Unity asks the
            // operating system; a value that does not parse also gives English.
            get
            {
                string s = Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE");
                return Enum.TryParse(s, true, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name in this stub, not the device identifier Unity computes.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    /// <summary>Kept in a JSON file: the setting PLAYER_PREFS, else playerprefs.json beside the program.</summary>
    public static class PlayerPrefs
    {
        static JObject data;
        static string path;

        static JObject Data
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PLAYER_PREFS");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
                if (data == null || p != path)
                {
                    path = p;
                    data = File.Exists(p) ? JObject.Parse(File.ReadAllText(p)) : new JObject();
                }
                return data;
            }
        }

        static void Save(string key, JToken value)
        {
            Data[key] = value;
            // Each Set rewrites the whole file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(path, Data.ToString(Formatting.Indented));
        }

        public static bool HasKey(string key) { return Data[key] != null; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JToken t = Data[key];
            return t != null && t.Type == JTokenType.String ? (string)t : defaultValue;
        }
        public static void SetString(string key, string value) { Save(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            JToken t = Data[key];
            return t != null && t.Type == JTokenType.Integer ? (int)t : defaultValue;
        }
        public static void SetInt(string key, int value) { Save(key, value); }
    }

    public static class Resources
    {
        /// <summary>Reads the file under Resources/ beside the program, whatever its extension.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                // Only Texture2D loads, from the first file with a matching name; any other T
                // gives null here, unlike Unity, which loads every asset type.
                if (typeof(T) == typeof(Texture2D)) return Texture2D.FromBytes(File.ReadAllBytes(f), Path.GetFileName(path)) as T;
            }
            return null;
        }
    }

    public static class Handheld
    {
        public static int vibrations { get; private set; }
        /// <summary>
        /// Only counts calls; no device vibrates.
        /// </summary>
        public static void Vibrate() { vibrations++; }
    }

    public enum TouchScreenKeyboardType { Default, NumberPad }

    /// <summary>The on-screen keyboard; the console's "keyboard" command types into the open one.</summary>
    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }

        internal static TouchScreenKeyboard current;
        int closedAt = int.MaxValue;

        public string text { get; set; }
        public Status status { get; private set; }
        public static bool hideInput { get; set; }
        public static bool visible { get { return current != null && Runtime.frameCount <= current.closedAt; } }

        /// <summary>
        /// The type argument is ignored and no keyboard appears.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default)
        {
            current = new TouchScreenKeyboard { text = text, status = Status.Visible };
            return current;
        }

        /// <summary>Ends the input; it stays visible through the next frame, where the scripts read it.</summary>
        public static void Close(Status how)
        {
            if (current == null) return;
            current.status = how;
            current.closedAt = Runtime.frameCount + 1;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw new Exception("AndroidJavaObject is only available on Android"); }
        protected AndroidJavaObject() { }
        public T Get<T>(string fieldName) { throw new Exception("Android only"); }
        public T GetStatic<T>(string fieldName) { throw new Exception("Android only"); }
        public T Call<T>(string methodName, params object[] args) { throw new Exception("Android only"); }
        public void Call(string methodName, params object[] args) { throw new Exception("Android only"); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw new Exception("AndroidJavaClass is only available on Android"); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
    }
}
