// Stand-in for the Google Analytics v4 component and its hit builders: every hit is kept in Hits
// and reported, nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static readonly List<string> Hits = new List<string>();

    private static void Hit(string text)
    {
        lock (Hits) Hits.Add(text);
        Engine.Report("analytics", text);
    }

    /// <summary>
    /// Only the category and action are kept, as text; the real component sends the hit to Google
    /// Analytics instead.
    /// </summary>
    public void LogEvent(EventHitBuilder builder) { Hit(string.Format("event {0} / {1}", builder.Category, builder.Action)); }

    public void LogScreen(AppViewHitBuilder builder) { Hit("screen " + builder.ScreenName); }

    public void LogException(ExceptionHitBuilder builder) { LogException(builder.Description, builder.Fatal); }

    public void LogException(string exceptionDescription, bool isFatal) { Hit(string.Format("exception {0} (fatal: {1})", exceptionDescription, isFatal)); }
}

public class EventHitBuilder
{
    internal string Category, Action;
    public EventHitBuilder SetEventCategory(string category) { Category = category; return this; }
    public EventHitBuilder SetEventAction(string action) { Action = action; return this; }
}

public class AppViewHitBuilder
{
    internal string ScreenName;
    public AppViewHitBuilder SetScreenName(string screenName) { ScreenName = screenName; return this; }
}

public class ExceptionHitBuilder
{
    internal string Description;
    internal bool Fatal;
    public ExceptionHitBuilder SetExceptionDescription(string description) { Description = description; return this; }
    public ExceptionHitBuilder SetFatal(bool fatal) { Fatal = fatal; return this; }
}
