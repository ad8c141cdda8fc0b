// Stand-in for Unity's UnityEngine.PlayerPrefs, written for this project: the keys live in a JSON
// file named by the setting PLAYER_PREFS (default playerprefs.json in the working folder), read
// when first needed or when the setting names another file, and written on every change.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static string loadedFile;
        static JObject prefs;

        static string FilePath
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("PLAYER_PREFS");
                return Path.GetFullPath(string.IsNullOrEmpty(setting) ? "playerprefs.json" : setting);
            }
        }

        static JObject Prefs
        {
            get
            {
                string file = FilePath;
                if (file != loadedFile)
                {
                    loadedFile = file;
                    string json = File.Exists(file) ? File.ReadAllText(file) : "";
                    prefs = string.IsNullOrWhiteSpace(json) ? new JObject() : JObject.Parse(json);
                }
                return prefs;
            }
        }

        static T Get<T>(string key, JTokenType type, T defaultValue)
        {
            JToken v = Prefs[key];
            return v != null && v.Type == type ? v.Value<T>() : defaultValue;
        }

        /// <summary>
        /// Each Set, DeleteKey and DeleteAll rewrites the file at once, whereas Unity keeps changes
        /// in memory and writes them on Save or when the application quits.
        /// </summary>
        static void Set(string key, JToken value)
        {
            Prefs[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, JTokenType.Integer, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, JTokenType.Float, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, JTokenType.String, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.RemoveAll();
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, Prefs.ToString());
    }
}
