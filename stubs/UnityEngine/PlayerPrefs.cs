// Stand-in for Unity's PlayerPrefs: kept in PlayerPrefs.json under Application.persistentDataPath, loaded on first use.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, there is no GetFloat, SetFloat or DeleteAll here.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out object v) && (v is long || v is int) ? System.Convert.ToInt32(v) : defaultValue;
        }

        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }

        // Unity writes on Save and on quit; a run here may end at any time, so every change is written.
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs));
        }

        internal static void ResetCache() { prefs = null; }
    }
}
