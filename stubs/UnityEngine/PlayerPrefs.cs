// Stand-in for the Unity engine: PlayerPrefs kept in memory and in <dataDir>/PlayerPrefs.json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Saved key/value settings (int, float, string). Written by Save, on quit and on pause; read at boot.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath => Path.Combine(Engine.DataDir ?? ".", "PlayerPrefs.json");

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);

        /// <summary>Writes every key as {"t": "int|float|string", "v": value}.</summary>
        public static void Save()
        {
            // Unity keeps PlayerPrefs in a per-platform store such as the Windows registry. This
            // stub instead rewrites a single JSON file each time Save runs, in Engine.DataDir, or
            // in the working directory when DataDir is null.
            using (var stream = File.Create(FilePath))
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    w.WriteStartObject(pair.Key);
                    switch (pair.Value)
                    {
                        case int i:
                            w.WriteString("t", "int");
                            w.WriteNumber("v", i);
                            break;
                        case float f:
                            w.WriteString("t", "float");
                            w.WriteString("v", f.ToString("R", CultureInfo.InvariantCulture));
                            break;
                        default:
                            w.WriteString("t", "string");
                            w.WriteString("v", (string)pair.Value);
                            break;
                    }
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
        }

        /// <summary>Reads the file written by Save (nothing when it is missing).</summary>
        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    JsonElement v = p.Value.GetProperty("v");
                    switch (p.Value.GetProperty("t").GetString())
                    {
                        case "int":
                            values[p.Name] = v.GetInt32();
                            break;
                        case "float":
                            values[p.Name] = float.Parse(v.GetString(), CultureInfo.InvariantCulture);
                            break;
                        default:
                            values[p.Name] = v.GetString();
                            break;
                    }
                }
            }
        }
    }
}
