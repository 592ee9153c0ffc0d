// Stand-in for UnityEngine.JsonUtility with Unity's rules: public fields and [SerializeField] fields
// (no properties) of [Serializable] classes, arrays and List<T>, nested classes; objects are built
// without calling a constructor. After FromJson a missing string is "", a missing array or list is
// empty and a missing nested object is a new one, as Unity's serializer leaves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // A string, primitive, enum, array or List<T> given as T is read straight from the
            // root value here, but Unity's FromJson does not support those types at the root.
            using (var doc = JsonDocument.Parse(json))
                return typeof(T).IsClass && Element(typeof(T)) == null && typeof(T) != typeof(string)
                    ? (T)Fill(RuntimeHelpers.GetUninitializedObject(typeof(T)), doc.RootElement, 0)
                    : (T)Read(typeof(T), doc.RootElement, 0);
        }

        public static string ToJson(object obj)
        {
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj, obj.GetType(), 0);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType));
        }

        static bool Nested(Type t) => (t.IsClass || (t.IsValueType && !t.IsPrimitive && !t.IsEnum)) && t.IsDefined(typeof(SerializableAttribute), false)
            && !t.IsAbstract && !t.IsGenericType && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

        static Type Element(Type t) => t.IsArray ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Serializable(Type t)
        {
            var e = Element(t);
            if (e != null) return Element(e) == null && Serializable(e);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || Nested(t);
        }

        // The value Unity's serializer leaves in a field the data does not set.
        internal static object Empty(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (Element(t) != null) return Activator.CreateInstance(t);
            // A missing nested object is built only while depth is below 7. Deeper down, the field
            // is left null, or a default struct for a value type. Unity's serializer limit is 10
            // levels.
            if (Nested(t) && depth < 7) return Fill(RuntimeHelpers.GetUninitializedObject(t), null, depth + 1);
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        static object Fill(object target, JsonElement? json, int depth)
        {
            foreach (var f in Fields(target.GetType()))
            {
                if (json.HasValue && json.Value.TryGetProperty(f.Name, out var v)) f.SetValue(target, Read(f.FieldType, v, depth));
                else if (f.GetValue(target) == null || f.FieldType.IsValueType) f.SetValue(target, Empty(f.FieldType, depth));
            }
            return target;
        }

        static object Read(Type t, JsonElement v, int depth)
        {
            try
            {
                var e = Element(t);
                if (e != null)
                {
                    var items = v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(x => Read(e, x, depth + 1)).ToList() : new List<object>();
                    if (t.IsArray)
                    {
                        var a = Array.CreateInstance(e, items.Count);
                        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                        return a;
                    }
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var i in items) list.Add(i);
                    return list;
                }
                if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText();
                if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
                if (t.IsEnum) return Enum.ToObject(t, (long)v.GetDouble());
                if (t.IsPrimitive) return Convert.ChangeType(t == typeof(float) || t == typeof(double) ? v.GetDouble() : Math.Truncate(v.GetDouble()), t, CultureInfo.InvariantCulture);
                if (Nested(t)) return Fill(RuntimeHelpers.GetUninitializedObject(t), v.ValueKind == JsonValueKind.Object ? v : (JsonElement?)null, depth + 1);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is FormatException || ex is OverflowException) { }
            return Empty(t, depth);
        }

        static void Write(Utf8JsonWriter w, object value, Type t, int depth)
        {
            var e = Element(t);
            if (e != null)
            {
                w.WriteStartArray();
                if (value != null) foreach (var i in (IEnumerable)value) Write(w, i, e, depth + 1);
                w.WriteEndArray();
            }
            else if (t == typeof(string)) w.WriteStringValue((string)value ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (t == typeof(float)) w.WriteNumberValue((float)value);
            else if (t == typeof(double)) w.WriteNumberValue((double)value);
            else if (t.IsEnum || t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else
            {
                w.WriteStartObject();
                if (value == null && depth < 7) value = Empty(t, depth);
                if (value != null)
                    foreach (var f in Fields(value.GetType()))
                    {
                        w.WritePropertyName(f.Name);
                        Write(w, f.GetValue(value), f.FieldType, depth + 1);
                    }
                w.WriteEndObject();
            }
        }
    }
}
