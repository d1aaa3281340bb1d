using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Game events. No analytics service is linked in, so every event is written to the log.
/// </summary>
public static class Analytics
{
    static bool initialized = false;

    public static void Init()
    {
        if (!initialized)
        {
            initialized = true;
            Debug.Log("Analytics: started");
        }
    }

    public static void LogEvent(string name)
    {
        Debug.Log("Analytics: " + name);
    }

    public static void LogEvent(string name, Dictionary<string, object> parameters)
    {
        StringBuilder sb = new StringBuilder("Analytics: " + name);
        if (parameters != null)
        {
            foreach (var p in parameters)
            {
                sb.Append(' ').Append(p.Key).Append('=').Append(p.Value);
            }
        }
        Debug.Log(sb.ToString());
    }
}
