// Stand-in for the Unity engine (headless): PlayerPrefs, in memory and in the host's JSON file.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    // The file (EngineHost.PrefsFile) is one JSON object with three sub-objects, one per type:
    //   {"int": {"Day": 3}, "float": {"Volume": 0.5}, "string": {"LastActive": "1329"}}
    // It is written on Save, on EngineHost.Pause and on EngineHost.Quit.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            var file = EngineHost.PrefsFile;
            // Without a host file, Save writes nothing and the values live only in memory, while
            // Unity always persists them.
            if (file == null) return;
            var root = new JObject { ["int"] = new JObject(), ["float"] = new JObject(), ["string"] = new JObject() };
            foreach (var kv in values)
                root[kv.Value is int ? "int" : kv.Value is float ? "float" : "string"][kv.Key] = JToken.FromObject(kv.Value);
            var dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, root.ToString(Formatting.Indented));
        }

        internal static void Clear() => values.Clear();

        internal static void Load(string file)
        {
            values.Clear();
            var root = JObject.Parse(File.ReadAllText(file));
            foreach (var p in (root["int"] as JObject)?.Properties() ?? new JProperty[0]) values[p.Name] = p.Value.Value<int>();
            foreach (var p in (root["float"] as JObject)?.Properties() ?? new JProperty[0]) values[p.Name] = p.Value.Value<float>();
            foreach (var p in (root["string"] as JObject)?.Properties() ?? new JProperty[0]) values[p.Name] = p.Value.Value<string>();
        }
    }
}
