// Stand-in for the Unity engine: player preferences, kept in memory for the run.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var value) ? value : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var value) ? int.Parse(value) : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void DeleteAll() { Values.Clear(); }
        /// <summary>
        /// Save does nothing here; Unity's Save writes the values to disk.
        /// </summary>
        public static void Save() { }
    }
}
