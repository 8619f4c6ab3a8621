// Stand-in for the native analytics SDKs (TR event analytics, DS flow tracking): nothing is sent, each event is written to the log.
using System.Collections;
using System.Text;
using UnityEngine;

public static class AnalyticsNative
{
    public static void LogEvent(string sdk, string text)
    {
        Debug.Log("[" + sdk + " native] " + text);
    }

    /// <summary>key=value pairs sorted by key, so one event always logs the same way.</summary>
    public static void LogFlow(string sdk, Hashtable fields)
    {
        ArrayList keys = new ArrayList(fields.Keys);
        keys.Sort();
        StringBuilder text = new StringBuilder();
        foreach (object key in keys)
        {
            text.Append(text.Length > 0 ? ", " : string.Empty).Append(key).Append('=').Append(fields[key]);
        }
        LogEvent(sdk, text.ToString());
    }
}
