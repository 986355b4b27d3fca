using UnityEngine;

/// <summary>
/// Base of every full-screen view. ViewManager creates a view once and reuses it: OnOpen shows it
/// on top, OnClose hides it. Listeners live from RegisterEvent (Awake) to CancelEvent (OnDestroy).
/// </summary>
public abstract class ViewBase : MonoBehaviour
{
    public bool IsOpen { get; private set; }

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

    /// <summary>
    /// Shows the view in front of its siblings.
    /// </summary>
    public virtual void OnOpen(params object[] value)
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        IsOpen = true;
    }

    /// <summary>
    /// Hides the view; it stays cached for the next OnOpen.
    /// </summary>
    public virtual void OnClose()
    {
        gameObject.SetActive(false);
        IsOpen = false;
    }

    protected void OnBtnCloseClick()
    {
        PlaySoundManager.PlayButtonSound();
        OnClose();
    }
}
