// Stand-in for UnityEngine.PlayerPrefs: ints and strings kept in a JSON file (FilePath, by default
// PlayerPrefs.json in the app's folder), read on first use and written on Save and at process exit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_store;
        static bool s_dirty;
        static string s_path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        static PlayerPrefs()
        {
            AppDomain.CurrentDomain.ProcessExit += (_, _) => { if (s_dirty) Save(); };
        }

        /// <summary>The file the prefs are kept in; setting it makes the next access read that file.</summary>
        public static string FilePath { get => s_path; set { s_path = value; s_store = null; s_dirty = false; } }

        static Store Data
        {
            get
            {
                if (s_store == null)
                    s_store = File.Exists(s_path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(s_path)) : new Store();
                return s_store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }

        static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
            s_dirty = true;
        }
        public static void DeleteAll() { s_store = new Store(); s_dirty = true; }

        public static void Save()
        {
            File.WriteAllText(s_path, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
            s_dirty = false;
        }

        /// <summary>Host.Reset: the prefs in memory are emptied and the file is not read again (it is left as it
        /// is until a later Save). To read the saved file as a new start would, set FilePath again.</summary>
        internal static void HostReset() { s_store = new Store(); s_dirty = false; }
    }
}
