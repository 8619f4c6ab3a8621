/// <summary>
/// The game's side of the TR analytics SDK: named events.
/// </summary>
public static class TRAnalytics
{
    public static void logEvent(string eventName, bool timed = false, bool realtime = false)
    {
        AnalyticsNative.LogEvent("TRAnalytics", eventName + " timed=" + timed + " realtime=" + realtime);
    }
}
