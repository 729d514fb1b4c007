// Stand-in for the analytics plug-in: records and prints each event instead of sending it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    [HideInInspector]
    public List<string> LoggedEvents = new List<string>();

    void Awake()
    {
        instance = this;
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        string Event = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value;
        LoggedEvents.Add(Event);
        Console.WriteLine("Analytics event " + Event);
    }
}
