// Stand-in for the older Hashtable-based MiniJSON (renamed MiniJSON2 in the game): real JSON through System.Text.Json.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON2
{
    /// <summary>
    /// Objects come back as Hashtable, arrays as ArrayList, numbers as double, and string, bool or null. Null or
    /// invalid text gives null.
    /// </summary>
    public static object jsonDecode(string json)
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
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    table[property.Name] = ToValue(property.Value);
                }
                return table;
            case JsonValueKind.Array:
                ArrayList array = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    array.Add(ToValue(item));
                }
                return array;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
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
    /// Writes Hashtables, ArrayLists and arrays, strings, chars, bools, numbers and null as JSON; null when the tree
    /// holds anything else.
    /// </summary>
    public static string jsonEncode(object json)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                if (!WriteValue(writer, json))
                {
                    return null;
                }
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private static bool WriteValue(Utf8JsonWriter writer, object value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
        }
        else if (value is string || value is char)
        {
            writer.WriteStringValue(value.ToString());
        }
        else if (value is IDictionary)
        {
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                writer.WritePropertyName(entry.Key.ToString());
                if (!WriteValue(writer, entry.Value))
                {
                    return false;
                }
            }
            writer.WriteEndObject();
        }
        else if (value is IList)
        {
            writer.WriteStartArray();
            foreach (object item in (IList)value)
            {
                if (!WriteValue(writer, item))
                {
                    return false;
                }
            }
            writer.WriteEndArray();
        }
        else if (value is bool)
        {
            writer.WriteBooleanValue((bool)value);
        }
        else if (value.GetType().IsPrimitive)
        {
            // A NaN or infinite value makes the writer throw here, whereas that MiniJSON writes it
            // as bare text.
            writer.WriteNumberValue(Convert.ToDouble(value));
        }
        else
        {
            return false;
        }
        return true;
    }
}
