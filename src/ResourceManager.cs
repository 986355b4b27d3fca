using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads sprites and prefabs from Resources by folder convention and caches them.
/// </summary>
public static class ResourceManager
{
    private static readonly Dictionary<string, Object> dicCache = new Dictionary<string, Object>();

    /// <summary>
    /// Sprite "Texture/name".
    /// </summary>
    public static Sprite LoadTexture(string name)
    {
        return Load<Sprite>("Texture/" + name);
    }

    /// <summary>
    /// Sprite "Texture/Mainland&lt;id&gt;/name"; -1 is the current mainland.
    /// </summary>
    public static Sprite LoadTextureByMainland(string name, int mainlandID = -1)
    {
        if (mainlandID == -1)
        {
            mainlandID = GameTools.GetNowMainland.Data.ID;
        }
        return Load<Sprite>("Texture/Mainland" + mainlandID + "/" + name);
    }

    /// <summary>
    /// Sprite "Texture/Mine&lt;id&gt;/name"; -1 is the current mine.
    /// </summary>
    public static Sprite LoadTextureByMine(string name, int mineID = -1)
    {
        if (mineID == -1)
        {
            mineID = GameTools.GetNowMine.Data.ID;
        }
        return Load<Sprite>("Texture/Mine" + mineID + "/" + name);
    }

    /// <summary>
    /// Item prefab "Prefab/Game/UI/Item/name", as a GameObject or its root component.
    /// </summary>
    public static T LoadItem<T>(string name) where T : Object
    {
        return Load<T>("Prefab/Game/UI/Item/" + name);
    }

    /// <summary>
    /// Per-mine prefab "Prefab/Game/Mine/name".
    /// </summary>
    public static T LoadItemByMine<T>(string name) where T : Object
    {
        return Load<T>("Prefab/Game/Mine/" + name);
    }

    /// <summary>
    /// View prefab "Prefab/Game/UI/View/name".
    /// </summary>
    public static T LoadView<T>(string name) where T : Object
    {
        return Load<T>("Prefab/Game/UI/View/" + name);
    }

    private static T Load<T>(string path) where T : Object
    {
        // The type is part of the key: one prefab can be loaded as a GameObject and as a component.
        string key = typeof(T).Name + ":" + path;
        Object asset;
        if (!dicCache.TryGetValue(key, out asset) || asset == null)
        {
            asset = Resources.Load<T>(path);
            dicCache[key] = asset;
        }
        return (T)asset;
    }
}
