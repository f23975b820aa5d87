// Stands in for the Google Analytics v3 plugin's GoogleAnalyticsV3: no analytics service here, it logs.
using UnityEngine;

public class GoogleAnalyticsV3
{
    public static GoogleAnalyticsV3 instance { get; } = new GoogleAnalyticsV3();

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("GoogleAnalytics stand-in: " + category + " " + action + " " + label + " " + value);
    }
}
