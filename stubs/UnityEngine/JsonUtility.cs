// Stand-in for UnityEngine (the Unity engine): JsonUtility, JSON to and from serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Reads and writes public and [SerializeField] fields (inherited ones too, never properties):
    /// numbers, bools, strings, enums (as numbers), nested classes and structs, arrays and List.
    /// Fields holding engine objects are left as they are, except that an empty {} there gives a blank
    /// placeholder asset (art such as an AudioClip is not shipped). Unknown keys are ignored.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonDocumentOptions s_readOptions = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
        };

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object FromJson(string json, Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (string.IsNullOrEmpty(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object target = typeof(ScriptableObject).IsAssignableFrom(type)
                ? ScriptableObject.CreateInstance(type)
                : SerializationRules.create(type);
            using (JsonDocument doc = JsonDocument.Parse(json, s_readOptions))
            {
                readObject(doc.RootElement, target);
            }
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
            {
                throw new ArgumentNullException(nameof(objectToOverwrite));
            }
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(json, s_readOptions))
            {
                readObject(doc.RootElement, objectToOverwrite);
            }
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions
                {
                    Indented = prettyPrint,
                    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    writeObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        // ---- reading ----

        /// <summary>Serialized fields by name; a derived class's field wins over a base one of the same name.</summary>
        private static Dictionary<string, FieldInfo> fieldsByName(Type type)
        {
            Dictionary<string, FieldInfo> result = new Dictionary<string, FieldInfo>();
            foreach (FieldInfo f in jsonFields(type))
            {
                result[f.Name] = f;
            }
            return result;
        }

        /// <summary>
        /// Like the engine's serialized fields, but nested plain classes are read even without
        /// [Serializable].
        /// </summary>
        private static IEnumerable<FieldInfo> jsonFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    if (isJsonType(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool isJsonType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && isJsonType(t.GetElementType());
            }
            if (SerializationRules.isList(t))
            {
                return isJsonType(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer || t.Assembly == typeof(object).Assembly)
            {
                return false;
            }
            return t.IsClass || t.IsValueType;
        }

        private static void readObject(JsonElement element, object target)
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            Dictionary<string, FieldInfo> fields = fieldsByName(target.GetType());
            foreach (JsonProperty p in element.EnumerateObject())
            {
                if (!fields.TryGetValue(p.Name, out FieldInfo f))
                {
                    continue;
                }
                if (tryRead(p.Value, f.FieldType, f.GetValue(target), out object value))
                {
                    f.SetValue(target, value);
                }
            }
        }

        private static bool tryRead(JsonElement e, Type type, object existing, out object value)
        {
            value = null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (e.ValueKind != JsonValueKind.Object || e.EnumerateObject().MoveNext() || type.IsAbstract || type == typeof(Object) || type == typeof(GameObject)
                    || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    return false;
                }
                value = Activator.CreateInstance(type, true);
                return true;
            }
            if (e.ValueKind == JsonValueKind.Null)
            {
                return !type.IsValueType;
            }
            if (type == typeof(string))
            {
                value = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
                return true;
            }
            if (type == typeof(bool))
            {
                if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
                {
                    value = e.GetBoolean();
                    return true;
                }
                if (e.ValueKind == JsonValueKind.Number)
                {
                    value = e.GetDouble() != 0.0;
                    return true;
                }
                return false;
            }
            if (type.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.Number)
                {
                    value = Enum.ToObject(type, e.TryGetInt64(out long l) ? l : (long)e.GetDouble());
                    return true;
                }
                if (e.ValueKind == JsonValueKind.String && Enum.TryParse(type, e.GetString(), true, out object parsed))
                {
                    value = parsed;
                    return true;
                }
                return false;
            }
            if (type.IsPrimitive)
            {
                return tryReadNumber(e, type, out value);
            }
            if (type.IsArray)
            {
                if (e.ValueKind != JsonValueKind.Array)
                {
                    return false;
                }
                Type elementType = type.GetElementType();
                List<object> items = readItems(e, elementType);
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                value = array;
                return true;
            }
            if (SerializationRules.isList(type))
            {
                if (e.ValueKind != JsonValueKind.Array)
                {
                    return false;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in readItems(e, type.GetGenericArguments()[0]))
                {
                    list.Add(item);
                }
                value = list;
                return true;
            }
            if (e.ValueKind != JsonValueKind.Object || !isJsonType(type))
            {
                return false;
            }
            object target = existing ?? SerializationRules.create(type);
            readObject(e, target);
            value = target;
            return true;
        }

        private static List<object> readItems(JsonElement array, Type elementType)
        {
            List<object> items = new List<object>();
            foreach (JsonElement item in array.EnumerateArray())
            {
                if (tryRead(item, elementType, null, out object v))
                {
                    items.Add(v);
                }
                else
                {
                    items.Add(elementType.IsValueType ? Activator.CreateInstance(elementType) : null);
                }
            }
            return items;
        }

        private static bool tryReadNumber(JsonElement e, Type type, out object value)
        {
            value = null;
            double d;
            if (e.ValueKind == JsonValueKind.Number)
            {
                if (type != typeof(float) && type != typeof(double) && e.TryGetInt64(out long l))
                {
                    value = Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
                    return true;
                }
                d = e.GetDouble();
            }
            else if (e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
            }
            else if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
            {
                d = e.GetBoolean() ? 1.0 : 0.0;
            }
            else
            {
                return false;
            }
            if (type == typeof(float))
            {
                value = (float)d;
            }
            else if (type == typeof(double))
            {
                value = d;
            }
            else if (type == typeof(char))
            {
                value = (char)(int)d;
            }
            else
            {
                value = Convert.ChangeType(Math.Truncate(d), type, CultureInfo.InvariantCulture);
            }
            return true;
        }

        // ---- writing ----

        private static void writeObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            if (depth < 10)
            {
                foreach (FieldInfo f in jsonFields(obj.GetType()))
                {
                    writer.WritePropertyName(f.Name);
                    writeValue(writer, f.GetValue(obj), f.FieldType, depth);
                }
            }
            writer.WriteEndObject();
        }

        private static void writeValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", Object.isNull((Object)value) ? 0 : ((Object)value).GetInstanceID());
                writer.WriteEndObject();
                return;
            }
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
                return;
            }
            if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
                return;
            }
            if (type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            if (type == typeof(float))
            {
                float f = (float)value;
                writer.WriteRawValue(float.IsFinite(f) ? f.ToString("R", CultureInfo.InvariantCulture) : "0");
                return;
            }
            if (type == typeof(double))
            {
                double d = (double)value;
                writer.WriteRawValue(double.IsFinite(d) ? d.ToString("R", CultureInfo.InvariantCulture) : "0");
                return;
            }
            if (type == typeof(ulong))
            {
                writer.WriteNumberValue((ulong)value);
                return;
            }
            if (type == typeof(char))
            {
                writer.WriteNumberValue((int)(char)value);
                return;
            }
            if (type.IsPrimitive)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            if (type.IsArray || SerializationRules.isList(type))
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        writeValue(writer, item, elementType, depth + 1);
                    }
                }
                writer.WriteEndArray();
                return;
            }
            if (value == null)
            {
                value = SerializationRules.create(type);
            }
            writeObject(writer, value, depth + 1);
        }
    }
}
