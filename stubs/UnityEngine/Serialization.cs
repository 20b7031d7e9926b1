// Stand-in for the Unity engine's serialization: which fields are kept, filling them from JSON, copying them on Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (cache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                list.AddRange(t.GetFields(Fields).Where(f => !f.IsInitOnly && !f.IsNotSerialized
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)));
            }
            return cache[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            return IsElement(t);
        }

        static bool IsElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Namespace == "UnityEngine" && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsPlainObject(Type t)
        {
            return !t.IsValueType && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsGenericType;
        }

        // Like the engine, serialized lists, arrays, strings and plain classes are never null after loading.
        internal static void FillDefaults(object obj, int depth = 0)
        {
            // Stops filling below depth 7, where Unity's serializer goes down to 10 levels.
            if (depth > 7) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                var value = f.GetValue(obj);
                var t = f.FieldType;
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType) value = Activator.CreateInstance(t);
                    else if (IsPlainObject(t) && t != obj.GetType()) value = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(obj, value);
                }
                if (IsPlainObject(t)) FillDefaults(value, depth + 1);
                else if (value is IList list && !(value is string))
                {
                    foreach (var item in list) if (item != null && IsPlainObject(item.GetType())) FillDefaults(item, depth + 1);
                }
            }
        }

        internal static void Fill(object obj, JsonElement json, Func<string, Type, object> resolve)
        {
            var fields = SerializedFields(obj.GetType());
            foreach (var prop in json.EnumerateObject())
            {
                if (prop.Name.StartsWith("$") || prop.Name.StartsWith("#")) continue;
                var f = fields.FirstOrDefault(x => x.Name == prop.Name);
                if (f == null)
                {
                    // A JSON key with no matching field may set a writable public property;
                    // Unity's serializer fills fields only, never properties.
                    var p = obj.GetType().GetProperty(prop.Name);
                    if (p != null && p.CanWrite) p.SetValue(obj, Convert(prop.Value, p.PropertyType, resolve));
                    else Debug.LogWarning(obj.GetType().Name + " has no serialized field " + prop.Name);
                    continue;
                }
                f.SetValue(obj, Convert(prop.Value, f.FieldType, resolve));
            }
        }

        internal static object Convert(JsonElement e, Type t, Func<string, Type, object> resolve)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
            if (t.IsEnum)
            {
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            }
            if (t.IsPrimitive)
            {
                var d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble();
                return System.Convert.ChangeType(d, t);
            }
            if (typeof(Object).IsAssignableFrom(t) || t.IsInterface) return resolve(e.GetString(), t);
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.EnumerateArray().Select(x => Convert(x, elem, resolve)).ToList();
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            var obj = Activator.CreateInstance(t, true);
            if (e.ValueKind == JsonValueKind.Array)
            {
                var fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (var x in e.EnumerateArray()) fs[i++].SetValue(obj, System.Convert.ToSingle(x.GetDouble()));
                return obj;
            }
            Fill(obj, e, resolve);
            if (!t.IsValueType) FillDefaults(obj);
            return obj;
        }

        // Copies the serialized state of one object onto a new one; references inside the copied tree point at the copies.
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, 0));
            if (from is Behaviour a && to is Behaviour b) b.enabled = a.enabled;
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            // Past depth 7 the original reference is shared with the clone instead of copied.
            if (value == null || depth > 7) return value;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(Copy(item, map, depth + 1));
                return copy;
            }
            if (!IsElement(t)) return value;
            var clone = Activator.CreateInstance(t, true);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
