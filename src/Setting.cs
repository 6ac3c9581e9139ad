using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SellaVia.WPF.Controlls
{
    /// <summary>
    /// Per-user settings in an INI-style text file of [section] lines and key=value lines under the
    /// user's application data folder. Every call reads the file, so a later run of the program
    /// sees what an earlier one wrote.
    /// </summary>
    internal static class Setting
    {
        private static readonly string fileName = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SellaVia.WPF.Controlls", "Setting.ini");

        /// <summary>
        /// Returns defaultValue where the section or key is absent, and otherwise the stored text
        /// converted to T in the current culture, the one in which the callers format the values.
        /// </summary>
        public static T GetValue<T>(string section, string key, T defaultValue)
        {
            List<string> lines = ReadLines();
            int index = IndexOfKey(lines, section, key);
            if (index < 0) return defaultValue;
            return (T)Convert.ChangeType(lines[index].Substring(key.Length + 1), typeof(T), CultureInfo.CurrentCulture);
        }

        public static void SetValue(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            int index = IndexOfKey(lines, section, key);
            if (index >= 0)
            {
                lines[index] = key + "=" + value;
            }
            else
            {
                int sectionIndex = lines.IndexOf("[" + section + "]");
                if (sectionIndex < 0)
                {
                    lines.Add("[" + section + "]");
                    sectionIndex = lines.Count - 1;
                }
                lines.Insert(sectionIndex + 1, key + "=" + value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllLines(fileName, lines);
        }

        private static List<string> ReadLines()
        {
            return File.Exists(fileName) ? new List<string>(File.ReadAllLines(fileName)) : new List<string>();
        }

        /// <summary>
        /// The index of the key's line within the section, or -1 where either is absent.
        /// </summary>
        private static int IndexOfKey(List<string> lines, string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i].StartsWith("["))
                    inSection = lines[i] == "[" + section + "]";
                else if (inSection && lines[i].StartsWith(key + "="))
                    return i;
            }
            return -1;
        }
    }
}
