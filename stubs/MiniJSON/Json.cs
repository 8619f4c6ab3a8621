// Stand-in for MiniJSON (Calvin Rien's Json class): real JSON through System.Text.Json, in MiniJSON's containers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Objects come back as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, whole numbers as long,
        /// other numbers as double, and string, bool or null. Null or invalid text gives null.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return ToValue(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> table = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        table[property.Name] = ToValue(property.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    List<object> array = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(ToValue(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    // Only a number with no dot or exponent that fits a long comes back as a long;
                    // an exponent or an out-of-range whole number gives a double here, whereas
                    // MiniJSON reads any number without a dot as a long and gives 0 when that
                    // parse fails.
                    if (element.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out whole))
                    {
                        return whole;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes strings, bools, lists and arrays, dictionaries (keys as text), chars and numbers as JSON; any other
        /// value is written as its ToString in quotes.
        /// </summary>
        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    WriteValue(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void WriteValue(Utf8JsonWriter writer, object value)
        {
            IList list = value as IList;
            IDictionary dictionary = value as IDictionary;
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string)
            {
                writer.WriteStringValue((string)value);
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (list != null)
            {
                writer.WriteStartArray();
                foreach (object item in list)
                {
                    WriteValue(writer, item);
                }
                writer.WriteEndArray();
            }
            else if (dictionary != null)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in dictionary)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    WriteValue(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is char)
            {
                writer.WriteStringValue(value.ToString());
            }
            else if (value is float)
            {
                writer.WriteNumberValue((float)value);
            }
            else if (value is int || value is long || value is short || value is sbyte || value is byte || value is ushort || value is uint)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else if (value is ulong)
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (value is double || value is decimal)
            {
                // A NaN or infinite float or double makes the writer throw here; MiniJSON writes
                // it as bare text.
                writer.WriteNumberValue(Convert.ToDouble(value));
            }
            else
            {
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
