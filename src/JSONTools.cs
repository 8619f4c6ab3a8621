using System;
using System.Globalization;

/// <summary>
/// Reads the values that the JSON parsers hand back (long, double, string or null boxes) as the
/// numbers and text the data classes keep. Also callable as extensions, m["order"].ReadInt().
/// A null or unreadable value gives 0; a fraction is cut toward zero.
/// </summary>
public static class JSONTools
{
    public static int ReadInt(this object o)
    {
        return (int)ReadLong(o);
    }

    public static uint ReadUInt(this object o)
    {
        return (uint)ReadLong(o);
    }

    public static string ReadString(this object o)
    {
        if (o == null)
        {
            return string.Empty;
        }
        return Convert.ToString(o, CultureInfo.InvariantCulture);
    }

    private static long ReadLong(object o)
    {
        if (o == null)
        {
            return 0;
        }

        string s = o as string;
        if (s != null)
        {
            long n;
            if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
            {
                return n;
            }
            double d;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return (long)d;
            }
            return 0;
        }

        if (o is double || o is float || o is decimal)
        {
            return (long)Convert.ToDouble(o, CultureInfo.InvariantCulture);
        }

        if (o is IConvertible)
        {
            return Convert.ToInt64(o, CultureInfo.InvariantCulture);
        }
        return 0;
    }
}
