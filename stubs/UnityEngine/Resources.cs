// Stand-in for Unity's Resources, TextAsset and PlayerPrefs: data files are read from
// Engine.ResourcesRoot, other assets come from Engine.ResourceProvider; PlayerPrefs live in a
// text file under Application.persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
        public byte[] bytes => data;
        public string text => new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public static class Resources
    {
        static Dictionary<string, string> files;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void ResetCache() { files = null; cache.Clear(); }

        static string Key(string path) => path.Replace('\\', '/').Trim('/').ToLowerInvariant();

        static string FileFor(string path)
        {
            if (files == null)
            {
                files = new Dictionary<string, string>();
                if (Directory.Exists(Engine.ResourcesRoot))
                    foreach (var f in Directory.EnumerateFiles(Engine.ResourcesRoot, "*", SearchOption.AllDirectories))
                    {
                        if (f.EndsWith(".meta")) continue;
                        var rel = Path.GetRelativePath(Engine.ResourcesRoot, f);
                        var k = Key(Path.Combine(Path.GetDirectoryName(rel), Path.GetFileNameWithoutExtension(rel)));
                        if (!files.ContainsKey(k)) files[k] = f;
                    }
            }
            return files.TryGetValue(Key(path), out var p) ? p : null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = systemTypeInstance.FullName + ":" + Key(path);
            if (cache.TryGetValue(key, out var hit) && hit) return hit;
            Object r = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && FileFor(path) is string f)
                r = new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f));
            else if (Engine.ResourceProvider != null)
            {
                r = Engine.ResourceProvider(path, systemTypeInstance);
                if (r != null && !systemTypeInstance.IsInstanceOfType(r)) r = null;
            }
            if (r != null) cache[key] = r;
            return r;
        }

        /// <summary>
        /// Nothing is unloaded and the returned operation does no work. Load's cache keeps every
        /// asset it has returned, whereas Unity frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> cache;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (cache != null) return cache;
                cache = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        var v = Unescape(p[2]);
                        var inv = System.Globalization.CultureInfo.InvariantCulture;
                        cache[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, inv) : p[0] == "f" ? float.Parse(v, inv) : (object)v;
                    }
                return cache;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
            }
            return b.ToString();
        }

        static void Set(string key, object v) { Prefs[key] = v; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save()
        {
            var b = new StringBuilder();
            foreach (var kv in Prefs)
            {
                var t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                var v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
                b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString());
        }
    }
}
