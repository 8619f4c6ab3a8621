// Stand-in for the Unity engine: PlayerPrefs, kept in playerprefs.json in the data folder (see Application).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;

        private static string FilePath { get { return Path.Combine(Application.DataDirectory, "playerprefs.json"); } }

        private static Store Prefs
        {
            get
            {
                if (s_Store != null) return s_Store;
                string path = FilePath;
                s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                return s_Store;
            }
        }

        internal static void ResetCache() { s_Store = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.Strings.TryGetValue(key, out string v) ? v : defaultValue; }

        /// <summary>
        /// Each set writes the whole store to disk at once, unlike Unity, which holds changes in
        /// memory until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Prefs.Ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Prefs.Strings[key] = value; Save(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }

        private static void Remove(string key)
        {
            Prefs.Ints.Remove(key);
            Prefs.Strings.Remove(key);
        }
    }
}
