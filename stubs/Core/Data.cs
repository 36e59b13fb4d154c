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
        public static T Load<T>(string path) where T : Object
        {
            var type = typeof(T);
            var dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (f.EndsWith(".meta")) continue;
                if (type == typeof(TextAsset)) return (T)(Object)TextAsset.FromFile(f);
                if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
                var o = (T)Activator.CreateInstance(type);
                o.name = Path.GetFileName(path);
                return o;
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Unity's JsonUtility writes only public fields and fields marked SerializeField, and it
        /// skips properties. System.Text.Json with IncludeFields writes public fields and public
        /// properties, and it ignores private fields even when they carry SerializeField.
        /// </summary>
        static readonly JsonSerializerOptions opt = new JsonSerializerOptions { IncludeFields = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(opt) { WriteIndented = true };
        public static string ToJson(object obj, bool prettyPrint = false) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : opt);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, opt);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> d;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> D
        {
            get
            {
                if (d != null) return d;
                try { d = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : null; }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
                return d ??= new Dictionary<string, string>();
            }
        }
        public static void SetString(string k, string v) => D[k] = v;
        public static string GetString(string k, string def = "") => D.TryGetValue(k, out var v) ? v : def;
        public static bool HasKey(string k) => D.ContainsKey(k);
        public static void DeleteAll() => d = new Dictionary<string, string>();
        public static void Save()
        {
            if (d == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(d));
        }
        /// Host.Reset: forget memory and file.
        internal static void Wipe() { d = new Dictionary<string, string>(); try { File.Delete(FilePath); } catch (IOException) { } }
    }
}
