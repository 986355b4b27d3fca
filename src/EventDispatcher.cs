using System.Collections.Generic;

/// <summary>
/// Named game events. Listeners may add or remove listeners while an event is dispatched.
/// </summary>
public class EventDispatcher
{
    public delegate void EventHandler(object value);

    private static EventDispatcher instance;

    private readonly Dictionary<string, List<EventHandler>> dicListener = new Dictionary<string, List<EventHandler>>();

    public static EventDispatcher Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EventDispatcher();
            }
            return instance;
        }
    }

    public void AddListenerTrigger(string name, EventHandler handler)
    {
        if (!dicListener.TryGetValue(name, out List<EventHandler> list))
        {
            list = new List<EventHandler>();
            dicListener[name] = list;
        }
        list.Add(handler);
    }

    /// <summary>
    /// Removes one registration equal to handler (same target and method).
    /// </summary>
    public void RemoveListenerTrigger(string name, EventHandler handler)
    {
        if (dicListener.TryGetValue(name, out List<EventHandler> list))
        {
            list.Remove(handler);
        }
    }

    /// <summary>
    /// Calls the listeners registered when the dispatch starts. A listener removed during the
    /// dispatch is not called; one added during it waits for the next dispatch.
    /// </summary>
    public void InvokeTrigger(string name, object value = null)
    {
        if (!dicListener.TryGetValue(name, out List<EventHandler> list) || list.Count == 0)
        {
            return;
        }
        EventHandler[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            if (list.Contains(copy[i]))
            {
                copy[i](value);
            }
        }
    }
}
