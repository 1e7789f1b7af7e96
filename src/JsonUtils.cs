/*
 * Turns JSON text into plain .NET objects and reads numbers back out of the dictionaries that
 * result. Deserialize parses the text and hands the root element to toObject, which walks it
 * recursively and copies every value out before the parsed document is disposed. GetInt and
 * GetFloat then convert the boxed long or double values, with invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

/// <summary>
/// Reads values out of parsed JSON objects, falling back to a default when a key is missing.
/// </summary>
public static class JsonUtils
{
    public static int GetInt(Dictionary<string, object> dict, string key, int defaultValue)
    {
        object value;
        if (!dict.TryGetValue(key, out value))
        {
            return defaultValue;
        }
        // A long outside int's range throws OverflowException. A double is rounded to the nearest
        // even integer, so 2.5 gives 2.
        return Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    public static float GetFloat(Dictionary<string, object> dict, string key, float defaultValue)
    {
        object value;
        if (!dict.TryGetValue(key, out value))
        {
            return defaultValue;
        }
        // A boxed long such as 3 becomes 3f. Invariant culture only affects string values, which
        // then parse with a dot as the decimal separator.
        return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Parses JSON text into plain objects.
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, whole numbers
        /// long, other numbers double, and strings, booleans and null themselves. Null or invalid
        /// text gives null.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                // Elements are invalid once the document is disposed, so toObject must finish
                // inside the using block.
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return toObject(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object toObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        // With a duplicate key, the later value overwrites the earlier one.
                        dict[property.Name] = toObject(property.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(toObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    // Fails for a fraction such as 3.5, or for a value beyond long's range; those
                    // come back as double instead.
                    if (element.TryGetInt64(out whole))
                    {
                        return whole;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                // Covers JSON null.
                default:
                    return null;
            }
        }
    }
}
