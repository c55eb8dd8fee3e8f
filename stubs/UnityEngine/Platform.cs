// Stand-in for the Unity engine's platform services (Application, Screen, SystemInfo, PlayerPrefs, Resources, Gyroscope); not the engine.
// Settings come from environment variables read at each use: GAME_DATA_PATH, GAME_LANGUAGE, GAME_DEVICE_ID.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>GAME_DATA_PATH, default &lt;current dir&gt;/data; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string version => "1.0";
        /// <summary>GAME_LANGUAGE (a SystemLanguage name, e.g. English, Spanish, Portuguese), default English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("GAME_LANGUAGE")?.Trim();
                return !string.IsNullOrEmpty(s) && char.IsLetter(s[0]) && Enum.TryParse(s, true, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope => false;
        /// <summary>GAME_DEVICE_ID, default device-1.</summary>
        public static string deviceUniqueIdentifier
        {
            get { string d = Environment.GetEnvironmentVariable("GAME_DEVICE_ID"); return string.IsNullOrEmpty(d) ? "device-1" : d; }
        }
    }

    /// <summary>Device gyroscope; holds the values the host sets (nothing by default).</summary>
    public class Gyroscope
    {
        public bool enabled;
        public Vector3 rotationRateUnbiased;
    }

    /// <summary>Player preferences: the game never sets any, it only clears them, so none are kept.</summary>
    public static class PlayerPrefs
    {
        public static void DeleteAll() { }
    }

    public static class Resources
    {
        static readonly string[] exts = { ".xml", ".txt", ".json", ".bytes", ".csv" };

        /// <summary>Loads a TextAsset from &lt;app dir&gt;/Resources/&lt;path&gt;.&lt;xml|txt|json|bytes|csv&gt;; null if missing.</summary>
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (var ext in exts)
            {
                string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }
}
