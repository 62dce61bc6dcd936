// Stand-in for Unity's runtime services: Time, Application, Screen, SystemInfo, Input,
// PlayerPrefs (a file in the data folder) and Debug (the player log in the data folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Russian = 30,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    // Fixed frames of 1/30 s; game time is scaled by timeScale.
    public static class Time
    {
        const float kFrameTime = 1f / 30f;
        static double s_dTime;
        static double s_dUnscaledTime;
        static float s_fDeltaTime = kFrameTime;
        static float s_fTimeScale = 1f;
        static int s_nFrameCount;

        public static float time { get { return (float)s_dTime; } }
        public static float deltaTime { get { return s_fDeltaTime; } }
        public static float unscaledDeltaTime { get { return kFrameTime; } }
        public static float unscaledTime { get { return (float)s_dUnscaledTime; } }
        public static int frameCount { get { return s_nFrameCount; } }

        public static float timeScale
        {
            get { return s_fTimeScale; }
            set { s_fTimeScale = Math.Max(0f, value); }
        }

        internal static void BeginFrame()
        {
            s_nFrameCount++;
            s_fDeltaTime = kFrameTime * s_fTimeScale;
            s_dTime += s_fDeltaTime;
            s_dUnscaledTime += kFrameTime;
        }
    }

    public static class Application
    {
        static int s_nTargetFrameRate = -1;

        // The player's data folder (StandIn.Engine.DataPath), created on first use.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.DataPath);
                return Engine.DataPath;
            }
        }

        // This is the phone game.
        public static RuntimePlatform platform
        {
            // Always Android here, whatever machine runs it, whereas Unity reports the platform
            // the player is actually running on.
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            // Always false here, whereas Unity gives true when the code runs inside the Editor.
            get { return false; }
        }

        public static int targetFrameRate
        {
            get { return s_nTargetFrameRate; }
            // The value is only stored: Time still advances by fixed 1/30 s frames whatever it is
            // set to, whereas Unity tries to run at this rate.
            set { s_nTargetFrameRate = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return Engine.SystemLanguage; }
        }

        // There is one scene and no scene loading.
        public static string loadedLevelName
        {
            // Always empty here, whereas Unity gives the name of the loaded scene.
            get { return string.Empty; }
        }

        // Ends the run: OnApplicationQuit is sent at the end of the frame.
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    // A phone portrait screen.
    public static class Screen
    {
        static int s_nWidth = 405;
        static int s_nHeight = 720;
        static bool s_bFullScreen = true;

        public static int width { get { return s_nWidth; } }
        public static int height { get { return s_nHeight; } }

        public static bool fullScreen
        {
            get { return s_bFullScreen; }
            set { s_bFullScreen = value; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size shows at once in width and height here, whereas in Unity the switch
            // takes effect only when the current frame ends.
            s_nWidth = width;
            s_nHeight = height;
            s_bFullScreen = fullscreen;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // The same fixed identifier on every run and every machine, whereas Unity gives a
            // value particular to the device.
            get { return "standin-device-0001"; }
        }

        public static string deviceName
        {
            get { return "StandIn Phone"; }
        }
    }

    // Keys and the pointer as set by the host through StandIn.Engine.
    public static class Input
    {
        static readonly HashSet<KeyCode> s_setPending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_setDown = new HashSet<KeyCode>();
        static Vector3 s_mousePosition;

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
            internal set { s_mousePosition = value; }
        }

        // A key press lasts one frame: GetKey and GetKeyDown are true in that frame only.
        public static bool GetKey(KeyCode key)
        {
            // In Unity, GetKey stays true for every frame the key is held; here it matches
            // GetKeyDown.
            return s_setDown.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_setDown.Contains(key);
        }

        internal static void PressKey(KeyCode key)
        {
            s_setPending.Add(key);
        }

        internal static void BeginFrame()
        {
            s_setDown.UnionWith(s_setPending);
            s_setPending.Clear();
        }

        internal static void EndFrame()
        {
            s_setDown.Clear();
        }
    }

    // Typed values kept in <data folder>/playerprefs.txt, written on every change.
    public static class PlayerPrefs
    {
        const char kInt = 'i';
        const char kFloat = 'f';
        const char kString = 's';
        static Dictionary<string, KeyValuePair<char, string>> s_dicPrefs;
        static string s_strFile;

        static string FilePath
        {
            get { return Path.Combine(Engine.DataPath, "playerprefs.txt"); }
        }

        static Dictionary<string, KeyValuePair<char, string>> Prefs
        {
            get
            {
                string path = FilePath;
                if (s_dicPrefs == null || s_strFile != path)
                {
                    Load(path);
                }
                return s_dicPrefs;
            }
        }

        static void Load(string path)
        {
            s_strFile = path;
            s_dicPrefs = new Dictionary<string, KeyValuePair<char, string>>();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3 && parts[0].Length == 1)
                {
                    s_dicPrefs[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
                }
            }
        }

        public static void Save()
        {
            Dictionary<string, KeyValuePair<char, string>> prefs = Prefs;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> item in prefs)
            {
                sb.Append(item.Value.Key).Append('\t').Append(Escape(item.Key)).Append('\t').Append(Escape(item.Value.Value)).Append('\n');
            }
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(s_strFile, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    c = s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i];
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        static void Set(string key, char kind, string value)
        {
            Prefs[key] = new KeyValuePair<char, string>(kind, value);
            // Each Set, DeleteKey and DeleteAll writes the file at once, whereas Unity keeps
            // changes in memory until Save is called or the application quits.
            Save();
        }

        // The stored value if the key holds that kind of value, otherwise null.
        static string Get(string key, char kind)
        {
            if (Prefs.TryGetValue(key, out KeyValuePair<char, string> item) && item.Key == kind)
            {
                return item.Value;
            }
            return null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, kInt, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value = Get(key, kInt);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, kFloat, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string value = Get(key, kFloat);
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Set(key, kString, value ?? string.Empty);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, kString) ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
    }

    // Writes to <data folder>/player.log, as Unity's player log; never to the console.
    public static class Debug
    {
        static StreamWriter s_writer;
        static string s_strFile;

        static void Write(string kind, object message)
        {
            string path = Path.Combine(Engine.DataPath, "player.log");
            if (s_writer == null || s_strFile != path)
            {
                if (s_writer != null)
                {
                    s_writer.Dispose();
                }
                Directory.CreateDirectory(Engine.DataPath);
                FileStream stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                s_writer = new StreamWriter(stream, new UTF8Encoding(false));
                s_writer.AutoFlush = true;
                s_strFile = path;
            }
            s_writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " [" + kind + "] " + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
        }
    }
}
