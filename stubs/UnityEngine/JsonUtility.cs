// Stand-in for UnityEngine.JsonUtility on System.Text.Json, with Unity's field rules: public and
// [SerializeField] fields (inherited ones first), no properties, no [NonSerialized], static or readonly
// fields; enums as numbers; nested [Serializable] classes and structs, arrays and List<T>. References to
// UnityEngine.Object are written as {"instanceID":n}; when read, a ScriptableObject (or other non-component
// Object) given as a JSON object is created inline (where Unity would point to an asset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static List<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            foreach (Type t in Object.OwnTypes(type))
                list.InsertRange(0, Array.FindAll(t.GetFields(Object.k_declared), f => !f.IsDefined(typeof(NonSerializedAttribute))
                    && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)));
            return list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = Element(t);
            if (e != null) return Element(e) == null && Serializable(e);
            return t.IsDefined(typeof(SerializableAttribute)) && !(t.Namespace ?? "").StartsWith("System");
        }

        static Type Element(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        // ---- writing ----
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth < 10)
                foreach (FieldInfo f in Fields(obj.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t.IsEnum || t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (Element(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (object item in (IEnumerable)v) WriteValue(w, item, e, depth);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Object.Create(t), depth + 1);
        }

        // ---- reading ----
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            // Every type is created here without a check, including UnityEngine.Object types such
            // as components and ScriptableObjects. Unity's FromJson throws for types derived from
            // UnityEngine.Object and accepts only plain serializable classes and structs.
            object obj = Object.Create(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        /// <summary>Sets the fields present in the JSON on an existing object; the others keep their values.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) Populate(doc.RootElement, objectToOverwrite);
        }

        static void Populate(JsonElement e, object target)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (e.TryGetProperty(f.Name, out JsonElement v) && TryRead(v, f.FieldType, f.GetValue(target), out object value))
                    f.SetValue(target, value);
            }
        }

        static bool TryRead(JsonElement v, Type t, object existing, out object result)
        {
            result = null;
            switch (v.ValueKind)
            {
                case JsonValueKind.String when t == typeof(string): result = v.GetString(); return true;
                case JsonValueKind.True when t == typeof(bool): result = true; return true;
                case JsonValueKind.False when t == typeof(bool): result = false; return true;
                case JsonValueKind.Number when t.IsEnum:
                    result = Enum.ToObject(t, v.TryGetInt64(out long n) ? n : (long)v.GetDouble()); return true;
                case JsonValueKind.Number when t.IsPrimitive && t != typeof(bool):
                    result = t == typeof(float) || t == typeof(double) ? Convert.ChangeType(v.GetDouble(), t)
                        : Convert.ChangeType(v.TryGetInt64(out long l) ? l : (long)v.GetDouble(), t);
                    return true;
                case JsonValueKind.Array when Element(t) is Type e:
                    var items = new List<object>();
                    foreach (JsonElement item in v.EnumerateArray())
                        items.Add(TryRead(item, e, null, out object r) ? r : e.IsValueType ? Activator.CreateInstance(e) : null);
                    if (t.IsArray)
                    {
                        Array a = Array.CreateInstance(e, items.Count);
                        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                        result = a;
                    }
                    else
                    {
                        var list = (IList)Activator.CreateInstance(t);
                        foreach (object item in items) list.Add(item);
                        result = list;
                    }
                    return true;
                case JsonValueKind.Object when typeof(Object).IsAssignableFrom(t):
                    if (t.IsAbstract || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) return false;
                    result = Object.Create(t);
                    Populate(v, result);
                    if (result is ScriptableObject) { Host.Send(result, "Awake"); Host.Send(result, "OnEnable"); }
                    return true;
                case JsonValueKind.Object when Serializable(t) && !t.IsPrimitive:
                    result = existing ?? Object.Create(t);
                    Populate(v, result);
                    return true;
            }
            return false;
        }
    }
}
