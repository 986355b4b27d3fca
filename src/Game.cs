using UnityEngine;

/// <summary>
/// Forwards the application's pause, focus and quit callbacks to the event dispatcher. It
/// survives scene loads.
/// </summary>
public class Game : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void OnApplicationPause(bool pause)
    {
        EventDispatcher.Instance.InvokeTrigger("OnApplicationPause", pause);
    }

    private void OnApplicationFocus(bool focus)
    {
        EventDispatcher.Instance.InvokeTrigger("OnApplicationFocus", focus);
    }

    private void OnApplicationQuit()
    {
        EventDispatcher.Instance.InvokeTrigger("OnApplicationQuit");
    }
}
