// Stand-in for UnityEngine.PlayerPrefs: a key-value store kept in one JSON file (prefs.json) under
// Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static JsonObject data;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static JsonObject Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath) ? (JsonObject)JsonNode.Parse(File.ReadAllText(FilePath)) : new JsonObject();
                return data;
            }
        }

        internal static void Reload() => data = null;

        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            Data[key] is JsonValue v && v.GetValueKind() == JsonValueKind.Number ? v.GetValue<int>() : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Data[key] is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : defaultValue;

        public static void SetInt(string key, int value) { Data[key] = value; Save(); }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; Save(); }

        /// <summary>
        /// Unity writes its prefs to disk only on Save or when the application quits, whereas
        /// SetInt and SetString here call Save each time.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, Data.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
