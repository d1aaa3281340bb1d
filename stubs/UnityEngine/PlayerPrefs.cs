// Stand-in for the Unity engine's PlayerPrefs: kept in a plain text file named by the host (or in memory).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Open(string path)
        {
            values.Clear();
            file = path;
            if (file == null || !File.Exists(file))
                return;
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                var key = Unescape(parts[1]);
                var v = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "int": values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
                    case "float": values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
                    default: values[key] = v; break;
                }
            }
        }

        static void Write()
        {
            if (file == null)
                return;
            var sb = new StringBuilder();
            foreach (var pair in values)
            {
                var kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                var v = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(file, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length)
                {
                    sb.Append(s[i]);
                    continue;
                }
                var c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            // This stub writes the whole file on every set, delete or clear, while Unity keeps
            // changes in memory until Save is called or the application quits.
            Write();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (values.Remove(key))
                Write();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Write();
        }

        public static void Save() => Write();
    }
}
