// Stand-in for the Unity engine: PlayerPrefs, kept typed in <persistentDataPath>/playerprefs.json
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each key holds one int, float or string; setting it under another type replaces it.
        private static Dictionary<string, object> values;

        /// <summary>
        /// Prefs live in a JSON file under the persistent data folder, unlike Unity, which keeps
        /// them in the registry on Windows and in a plist on macOS.
        /// </summary>
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    Load();
                }
                return values;
            }
        }

        // Drops what was not saved and reads the file again (a fresh start, or a moved data folder).
        internal static void Reload()
        {
            values = null;
            Social.Reload();
        }

        private static void Load()
        {
            values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement root = doc.RootElement;
                foreach (JsonProperty p in root.GetProperty("int").EnumerateObject())
                {
                    values[p.Name] = p.Value.GetInt32();
                }
                foreach (JsonProperty p in root.GetProperty("float").EnumerateObject())
                {
                    values[p.Name] = p.Value.GetSingle();
                }
                foreach (JsonProperty p in root.GetProperty("string").EnumerateObject())
                {
                    values[p.Name] = p.Value.GetString();
                }
            }
        }

        public static void Save()
        {
            var ints = new SortedDictionary<string, int>(StringComparer.Ordinal);
            var floats = new SortedDictionary<string, float>(StringComparer.Ordinal);
            var strings = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (KeyValuePair<string, object> kv in Values)
            {
                if (kv.Value is int i) ints[kv.Key] = i;
                else if (kv.Value is float f) floats[kv.Key] = f;
                else strings[kv.Key] = (string)kv.Value;
            }
            var file = new Dictionary<string, object> { { "int", ints }, { "float", floats }, { "string", strings } };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void DeleteAll() { Values.Clear(); }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
    }
}
