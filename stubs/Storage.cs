// Stand-in for Unity's stored data: Resources.Load reads Resources/<path>.xml beside the program,
// and PlayerPrefs keeps its values in PlayerPrefs.txt beside the program, from run to run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The text asset at that path, or null when there is none.</summary>
        public static Object Load(string path)
        {
            // Only a .xml file is looked for, whereas Unity also loads a TextAsset from .txt,
            // .json, .bytes and other text files.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                return values ??= File.Exists(file)
                    ? File.ReadAllLines(file).Select(line => line.Split('\t')).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // The whole file is rewritten on every set; Unity writes its preferences on quit or on
            // PlayerPrefs.Save.
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(file);
        }
    }
}
