// Part of the plain stand-in for the Unity engine: PlayerPrefs kept in a JSON file (three maps: ints, floats, strings).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        static Store store;

        static string FilePath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(p) ? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json") : p;
            }
        }
        static Store S => store ??= File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
        internal static void Drop() => store = null;

        public static void Save()
        {
            var p = FilePath;
            var dir = Path.GetDirectoryName(Path.GetFullPath(p));
            Directory.CreateDirectory(dir);
            File.WriteAllText(p, JsonConvert.SerializeObject(S, Formatting.Indented));
        }
        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }

        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        /// <summary>
        /// Every set and delete here writes the whole file at once through Save, whereas Unity
        /// keeps such changes in memory and writes them to disk only on Save or when the
        /// application quits.
        /// </summary>
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }
        public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; Save(); }
        public static int GetInt(string key) => S.ints.TryGetValue(key, out var v) ? v : 0;
        public static float GetFloat(string key) => S.floats.TryGetValue(key, out var v) ? v : 0f;
        public static string GetString(string key) => S.strings.TryGetValue(key, out var v) ? v : "";
    }
}
