// Stand-in for the GoogleAnalyticsV4 analytics service: events and screens are written to standard output.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;
    public string bundleVersion;
    public string bundleIdentifier;

    void Awake()
    {
        instance = this;
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Console.Out.WriteLine("GA event: " + category + "/" + action + "/" + label + "/" + value);
    }

    public void LogScreen(string name)
    {
        Console.Out.WriteLine("GA screen: " + name);
    }
}
