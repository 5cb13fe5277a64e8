/*
 * Reports game events as named custom events with small key-value payloads, one static method per
 * event. All of them pass through Send, which checks Config.ANALYTICS on every call, so switching
 * it at run time takes effect on the next event. Events with no details send an empty dictionary
 * rather than null.
 */
using System.Collections.Generic;

/// <summary>
/// One custom event per call, sent only when Config.ANALYTICS is on.
/// </summary>
public static class AnalyticsUtils
{
    public static void Screen(string name)
    {
        Send("Screen", new Dictionary<string, object> { { "name", name } });
    }

    public static void LevelStart(string level)
    {
        Send("LevelStart", new Dictionary<string, object> { { "level", level } });
    }

    public static void LevelComplete(string level, int starsPercent, int timePercent, int livesPercent, int stars)
    {
        Send("LevelComplete", new Dictionary<string, object> {
            { "level", level },
            { "starsPercent", starsPercent },
            { "timePercent", timePercent },
            { "livesPercent", livesPercent },
            { "stars", stars }
        });
    }

    public static void AverageFPS(string level, float averageFps, bool safeFpsMode)
    {
        // The frame rate is truncated, not rounded: 59.9 is sent as 59.
        Send("AverageFPS", new Dictionary<string, object> {
            { "level", level },
            { "fps", (int)averageFps },
            { "safeFpsMode", safeFpsMode }
        });
    }

    public static void AddStarted()
    {
        Send("AddStarted", new Dictionary<string, object>());
    }

    public static void AddFinished()
    {
        Send("AddFinished", new Dictionary<string, object>());
    }

    /// <summary>
    /// The out-of-credits popup offered an ad.
    /// </summary>
    public static void AddSuggest()
    {
        Send("AddSuggest", new Dictionary<string, object>());
    }

    static void Send(string eventName, Dictionary<string, object> data)
    {
        if (!Config.ANALYTICS)
        {
            return;
        }
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, data);
    }
}
