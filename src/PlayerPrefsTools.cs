using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed PlayerPrefs access and the save keys. A key property without an argument is for the
/// current mine or mainland; its builder twin gives the same key for any ID.
/// </summary>
public static class PlayerPrefsTools
{
    #region Keys
    /// <summary>
    /// Time the current mine was last left (seconds stamp from GameTools.GetTime).
    /// </summary>
    public static string MineOffLine
    {
        get { return GetMineOffLine(GameTools.GetNowMine.Data.ID); }
    }

    public static string GetMineOffLine(int mineID)
    {
        return "MineOffLine_" + mineID;
    }

    /// <summary>
    /// Gold of the current mainland.
    /// </summary>
    public static string PlayerInfo_Gold
    {
        get { return PlayerInfo_GoldByMain(GameTools.GetNowMainland.Data.ID); }
    }

    public static string PlayerInfo_GoldByMain(int mainID)
    {
        return "PlayerInfo_Gold_" + mainID;
    }

    /// <summary>
    /// Reset count of the current mine.
    /// </summary>
    public static string PlayerInfo_ResetGameCount
    {
        get { return PlayerInfo_ResetGameCountByMine(GameTools.GetNowMine.Data.ID); }
    }

    public static string PlayerInfo_ResetGameCountByMine(int mineId)
    {
        return "PlayerInfo_ResetGameCount_" + mineId;
    }

    public const string PlayerInfo_IncomeMultiple = "PlayerInfo_IncomeMultiple";

    public const string PlayerInfo_AddDoubleIncomeTimeValue = "PlayerInfo_AddDoubleIncomeTimeValue";

    public const string PlayerInfo_MaxDoubleIncomeTime = "PlayerInfo_MaxDoubleIncomeTime";

    /// <summary>
    /// Double-income time left in the current mine.
    /// </summary>
    public static string PlayerInfo_DoubleIncomeTime
    {
        get { return GetPlayerInfo_DoubleIncomeTime(GameTools.GetNowMine.Data.ID); }
    }

    public static string GetPlayerInfo_DoubleIncomeTime(int mineID)
    {
        return "PlayerInfo_DoubleIncomeTime_" + mineID;
    }

    /// <summary>
    /// Science coins of the current mainland.
    /// </summary>
    public static string PlayerInfo_ScienceCoin
    {
        get { return GetPlayerInfo_ScienceCoin(GameTools.GetNowMainland.Data.ID); }
    }

    public static string GetPlayerInfo_ScienceCoin(int mainlandID)
    {
        return "PlayerInfo_ScienceCoin_" + mainlandID;
    }

    /// <summary>
    /// Science coin purchases on the current mainland.
    /// </summary>
    public static string PlayerInfo_BuyScienceCoinCont
    {
        get { return GetPlayerInfo_BuyScienceCoinCont(GameTools.GetNowMainland.Data.ID); }
    }

    public static string GetPlayerInfo_BuyScienceCoinCont(int mainlandID)
    {
        return "PlayerInfo_BuyScienceCoinCont_" + mainlandID;
    }

    /// <summary>
    /// Science coins spent on the current mainland.
    /// </summary>
    public static string PlayerInfo_ConsumeScienceCoin
    {
        get { return GetPlayerInfo_ConsumeScienceCoin(GameTools.GetNowMainland.Data.ID); }
    }

    public static string GetPlayerInfo_ConsumeScienceCoin(int mainlandID)
    {
        return "PlayerInfo_ConsumeScienceCoin_" + mainlandID;
    }

    /// <summary>
    /// Done flag of a guide; a per-mine guide gets the current mine ID appended.
    /// </summary>
    public static string GetGuideKey(int guideId, bool isStarByMine)
    {
        string key = "Guide_" + guideId;
        if (isStarByMine)
        {
            key += "_" + GameTools.GetNowMine.Data.ID;
        }
        return key;
    }
    #endregion

    #region Get
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static double GetDouble(string key, double defaultValue)
    {
        if (double.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
        {
            return value;
        }
        return defaultValue;
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }
    #endregion

    #region Set
    /// <summary>
    /// Stored as 1/0. Raises "OnSaveData_Bool" with the key, which the guide listeners wait for.
    /// </summary>
    public static void SetData(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        EventDispatcher.Instance.InvokeTrigger("OnSaveData_Bool", key);
    }

    public static void SetData(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetData(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    /// <summary>
    /// Stored as an invariant round-trip string; PlayerPrefs has no double.
    /// </summary>
    public static void SetData(string key, double value)
    {
        PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Stored as an invariant string; PlayerPrefs has no long.
    /// </summary>
    public static void SetData(string key, long value)
    {
        PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static void SetData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    #endregion
}
