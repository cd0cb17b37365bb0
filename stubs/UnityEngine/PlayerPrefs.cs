// Stand-in for UnityEngine.PlayerPrefs (engine stand-in): kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        public static void Save()
        {
            if (Application.persistentDataPath != "") File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        public static bool HasKey(string key) { return store.Ints.ContainsKey(key) || store.Floats.ContainsKey(key) || store.Strings.ContainsKey(key); }
        public static void DeleteKey(string key) { store.Ints.Remove(key); store.Floats.Remove(key); store.Strings.Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }

        public static int GetInt(string key, int defaultValue = 0) { return store.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return store.Floats.TryGetValue(key, out float v) ? v : defaultValue; }

        /// <summary>
        /// Each set or delete writes the whole file at once. Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { DeleteTyped(key); store.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { DeleteTyped(key); store.Floats[key] = value; Save(); }

        static void DeleteTyped(string key) { store.Ints.Remove(key); store.Floats.Remove(key); store.Strings.Remove(key); }
    }
}
