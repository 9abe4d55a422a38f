// Stand-in for the Unity engine (UnityEngine): PlayerPrefs (file-backed), Screen, QualitySettings, Cursor, SystemInfo and LayerMask.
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
        static Dictionary<string, object> data;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static string Dir => Application.persistentDataPath;
        static string FilePath => Path.Combine(Dir, "PlayerPrefs.txt");

        static Dictionary<string, object> D
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (string.IsNullOrEmpty(Dir) || !File.Exists(FilePath)) return data;
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string v = Un(p[2]);
                    data[Un(p[1])] = p[0] == "i" ? int.Parse(v, Inv) : p[0] == "f" ? float.Parse(v, Inv) : (object)v;
                }
                return data;
            }
        }

        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Un(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                b.Append(c);
            }
            return b.ToString();
        }

        static T Get<T>(string key, T def) => key != null && D.TryGetValue(key, out object v) && v is T t ? t : def;

        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static void SetString(string key, string value) => D[key] = value ?? "";
        public static void SetInt(string key, int value) => D[key] = value;
        public static void SetFloat(string key, float value) => D[key] = value;
        public static bool HasKey(string key) => key != null && D.ContainsKey(key);
        public static void DeleteKey(string key) => D.Remove(key);

        public static void DeleteAll()
        {
            data = new Dictionary<string, object>();
            Save();
        }

        public static void Save()
        {
            if (string.IsNullOrEmpty(Dir)) return;
            Directory.CreateDirectory(Dir);
            File.WriteAllLines(FilePath, D.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Esc(kv.Key) + "\t" +
                Esc(kv.Value is float f ? f.ToString("R", Inv) : Convert.ToString(kv.Value, Inv))));
        }

        internal static void ResetState() => data = null;
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// A fixed list of three modes, while Unity lists the modes the display actually supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { R(1280, 720), R(1600, 900), R(1920, 1080) };
        public static Resolution currentResolution => R(width, height);

        static Resolution R(int w, int h) => new Resolution { width = w, height = h, refreshRate = 60 };

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void ResetState()
        {
            SetResolution(1920, 1080, true);
            QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);
            Cursor.visible = true;
        }
    }

    public static class QualitySettings
    {
        static int level = 4;
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Math.Max(0, Math.Min(names.Length - 1, index));
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always the same fixed text on every machine, while Unity reports the system it is
        /// running on.
        /// </summary>
        public static string operatingSystem => "Windows 10  (10.0.0) 64bit";
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };
        static int next = 8;

        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>
        /// An unknown name is given the next free layer from 8 upward, until 31 is used. Unity
        /// returns -1 for any layer name not defined in the project.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            if (!layers.TryGetValue(layerName, out int l))
            {
                if (next > 31) return -1;
                layers[layerName] = l = next++;
            }
            return l;
        }

        public static string LayerToName(int layer) => layers.FirstOrDefault(kv => kv.Value == layer).Key ?? "";

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }
    }
}
