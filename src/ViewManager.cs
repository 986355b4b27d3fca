using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Opens views by type. Each view is instantiated once under UIRoot, named after its type and
/// cached; later opens reuse it.
/// </summary>
public class ViewManager
{
    private readonly Dictionary<Type, ViewBase> dicView = new Dictionary<Type, ViewBase>();
    private Transform uiRoot;

    /// <summary>
    /// The ScienceCoinView drag area, kept for the guide.
    /// </summary>
    public Gesture ScienceCoin;

    /// <summary>
    /// The canvas root of the game scene; found by name when unset or destroyed.
    /// </summary>
    public Transform UIRoot
    {
        get
        {
            if (uiRoot == null)
            {
                GameObject root = GameObject.Find("UIRoot");
                uiRoot = root != null ? root.transform : null;
            }
            return uiRoot;
        }
        set { uiRoot = value; }
    }

    /// <summary>
    /// Opens the view of type T, creating it on first use. An open view is closed first so its
    /// OnOpen/OnClose pairs stay balanced.
    /// </summary>
    public T OpenView<T>(params object[] value) where T : ViewBase
    {
        T view = GetView<T>();
        if (view == null)
        {
            view = Object.Instantiate(ResourceManager.LoadView<T>(typeof(T).Name), UIRoot);
            // Guide finger paths are resolved by name from UIRoot, so no "(Clone)".
            view.name = typeof(T).Name;
            view.transform.localScale = Vector3.one;
            view.transform.localPosition = Vector3.zero;
            // Cached before OnOpen: items built while opening look the view up.
            dicView[typeof(T)] = view;
        }
        else if (view.IsOpen)
        {
            view.OnClose();
        }
        view.OnOpen(value);
        return view;
    }

    /// <summary>
    /// The cached view of type T, open or closed; null if it was never opened.
    /// </summary>
    public T GetView<T>() where T : ViewBase
    {
        ViewBase view;
        if (dicView.TryGetValue(typeof(T), out view) && view != null)
        {
            return (T)view;
        }
        return null;
    }

    public void CloseView<T>() where T : ViewBase
    {
        T view = GetView<T>();
        if (view != null)
        {
            view.OnClose();
        }
    }

    /// <summary>
    /// Closes and destroys every cached view before the scene reloads.
    /// </summary>
    public void ClearView()
    {
        // A copy, because a view's OnClose may open another view.
        foreach (ViewBase view in new List<ViewBase>(dicView.Values))
        {
            if (view == null)
            {
                continue;
            }
            if (view.IsOpen)
            {
                view.OnClose();
            }
            Object.Destroy(view.gameObject);
        }
        dicView.Clear();
    }
}
