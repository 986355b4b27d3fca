using UnityEngine;

/// <summary>
/// Extension form of GameTools.FindComponent, brought in with <c>using static JSLXYSPineEditor;</c>.
/// </summary>
public static class JSLXYSPineEditor
{
    public static T FindComponent<T>(this Transform t, string path) where T : Component
    {
        return GameTools.FindComponent<T>(t, path);
    }
}
