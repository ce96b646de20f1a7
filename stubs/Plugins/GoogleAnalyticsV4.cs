// Stand-in for the GoogleAnalyticsV4 plug-in (an analytics service): prints what it would log.
using System;

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void LogScreen(string title)
    {
        Console.WriteLine("Analytics: screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine(string.Format("Analytics: event {0} {1} {2} {3}", eventCategory, eventAction, eventLabel, value));
    }
}
