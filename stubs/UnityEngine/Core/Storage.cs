// Stand-in for UnityEngine.PlayerPrefs (a file under Application.persistentDataPath) and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == File) return prefs;
                loadedFrom = File;
                prefs = new Dictionary<string, object>();
                if (System.IO.File.Exists(loadedFrom))
                    foreach (JsonProperty p in JsonDocument.Parse(System.IO.File.ReadAllText(loadedFrom)).RootElement.EnumerateObject())
                    {
                        JsonElement v = p.Value[1];
                        // Only int and string entries are read back, and any other type tag is
                        // read as a string; Unity's PlayerPrefs also stores floats, which this
                        // stub offers no getter or setter for.
                        switch (p.Value[0].GetString())
                        {
                            case "int": prefs[p.Name] = v.GetInt32(); break;
                            default: prefs[p.Name] = v.GetString(); break;
                        }
                    }
                return prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }

        public static void Save()
        {
            Dictionary<string, object> p = Prefs;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            var entries = new Dictionary<string, object[]>();
            foreach (var e in p) entries[e.Key] = new[] { e.Value is int ? "int" : "string", e.Value };
            System.IO.File.WriteAllText(loadedFrom, JsonSerializer.Serialize(entries));
        }

        // Quitting the player writes the prefs; the next start reads them again.
        internal static void Reset()
        {
            if (prefs != null && loadedFrom == File) Save();
            prefs = null;
        }
    }

    public static class JsonUtility
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // References to UnityEngine.Objects are left out (the game saves none).
        static bool Json(FieldInfo f) { return Cloner.Serialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType); }

        /// <summary>
        /// Only the two-argument form exists in this stub; Unity also offers ToJson(object), which
        /// writes unindented output.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in obj.GetType().GetFields(Fields))
                if (Json(f)) { w.WritePropertyName(f.Name); WriteValue(w, f.GetValue(obj), f.FieldType); }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type type)
        {
            if (v == null)
            {
                if (type == typeof(string)) w.WriteStringValue("");
                else if (type.IsArray || Cloner.IsList(type)) { w.WriteStartArray(); w.WriteEndArray(); }
                else WriteObject(w, Cloner.New(type));
            }
            else if (v is string s) w.WriteStringValue(s);
            else if (v is bool b) w.WriteBooleanValue(b);
            else if (v is float f) w.WriteNumberValue(f);
            else if (v is double d) w.WriteNumberValue(d);
            else if (v is Enum || v.GetType().IsPrimitive) w.WriteNumberValue(Convert.ToDecimal(v));
            else if (v is IList list)
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                foreach (object e in list) WriteValue(w, e, et);
                w.WriteEndArray();
            }
            else WriteObject(w, v);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            object obj = Cloner.New(typeof(T));
            using (JsonDocument doc = JsonDocument.Parse(json)) Read(doc.RootElement, obj);
            return (T)obj;
        }

        static void Read(JsonElement e, object obj)
        {
            foreach (FieldInfo f in obj.GetType().GetFields(Fields))
                if (Json(f) && e.TryGetProperty(f.Name, out JsonElement v))
                    f.SetValue(obj, Value(v, f.FieldType, f.GetValue(obj)));
        }

        static object Value(JsonElement v, Type type, object current)
        {
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True;
            if (type.IsEnum) return Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type);
            if (type.IsArray || Cloner.IsList(type))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (JsonElement item in v.EnumerateArray()) items.Add(Value(item, et, null));
                if (Cloner.IsList(type)) { var l = (IList)Cloner.New(type); foreach (object i in items) l.Add(i); return l; }
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            object obj = current ?? Cloner.New(type);
            if (v.ValueKind == JsonValueKind.Object) Read(v, obj);
            return obj;
        }
    }
}
