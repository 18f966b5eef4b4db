// Stand-in for UnityEngine.PlayerPrefs (Unity engine): kept in <data folder>/PlayerPrefs.json, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // Forget the cache; the next access reads the file of the (new) data folder.
        internal static void Reset() { s_Store = null; }

        static Store Data
        {
            get
            {
                if (s_Store != null) return s_Store;
                s_Store = new Store();
                try
                {
                    if (File.Exists(FilePath))
                        s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), s_Options) ?? new Store();
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
                    s_Store = new Store();
                }
                return s_Store;
            }
        }

        static void Write()
        {
            try
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                string tmp = FilePath + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(Data, s_Options));
                File.Move(tmp, FilePath, true);
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message);
            }
        }

        static void RemoveEverywhere(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetString(string key, string value) { RemoveEverywhere(key); Data.strings[key] = value ?? ""; Write(); }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string v;
            return key != null && Data.strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return key != null && (Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key));
        }

        public static void DeleteKey(string key)
        {
            if (key == null || !HasKey(key)) return;
            RemoveEverywhere(key);
            Write();
        }

        public static void Save() { Write(); }
    }
}
