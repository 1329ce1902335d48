// Stand-in for the engine's (Unity's) UnityEngine.PlayerPrefs: a typed key/value store kept in
// PlayerPrefs.json under Application.persistentDataPath, written on each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedPath;
        static DateTime loadedStamp;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // Loads on first use, and again when the folder or the file changed under us.
        static Store Current
        {
            get
            {
                string path = FilePath;
                DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
                // Reloads whenever the file's write time or path changes, so outside edits show up
                // mid-run; Unity reads its prefs once and keeps them in memory.
                if (store == null || path != loadedPath || stamp != loadedStamp)
                {
                    store = stamp != DateTime.MinValue ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                    loadedPath = path;
                    loadedStamp = stamp;
                }
                return store;
            }
        }

        static void Remove(Store s, string key)
        {
            s.ints.Remove(key);
            s.strings.Remove(key);
        }

        public static void Save()
        {
            Store s = Current;
            File.WriteAllText(loadedPath, JsonSerializer.Serialize(s));
            loadedStamp = File.GetLastWriteTimeUtc(loadedPath);
        }

        /// <summary>
        /// Each Set writes to disk at once; Unity holds changes until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Store s = Current; Remove(s, key); s.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Store s = Current; Remove(s, key); s.strings[key] = value; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Current.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Current.strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static bool HasKey(string key)
        {
            Store s = Current;
            return s.ints.ContainsKey(key) || s.strings.ContainsKey(key);
        }
    }
}
