// Stand-in for Unity's UnityEngine.PlayerPrefs: int and string values by key, kept in a plain text file at
// EngineHost.PlayerPrefsPath (one "type<TAB>key<TAB>value" line each).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string loadedPath;

        public static bool HasKey(string key)
        {
            return Load().ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Load().Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Load().Clear();
            Save();
        }

        public static int GetInt(string key)
        {
            return Load().TryGetValue(key, out object v) && v is int i ? i : 0;
        }

        public static string GetString(string key)
        {
            return Load().TryGetValue(key, out object v) && v is string s ? s : string.Empty;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static void Save()
        {
            string path = EngineHost.PlayerPrefsPath;
            Load();
            var text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type = pair.Value is int ? "i" : "s";
                string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(pair.Key).Append('\t').Append(value).Append('\n');
            }

            File.WriteAllText(path, text.ToString());
        }

        private static void Set(string key, object value)
        {
            Load()[key] = value;
            // Every set writes the whole file at once, unlike Unity, which keeps changes in memory
            // until Save or application quit.
            Save();
        }

        private static Dictionary<string, object> Load()
        {
            string path = EngineHost.PlayerPrefsPath;
            // Values are read again whenever EngineHost.PlayerPrefsPath changes, so switching the
            // path switches the whole store.
            if (loadedPath == path) return values;
            loadedPath = path;
            values.Clear();
            if (!File.Exists(path)) return values;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = parts[1];
                string value = parts[2];
                if (parts[0] == "i") values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else values[key] = value;
            }

            return values;
        }
    }
}
