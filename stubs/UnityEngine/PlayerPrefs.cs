// Part of the plain stand-in for the Unity engine: PlayerPrefs, kept in a file (EngineHost.PrefsPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Read from EngineHost.PrefsPath on first use and written back on every Set, DeleteAll and Save:
    /// one line per key, "type base64(key) base64(value)" with type s or i.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, string value)> values;

        static Dictionary<string, (char type, string value)> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, (char, string)>();
                if (File.Exists(EngineHost.PrefsPath))
                    foreach (string line in File.ReadAllLines(EngineHost.PrefsPath))
                    {
                        string[] p = line.Split(' ');
                        if (p.Length != 3 || p[0].Length != 1) continue;
                        values[Decode(p[1])] = (p[0][0], Decode(p[2]));
                    }
                return values;
            }
        }

        internal static void Reset() { values = null; }

        static string Encode(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        static string Decode(string s) => Encoding.UTF8.GetString(Convert.FromBase64String(s));

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var p in Values)
                sb.Append(p.Value.type).Append(' ').Append(Encode(p.Key)).Append(' ').Append(Encode(p.Value.value)).Append('\n');
            File.WriteAllText(EngineHost.PrefsPath, sb.ToString());
        }

        /// <summary>
        /// Unity keeps changes in memory until Save or quitting, while here each Set rewrites the
        /// whole file at once.
        /// </summary>
        static void Set(string key, char type, string value)
        {
            Values[key] = (type, value);
            Write();
        }

        static bool TryGet(string key, char type, out string value)
        {
            value = null;
            if (key == null || !Values.TryGetValue(key, out var v) || v.type != type) return false;
            value = v.value;
            return true;
        }

        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => TryGet(key, 's', out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key, int defaultValue) => TryGet(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        public static void Save() => Write();
    }
}
