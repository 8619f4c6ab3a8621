using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The envelope of the local save files. Save puts the data under "data" with a signature under
/// "sign"; Load accepts a file only when both are there and the signature still matches the data,
/// so a file edited by hand is rejected.
/// </summary>
public static class SaveLoad
{
    const string DataKey = "data";
    const string SignKey = "sign";
    const string SignSalt = "SaveLoad";

    public static Dictionary<string, object> Save(Dictionary<string, object> data)
    {
        // The signature is taken over the data as it reads back from its JSON text, so numbers
        // and nested containers sign the same when the file is loaded.
        object readBack = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(data));

        Dictionary<string, object> whole = new Dictionary<string, object>();
        whole.Add(DataKey, data);
        whole.Add(SignKey, Sign(readBack));
        return whole;
    }

    public static bool Load(Dictionary<string, object> whole)
    {
        if (whole == null || !whole.ContainsKey(DataKey) || !whole.ContainsKey(SignKey))
        {
            return false;
        }

        Dictionary<string, object> data = whole[DataKey] as Dictionary<string, object>;
        string sign = whole[SignKey] as string;
        if (data == null || sign == null)
        {
            return false;
        }

        return sign == Sign(data);
    }

    private static string Sign(object data)
    {
        StringBuilder sb = new StringBuilder(SignSalt);
        Write(sb, data);
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(sb.ToString()));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    // One text for one value: map keys in ordinal order, strings with their length, numbers in
    // invariant round-trip form.
    private static void Write(StringBuilder sb, object value)
    {
        if (value == null)
        {
            sb.Append('n');
        }
        else if (value is string)
        {
            string s = (string)value;
            sb.Append('s').Append(s.Length).Append(':').Append(s);
        }
        else if (value is bool)
        {
            sb.Append((bool)value ? "t" : "f");
        }
        else if (value is IDictionary)
        {
            IDictionary dict = (IDictionary)value;
            List<string> keys = new List<string>();
            foreach (object key in dict.Keys)
            {
                keys.Add(key.ToString());
            }
            keys.Sort(StringComparer.Ordinal);

            Dictionary<string, object> byText = new Dictionary<string, object>();
            foreach (DictionaryEntry entry in dict)
            {
                byText[entry.Key.ToString()] = entry.Value;
            }

            sb.Append('{');
            foreach (string key in keys)
            {
                Write(sb, key);
                Write(sb, byText[key]);
            }
            sb.Append('}');
        }
        else if (value is IEnumerable)
        {
            sb.Append('[');
            foreach (object item in (IEnumerable)value)
            {
                Write(sb, item);
            }
            sb.Append(']');
        }
        else if (value is IConvertible && !(value is char) && !(value is Enum))
        {
            double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            sb.Append('d').Append(d.ToString("R", CultureInfo.InvariantCulture)).Append(';');
        }
        else
        {
            Write(sb, value.ToString());
        }
    }
}
