// Stand-in for the Unity engine: TextAsset, Resources, JsonUtility (System.Text.Json), PlayerPrefs (a JSON file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        string _text; byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _text = text; name = ""; }
        /// For the player: the file's text, named after the file without its extension.
        public static TextAsset FromFile(string path) => new TextAsset(File.ReadAllText(path)) { name = Path.GetFileNameWithoutExtension(path), _bytes = File.ReadAllBytes(path) };
        public string text => _text;
        public byte[] bytes => _bytes ?? System.Text.Encoding.UTF8.GetBytes(_text);
        public override string ToString() => _text;
    }

    public static class Resources
    {
        /// Assets under Application.dataPath/Resources: a TextAsset from the file, another type as a blank instance named after it.
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            var dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (f.EndsWith(".meta")) continue;
                if (type.IsAssignableFrom(typeof(TextAsset)) && (type != typeof(Object) || !f.EndsWith(".png"))) return TextAsset.FromFile(f);
                if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
                var o = (Object)Activator.CreateInstance(type);
                o.name = Path.GetFileName(path);
                return o;
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions opt = new JsonSerializerOptions { IncludeFields = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(opt) { WriteIndented = true };
        public static string ToJson(object obj, bool prettyPrint = false) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : opt);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, opt);
        public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, opt);
        public static void FromJsonOverwrite(string json, object target)
        {
            var src = JsonSerializer.Deserialize(json, target.GetType(), opt);
            using var doc = JsonDocument.Parse(json);
            foreach (var p in doc.RootElement.EnumerateObject())
            {
                var f = target.GetType().GetField(p.Name);
                if (f != null) f.SetValue(target, f.GetValue(src));
            }
        }
    }

    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, string> s = new(); public Dictionary<string, int> i = new(); public Dictionary<string, float> f = new(); }
        static Store d;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static readonly JsonSerializerOptions opt = new JsonSerializerOptions { IncludeFields = true };
        static Store D
        {
            get
            {
                if (d != null) return d;
                try { d = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), opt) : null; }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
                return d ??= new Store();
            }
        }
        static void Drop(string k) { D.s.Remove(k); D.i.Remove(k); D.f.Remove(k); }
        public static void SetString(string k, string v) { Drop(k); D.s[k] = v; }
        public static void SetInt(string k, int v) { Drop(k); D.i[k] = v; }
        public static void SetFloat(string k, float v) { Drop(k); D.f[k] = v; }
        public static string GetString(string k, string def = "") => D.s.TryGetValue(k, out var v) ? v : def;
        public static int GetInt(string k, int def = 0) => D.i.TryGetValue(k, out var v) ? v : def;
        public static float GetFloat(string k, float def = 0f) => D.f.TryGetValue(k, out var v) ? v : def;
        public static bool HasKey(string k) => D.s.ContainsKey(k) || D.i.ContainsKey(k) || D.f.ContainsKey(k);
        public static void DeleteKey(string k) => Drop(k);
        public static void DeleteAll() => d = new Store();
        public static void Save()
        {
            if (d == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(d, opt));
        }
        /// Host.Reset: forget memory and file.
        internal static void Wipe() { d = new Store(); try { File.Delete(FilePath); } catch (IOException) { } }
    }
}
