// Stand-in for the Facebook SDK wrapper (app event logging).
using UnityEngine;

/// <summary>
/// Writes Facebook app events to the log.
/// </summary>
public class FBMessage : MonoBehaviour
{
    public static void LogEvent(string eventName)
    {
        Debug.Log("[FB] LogEvent " + eventName);
    }
}
