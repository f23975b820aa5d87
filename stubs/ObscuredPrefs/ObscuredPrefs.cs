// Stands in for CodeStage.AntiCheat's ObscuredPrefs: plain key/value prefs with Unity's defaults for a
// missing key, written through to <Application.persistentDataPath>/prefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedPath;

        static ObscuredPrefs()
        {
            EngineHost.PlayStopped += () => prefs = null;
        }

        // The cache is re-read when the data folder changes or after a play-stop.
        static Dictionary<string, string> Prefs()
        {
            string tmpPath = Path.Combine(Application.persistentDataPath, "prefs.json");
            if (prefs == null || tmpPath != loadedPath)
            {
                loadedPath = tmpPath;
                prefs = File.Exists(tmpPath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(tmpPath)) : new Dictionary<string, string>();
            }
            return prefs;
        }

        static void Set(string key, string value)
        {
            Prefs()[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
            // Every set writes the whole file at once, whereas Unity's prefs, which ObscuredPrefs
            // uses, reach disk only on Save or on quit.
            File.WriteAllText(loadedPath, JsonSerializer.Serialize(prefs));
        }

        static string Get(string key) { return Prefs().TryGetValue(key, out string tmpValue) ? tmpValue : null; }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetBool(string key, bool value) { Set(key, value ? "1" : "0"); }
        public static string GetString(string key) { return Get(key) ?? ""; }
        public static int GetInt(string key) { return int.TryParse(Get(key), out int tmpValue) ? tmpValue : 0; }
        public static bool GetBool(string key) { return Get(key) == "1"; }
        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }

        public static void DeleteAll()
        {
            Prefs().Clear();
            if (File.Exists(loadedPath)) File.Delete(loadedPath);
        }
    }
}
