using System.Collections.Generic;

/// <summary>
/// Event sent when this build is past its expiry date.
/// </summary>
public static class FabricAnalyticsUtils
{
    public static void AndroidOldVersion()
    {
        if (!Config.ANALYTICS)
        {
            return;
        }
        UnityEngine.Analytics.Analytics.CustomEvent("AndroidOldVersion", new Dictionary<string, object> {
            { "expiry", Config.SECURITY_EXP_TIME }
        });
    }
}
