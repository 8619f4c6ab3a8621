// Stand-in for the Unity engine: Resources.Load. A file under the Resources folder comes back as a TextAsset;
// a prefab the host registered is built once; an asset the project does not ship comes back as a blank placeholder
// (a lenient prefab, or a blank asset).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        // The folder: environment variable GAME_RESOURCES_DIR, else Resources next to the program.
        private static string Root
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = Key(path);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                if (s_Cache.TryGetValue("text:" + key, out Object cached) && cached) return cached;
                string file = FindFile(key);
                // A file with a matching name is read as a TextAsset whatever its extension, where
                // Unity makes TextAssets only from text and binary file types such as .txt or
                // .bytes.
                if (file != null) return s_Cache["text:" + key] = new TextAsset(LastPart(key), File.ReadAllBytes(file));
                if (systemTypeInstance == typeof(TextAsset)) return null;
            }
            if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object) || typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject prefab = Prefab(key);
                if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object) || prefab == null) return prefab;
                return prefab.GetComponent(systemTypeInstance);
            }
            if (!typeof(Object).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract) return null;
            string assetKey = systemTypeInstance.FullName + ":" + key;
            if (s_Cache.TryGetValue(assetKey, out Object asset) && asset) return asset;
            // An asset type with no file behind it still gets a blank, named instance, where Unity
            // returns null for an asset that does not exist.
            try { asset = (Object)Activator.CreateInstance(systemTypeInstance, true); }
            catch (MissingMethodException) { return null; }
            asset.name = LastPart(key);
            return s_Cache[assetKey] = asset;
        }

        /// <summary>
        /// Nothing is unloaded here; the operation comes back already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true }; }

        internal static void ResetCache() { s_Cache.Clear(); }

        internal static string Key(string path) { return path.Replace('\\', '/').Trim('/'); }

        private static GameObject Prefab(string key)
        {
            if (s_Cache.TryGetValue("prefab:" + key, out Object cached) && cached) return (GameObject)cached;
            GameObject prefab = Engine.BuildPrefab(key, out bool registered);
            if (registered)
            {
                if (prefab != null) s_Cache["prefab:" + key] = prefab;
                return prefab;
            }
            // A key that no registered prefab answers yields a blank placeholder prefab rather
            // than null as in Unity.
            prefab = new GameObject(LastPart(key), true, true);
            s_Cache["prefab:" + key] = prefab;
            return prefab;
        }

        private static string LastPart(string key)
        {
            int slash = key.LastIndexOf('/');
            return slash < 0 ? key : key.Substring(slash + 1);
        }

        // `a/b` matches the file a/b.<any extension> (names compared without regard to case).
        private static string FindFile(string key)
        {
            string full = Path.Combine(Root, key);
            string dir = Path.GetDirectoryName(full);
            string stem = Path.GetFileName(full);
            if (string.IsNullOrEmpty(stem) || !Directory.Exists(dir)) return null;
            var matches = new List<string>();
            foreach (string file in Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileNameWithoutExtension(file), stem, StringComparison.OrdinalIgnoreCase)) matches.Add(file);
            matches.Sort(StringComparer.Ordinal);
            return matches.Count > 0 ? matches[0] : null;
        }
    }
}
