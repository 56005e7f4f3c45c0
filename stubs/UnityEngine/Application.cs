// Stand-in for the Unity engine's device and app services: Application, Screen, SystemInfo, Input, Debug, Resources, TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // Settings from the environment, read at start and on Engine.Reset().
    internal static class Settings
    {
        internal static int screenWidth;
        internal static int screenHeight;
        internal static string operatingSystem;
        internal static string dataDir;
        internal static SystemLanguage language;

        static Settings()
        {
            Load();
        }

        internal static void Load()
        {
            screenWidth = 1080;
            screenHeight = 1920;
            string screen = Environment.GetEnvironmentVariable("BOOP_SCREEN");
            if (!string.IsNullOrEmpty(screen))
            {
                string[] parts = screen.ToLowerInvariant().Split('x');
                if (parts.Length == 2 && int.TryParse(parts[0], out int w) && int.TryParse(parts[1], out int h) && w > 0 && h > 0)
                {
                    screenWidth = w;
                    screenHeight = h;
                }
            }

            operatingSystem = Environment.GetEnvironmentVariable("BOOP_OS");
            if (string.IsNullOrEmpty(operatingSystem))
                operatingSystem = "Android OS 7.0 / API-24 (NRD90M/1234)";

            dataDir = Environment.GetEnvironmentVariable("BOOP_DATA_DIR");
            if (string.IsNullOrEmpty(dataDir))
                dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "boop-player");

            language = LanguageFrom(Environment.GetEnvironmentVariable("LC_ALL"))
                ?? LanguageFrom(Environment.GetEnvironmentVariable("LANG"))
                ?? SystemLanguage.English;
        }

        // "de_DE.UTF-8" -> German; null when unset or unknown.
        static SystemLanguage? LanguageFrom(string locale)
        {
            if (string.IsNullOrEmpty(locale))
                return null;
            string code = locale.Split('_', '.', '-', '@')[0].ToLowerInvariant();
            switch (code)
            {
                case "af": return SystemLanguage.Afrikaans;
                case "ar": return SystemLanguage.Arabic;
                case "eu": return SystemLanguage.Basque;
                case "be": return SystemLanguage.Belarusian;
                case "bg": return SystemLanguage.Bulgarian;
                case "ca": return SystemLanguage.Catalan;
                case "zh": return SystemLanguage.Chinese;
                case "cs": return SystemLanguage.Czech;
                case "da": return SystemLanguage.Danish;
                case "nl": return SystemLanguage.Dutch;
                case "en": return SystemLanguage.English;
                case "c":
                case "posix": return SystemLanguage.English;
                case "et": return SystemLanguage.Estonian;
                case "fo": return SystemLanguage.Faroese;
                case "fi": return SystemLanguage.Finnish;
                case "fr": return SystemLanguage.French;
                case "de": return SystemLanguage.German;
                case "el": return SystemLanguage.Greek;
                case "he": return SystemLanguage.Hebrew;
                case "hu": return SystemLanguage.Hungarian;
                case "is": return SystemLanguage.Icelandic;
                case "id": return SystemLanguage.Indonesian;
                case "it": return SystemLanguage.Italian;
                case "ja": return SystemLanguage.Japanese;
                case "ko": return SystemLanguage.Korean;
                case "lv": return SystemLanguage.Latvian;
                case "lt": return SystemLanguage.Lithuanian;
                case "nb":
                case "nn":
                case "no": return SystemLanguage.Norwegian;
                case "pl": return SystemLanguage.Polish;
                case "pt": return SystemLanguage.Portuguese;
                case "ro": return SystemLanguage.Romanian;
                case "ru": return SystemLanguage.Russian;
                case "sh":
                case "sr":
                case "hr": return SystemLanguage.SerboCroatian;
                case "sk": return SystemLanguage.Slovak;
                case "sl": return SystemLanguage.Slovenian;
                case "es": return SystemLanguage.Spanish;
                case "sv": return SystemLanguage.Swedish;
                case "th": return SystemLanguage.Thai;
                case "tr": return SystemLanguage.Turkish;
                case "uk": return SystemLanguage.Ukrainian;
                case "vi": return SystemLanguage.Vietnamese;
                default: return SystemLanguage.Unknown;
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    /// <summary>
    /// Unity's enum also has ChineseSimplified and ChineseTraditional, so Unknown has a different
    /// number here than in Unity.
    /// </summary>
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        // Records for the host and tests.
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool quitRequested;

        /// <summary>
        /// Always Android, whatever machine runs the program, while Unity reports the platform that
        /// is actually running.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>
        /// A fixed id, not the package name of a built app as in Unity.
        /// </summary>
        public static string bundleIdentifier
        {
            get { return "com.example.game"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get { return Settings.language; }
        }

        // The folder from BOOP_DATA_DIR (made if missing).
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Settings.dataDir);
                return Settings.dataDir;
            }
        }

        /// <summary>
        /// Only prints and records the URL, while Unity hands it to the device to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL: " + url);
            OpenedURLs.Add(url);
        }

        // Records the request; the host ends the run (sending OnApplicationQuit through Engine.ApplicationQuit).
        public static void Quit()
        {
            quitRequested = true;
        }

        internal static void ResetRecords()
        {
            OpenedURLs.Clear();
            quitRequested = false;
            targetFrameRate = -1;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size comes from BOOP_SCREEN, 1080 by 1920 by default, and does not follow the device
        /// or its rotation as Unity's does.
        /// </summary>
        public static int width
        {
            get { return Settings.screenWidth; }
        }

        public static int height
        {
            get { return Settings.screenHeight; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return Settings.operatingSystem; }
        }

        /// <summary>
        /// A fixed name here, unlike Unity, which reports the device's model.
        /// </summary>
        public static string deviceModel
        {
            get { return "Generic Android Phone"; }
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape exists here, while Unity's KeyCode lists every key, with Escape also at 27.
        /// </summary>
        Escape = 27
    }

    // A single touch seen as mouse button 0; the host sets it, each Step derives the edges.
    public static class Input
    {
        static bool s_PendingHeld;
        static Vector3 s_PendingPosition;
        static bool s_Held;
        static bool s_Down;
        static bool s_Up;
        static Vector3 s_Position;
        static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        // Host: the touch's held state and screen position from the next Step on.
        public static void SetPointer(bool held, Vector3 screenPos)
        {
            s_PendingHeld = held;
            s_PendingPosition = screenPos;
        }

        // Host: GetKeyDown(key) is true during the next Step only.
        public static void QueueKeyDown(KeyCode key)
        {
            s_PendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            s_Down = s_PendingHeld && !s_Held;
            s_Up = !s_PendingHeld && s_Held;
            s_Held = s_PendingHeld;
            s_Position = s_PendingPosition;
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
        }

        internal static void Reset()
        {
            s_PendingHeld = s_Held = s_Down = s_Up = false;
            s_PendingPosition = s_Position = Vector3.zero;
            s_PendingKeys.Clear();
            s_KeysDown.Clear();
        }

        public static Vector3 mousePosition
        {
            get { return s_Position; }
        }

        /// <summary>
        /// Only button 0 can ever be held here, while Unity also reports mouse buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_Held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_Down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_Up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }
    }

    // Log lines go to standard error, so standard output stays the screen.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message ?? "Null");
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("warning: " + message);
        }

        /// <summary>
        /// The context object is dropped here, while in the Unity editor clicking the message
        /// selects that object.
        /// </summary>
        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("exception: " + exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv" };

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        // A registered asset (prefab) of that path, or a text file "Resources/<path>.json" (or .txt)
        // beside the program; null if neither.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Engine.resources.TryGetValue(path, out Object asset) && asset != null)
            {
                if (systemTypeInstance.IsInstanceOfType(asset))
                    return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                    return go.GetComponent(systemTypeInstance);
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string baseName = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
                foreach (string ext in TextExtensions)
                {
                    string file = baseName + ext;
                    if (File.Exists(file))
                        return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
                }
            }
            return null;
        }
    }
}
