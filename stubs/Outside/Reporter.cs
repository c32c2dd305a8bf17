// Stand-in for the Reporter in-game log viewer that ReporterGUI draws: it keeps the lines Debug.Log
// writes, and OnGUIDraw writes those not yet shown to standard output.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    List<string> lines = new List<string>();
    int shown;

    void OnEnable()
    {
        Application.logMessageReceived += OnLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= OnLog;
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        lines.Add(condition);
    }

    public void OnGUIDraw()
    {
        for (; shown < lines.Count; shown++)
            Console.Out.WriteLine("Reporter: " + lines[shown]);
    }
}
