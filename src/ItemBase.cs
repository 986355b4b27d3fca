using UnityEngine;

/// <summary>
/// Base of list items and widgets. Awake finds the children and registers listeners, so callers
/// can use an item right after Instantiate; OnDestroy removes the listeners.
/// </summary>
public abstract class ItemBase : MonoBehaviour
{
    private void Awake()
    {
        InitView();
        RegisterEvent();
    }

    private void OnDestroy()
    {
        CancelEvent();
    }

    protected abstract void InitView();

    protected abstract void RegisterEvent();

    protected abstract void CancelEvent();
}
