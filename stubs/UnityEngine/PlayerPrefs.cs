// Stand-in for UnityEngine.PlayerPrefs: keys kept in the file PlayerPrefs.txt of the data folder given
// to EngineHost.Start (one "key value" line each, the key escaped), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        private static readonly Dictionary<string, int> s_Values = new Dictionary<string, int>();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return s_Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
            // Each change is written to the file at once. Unity keeps changes in memory until Save
            // is called or the application quits normally.
            Save();
        }

        public static bool HasKey(string key)
        {
            return s_Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (s_Values.Remove(key))
            {
                Save();
            }
        }

        public static void Save()
        {
            if (string.IsNullOrEmpty(Application.persistentDataPath))
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> pair in s_Values)
            {
                sb.Append(Uri.EscapeDataString(pair.Key)).Append(' ')
                    .Append(pair.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        internal static void Load()
        {
            s_Values.Clear();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split(' ');
                if (parts.Length == 2)
                {
                    s_Values[Uri.UnescapeDataString(parts[0])] = int.Parse(parts[1], CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
