// Stand-in for UnityEngine (the Unity engine): JsonUtility, JSON to and from serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Reads and writes the serialized fields (public or [SerializeField], inherited ones too, never
    /// properties): numbers, bools, strings, enums (numbers; names too when read), nested [Serializable]
    /// classes and structs, arrays and List. Art is not shipped: a field holding an engine object reads
    /// an empty {} as a blank placeholder asset (such as an AudioClip), anything else as null. Unknown
    /// keys are ignored.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_valueOptions = new JsonSerializerOptions
        {
            Converters = { new JsonStringEnumConverter() },
        };

        public static T FromJson<T>(string json)
        {
            // Any type gets a new instance here, a MonoBehaviour or ScriptableObject included,
            // unlike Unity, whose FromJson throws an ArgumentException for those types.
            object target = Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, target);
            return (T)target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                readObject(doc.RootElement, objectToOverwrite);
            }
        }

        public static string ToJson(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    writeValue(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void readObject(JsonElement element, object target)
        {
            Dictionary<string, FieldInfo> fields = new Dictionary<string, FieldInfo>();
            foreach (FieldInfo f in SerializationRules.fields(target.GetType()))
            {
                fields[f.Name] = f;
            }
            foreach (JsonProperty p in element.EnumerateObject())
            {
                if (fields.TryGetValue(p.Name, out FieldInfo f))
                {
                    f.SetValue(target, read(p.Value, f.FieldType));
                }
            }
        }

        private static object read(JsonElement e, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return e.ValueKind == JsonValueKind.Object ? Activator.CreateInstance(type, true) : null;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return e.Deserialize(type, s_valueOptions);
            }
            if (type.IsArray || SerializationRules.isList(type))
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(read(item, elementType));
                }
                if (!type.IsArray)
                {
                    return list;
                }
                Array array = Array.CreateInstance(elementType, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object target = Activator.CreateInstance(type, true);
            readObject(e, target);
            return target;
        }

        private static void writeValue(Utf8JsonWriter writer, object value)
        {
            if (value is IList list)
            {
                writer.WriteStartArray();
                foreach (object item in list)
                {
                    writeValue(writer, item);
                }
                writer.WriteEndArray();
            }
            else if (value.GetType().IsPrimitive || value.GetType().IsEnum || value is string)
            {
                JsonSerializer.Serialize(writer, value, value.GetType());
            }
            else
            {
                writer.WriteStartObject();
                foreach (FieldInfo f in SerializationRules.fields(value.GetType()))
                {
                    writer.WritePropertyName(f.Name);
                    writeValue(writer, f.GetValue(value));
                }
                writer.WriteEndObject();
            }
        }
    }
}
