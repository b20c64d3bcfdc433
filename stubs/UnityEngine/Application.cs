// Stand-in for the Unity engine: Application, PlayerPrefs (memory plus a file) and Debug (standard output).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Korean = 23
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        internal static bool s_QuitCalled;

        /// <summary>
        /// These are fixed values here, while Unity reports the device's language and the platform
        /// the player runs on.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            // This only logs and records the call, while Unity closes the running player (though
            // not the editor).
            Debug.Log("Application.Quit");
            s_QuitCalled = true;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // Each value is kept as [type, text]: "i" int, "f" float, "s" string.
        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        var saved = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
                        foreach (var pair in saved)
                        {
                            string text = pair.Value[1];
                            s_Values[pair.Key] = pair.Value[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                                : pair.Value[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture)
                                : (object)text;
                        }
                    }
                }
                return s_Values;
            }
        }

        private static void Save()
        {
            var saved = new Dictionary<string, string[]>();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                saved[pair.Key] = new[] { type, Convert.ToString(pair.Value, CultureInfo.InvariantCulture) };
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object value) && value is T t ? t : defaultValue;
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Each set writes the whole file at once, while Unity holds changes until
            // PlayerPrefs.Save or a normal quit, and this stub has no public Save.
            Save();
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        internal static void Reset()
        {
            s_Values = new Dictionary<string, object>();
            File.Delete(FilePath);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }
    }
}
