using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shared helpers: child lookup, current mine/mainland/actors, time and number formatting.
/// </summary>
public static class GameTools
{
    private static readonly string[] goldUnits = { "K", "M", "B", "T" };

    #region Find
    /// <summary>
    /// Component T on the child at path, or null when the child is missing.
    /// </summary>
    public static T FindComponent<T>(Transform t, string path) where T : Component
    {
        Transform child = t.Find(path);
        if (child == null)
        {
            return null;
        }
        return child.GetComponent<T>();
    }
    #endregion

    #region Mine / Mainland / Actor
    /// <summary>
    /// The mine marked IsNow.
    /// </summary>
    public static MineDataItem GetNowMine
    {
        get { return Singletons<DataModuleManger>.Instance.GetDataModule<MineDataModule>().listData.Find(m => m.IsNow); }
    }

    /// <summary>
    /// The mainland marked IsNow.
    /// </summary>
    public static MainlandDataItem GetNowMainland
    {
        get { return Singletons<DataModuleManger>.Instance.GetDataModule<MainlandDataModule>().GetNowMainland(); }
    }

    /// <summary>
    /// Null when no mine has this ID.
    /// </summary>
    public static MineDataItem GetMineByID(int mineID)
    {
        return Singletons<DataModuleManger>.Instance.GetDataModule<MineDataModule>().GetDataByID(mineID);
    }

    public static T GetNowActor<T>(ActorType actorType) where T : Actor
    {
        return GetActor<T>(GetNowMine, actorType);
    }

    public static T GetActorByMine<T>(ActorType actorType, int mineID) where T : Actor
    {
        return GetActor<T>(GetMineByID(mineID), actorType);
    }

    private static T GetActor<T>(MineDataItem mine, ActorType actorType) where T : Actor
    {
        Actor actor = null;
        switch (actorType)
        {
            case ActorType.MiningArea:
                actor = mine.miningArea;
                break;
            case ActorType.ElevatorWorker:
                actor = mine.elevatorWorker;
                break;
            case ActorType.WarehouseWorker:
                actor = mine.warehouseWorker;
                break;
        }
        return actor as T;
    }

    /// <summary>
    /// True when every mine of the mainland is unlocked. -1 means the current mainland.
    /// </summary>
    public static bool IsAllUnlockByMainland(int mainlandID)
    {
        MainlandDataItem mainland = mainlandID == -1
            ? GetNowMainland
            : Singletons<DataModuleManger>.Instance.GetDataModule<MainlandDataModule>().GetDataByID(mainlandID);
        return mainland.ListMine.TrueForAll(m => m.IsUnlock);
    }

    public static Sprite GetActorIconSprite(ActorType actorType)
    {
        return ResourceManager.LoadTexture(GameConfigs.DicActorIcon[actorType]);
    }

    /// <summary>
    /// GameTools keeps no cached game state, so a scene reload has nothing to drop here.
    /// </summary>
    public static void ClearData()
    {
    }
    #endregion

    #region Time
    /// <summary>
    /// Time since 1970-01-01: UTC or local clock, in milliseconds or seconds.
    /// </summary>
    public static long GetTime(bool isUtc, bool isMillisecond)
    {
        DateTime now = isUtc ? DateTime.UtcNow : DateTime.Now;
        TimeSpan span = now - new DateTime(1970, 1, 1, 0, 0, 0, now.Kind);
        return isMillisecond ? (long)span.TotalMilliseconds : (long)span.TotalSeconds;
    }

    /// <summary>
    /// Seconds since the app last quit or went to the background; 0 when never stamped.
    /// </summary>
    public static int GetOffLineTime()
    {
        return GetSecondsSince("Application_Quit_Time_");
    }

    /// <summary>
    /// Seconds since the mine was last left (its MineOffLine stamp); 0 when never stamped.
    /// </summary>
    public static int GetOffLineTime(int mineID, int mainlandID)
    {
        return GetSecondsSince(PlayerPrefsTools.GetMineOffLine(mineID));
    }

    private static int GetSecondsSince(string key)
    {
        if (!long.TryParse(PlayerPrefsTools.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out long stamp))
        {
            return 0;
        }
        long seconds = GetTime(true, false) - stamp;
        return seconds > 0 ? (int)Math.Min(seconds, int.MaxValue) : 0;
    }

    /// <summary>
    /// Whole days (isDay) or whole hours since the first login.
    /// </summary>
    public static int GetFirstLoginTime(bool isDay = false)
    {
        if (!long.TryParse(PlayerPrefsTools.GetString("FirstLoaginTime", string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out long ticks))
        {
            return 0;
        }
        TimeSpan span = new TimeSpan(DateTime.UtcNow.Ticks - ticks);
        return isDay ? (int)span.TotalDays : (int)span.TotalHours;
    }

    /// <summary>
    /// "hh:mm:ss" for a number of seconds (negative counts as 0); hours may exceed 24.
    /// </summary>
    public static string TimeToString(out string hour, out string minute, out string second, int time)
    {
        if (time < 0)
        {
            time = 0;
        }
        hour = (time / 3600).ToString("00");
        minute = (time % 3600 / 60).ToString("00");
        second = (time % 60).ToString("00");
        return hour + ":" + minute + ":" + second;
    }
    #endregion

    #region Format
    /// <summary>
    /// Short amount: 999, 1.23K, 4.5M, then B, T, aa, ab ... (two decimals, cut not rounded).
    /// </summary>
    public static string GoldToString(double value)
    {
        if (value < 1000)
        {
            return (Math.Floor(value * 10) / 10).ToString("0.#", CultureInfo.InvariantCulture);
        }
        int unit = -1;
        while (value >= 1000)
        {
            value /= 1000;
            unit++;
        }
        string unitName;
        if (unit < goldUnits.Length)
        {
            unitName = goldUnits[unit];
        }
        else
        {
            int index = unit - goldUnits.Length;
            unitName = ((char)('a' + index / 26 % 26)).ToString() + (char)('a' + index % 26);
        }
        return (Math.Floor(value * 100) / 100).ToString("0.##", CultureInfo.InvariantCulture) + unitName;
    }

    /// <summary>
    /// "RRGGBB" or "RRGGBBAA" to a Color; alpha defaults to opaque.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
        float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
        float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
        float a = hex.Length >= 8 ? Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
        return new Color(r, g, b, a);
    }
    #endregion

    #region Random / Net
    /// <summary>
    /// Random int in [min, max).
    /// </summary>
    public static int GetRandomForInt(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// Shuffles the list in place and returns it.
    /// </summary>
    public static List<T> RandomList<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
        return list;
    }

    public static bool CheckNetWork()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
    #endregion
}
