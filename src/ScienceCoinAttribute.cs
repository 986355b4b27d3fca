/*
 * Holds the global modifiers bought with science coins: single multipliers and offsets,
 * per-mine-level income bonuses, and per-ActorType multipliers for administrators. The constructor
 * loads them from the PlayerPrefs key 'ScienceCoinAttribute' when it is present and otherwise
 * fills defaults, and SaveData writes them back under the same key. Other code changes the values
 * in place, so changes persist only once SaveData is called. The saved text is fifteen
 * ';'-separated sections in a fixed order that ReadData reads by index, so the two methods must
 * change together.
 */
using LocalModels.Bean;
using System.Collections.Generic;
using UnityEngine;

public class ScienceCoinAttribute 
{
    // 离线收益增加离线收益的持续时间
    public float OffLineRewardGold;
    // 增加等级矿石挖矿的数量
    public Dictionary<int, float> DicMineIncome = new Dictionary<int, float>();

    // 障碍物消失速度
    public float RemoveObsTime=1;
    // 障碍物消失消耗的真理硬币
    public float RemoveObsSpend=1;

    // 视频双倍收入
    public float DoubleVideoTime = 1;
    // 视频双倍收入的收入
    public float DoubleVideoIncome =1;
    // 视频双倍收入的可储存时间
    public float DoubleVideoMaxTime = 1;

    // 初始化游戏真理硬币的减免
    public float ResetGameSpend = 1;

    // 管理员移动速度
    public Dictionary<ActorType, float> DicAdmiMoveSpeed = new Dictionary<ActorType, float>();
    // 管理员探索速度
    public Dictionary<ActorType, float> DicAdmiWorkSpeed = new Dictionary<ActorType, float>();
    // 管理员探索效率
    public Dictionary<ActorType, float> DicAdmiWorkAbility= new Dictionary<ActorType, float>();
    // 管理员技能时间
    public Dictionary<ActorType, float> DicAdmiSkillTime = new Dictionary<ActorType, float>();
    // 管理员技能CD
    public Dictionary<ActorType, float> DicAdmiCDTime = new Dictionary<ActorType, float>();
    // 管理员升级所需的消耗
    public Dictionary<ActorType, float> DicAdmiLevelUpSpend = new Dictionary<ActorType, float>();
    // 雇佣
    public float HireAdminSpend = 1;

    public ScienceCoinAttribute()
    {
        // Nothing is written here, so a fresh default set stays unsaved until SaveData runs.
        string str = PlayerPrefsTools.GetString("ScienceCoinAttribute",string.Empty);
        // When a save exists, the dictionaries hold only the keys found in it and no defaults are
        // added.
        if (!string.IsNullOrEmpty(str))
        {
            // 读取
            ReadData(str);
        }
        else
        {
            // Defaults: mine levels 1 to 15 start with a bonus of 0, and the first three ActorType
            // values start with multipliers of 1, which leaves administrator skill figures
            // unchanged. The single fields keep their initializers.
            for (int i = 1; i <=15; i++)
            {
                DicMineIncome[i] = 0;
            }
            for (int i = 0; i < 3; i++)
            {
                ActorType type = (ActorType)i;
                DicAdmiMoveSpeed[type] = 1;
                DicAdmiWorkSpeed[type] = 1;
                DicAdmiWorkAbility[type] = 1;
                DicAdmiLevelUpSpend[type] = 1;
                DicAdmiSkillTime[type] = 1;
                DicAdmiCDTime[type] = 1;
            }
        }
      
    }

    #region 保存和读取
    private void ReadData(string saveStr)
    {
        // Sections by index: 0 is mine income; 1 to 7 are RemoveObsTime, RemoveObsSpend,
        // DoubleVideoTime, DoubleVideoIncome, DoubleVideoMaxTime, ResetGameSpend and
        // OffLineRewardGold; 8 to 12 are the administrator move speed, work speed, work ability,
        // skill time and CD maps; 13 is HireAdminSpend; 14 is the level-up spend map. A string
        // with fewer than fifteen sections throws IndexOutOfRangeException.
        string[] strArray = saveStr.Split(';');
        string strDicMineIncome = strArray[0];
        string[] pairs = strDicMineIncome.Split('|');
        for (int i = 0; i < pairs.Length; i++)
        {
            // Map sections hold "key,value|" pairs, values in the invariant culture, since ','
            // separates them from their keys. The '|' after the last pair leaves an empty piece,
            // which is skipped.
            if (!string.IsNullOrEmpty(pairs[i]))
            {
                string[] pair = pairs[i].Split(',');
                // A repeated key overwrites the earlier value, and a pair with a bad number throws
                // FormatException.
                DicMineIncome[int.Parse(pair[0])] = float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        // The single values are only taken as text here and parsed together at the end.
        string strRemoveObsTime = strArray[1];
        string strRemoveObsSpend = strArray[2];
        string strDoubleVideoTime = strArray[3];
        string strDoubleVideoIncome = strArray[4];
        string strDoubleVideoMaxTime = strArray[5];
        string strResetGameSpend = strArray[6];
        string strOffLineRewardGold = strArray[7];
        string strDicAdmiMoveSpeed = strArray[8];
        pairs = strDicAdmiMoveSpeed.Split('|');
        for (int i = 0; i < pairs.Length; i++)
        {
            if (!string.IsNullOrEmpty(pairs[i]))
            {
                string[] pair = pairs[i].Split(',');
                // Keys are stored as the enum's integer value and cast back.
                DicAdmiMoveSpeed[(ActorType)int.Parse(pair[0])] = float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        string strDicAdmiWorkSpeed = strArray[9];
        pairs = strDicAdmiWorkSpeed.Split('|');
        for (int i = 0; i < pairs.Length; i++)
        {
            if (!string.IsNullOrEmpty(pairs[i]))
            {
                string[] pair = pairs[i].Split(',');
                DicAdmiWorkSpeed[(ActorType)int.Parse(pair[0])] = float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        string strDicAdmiWorkAbility = strArray[10];
        pairs = strDicAdmiWorkAbility.Split('|');
        for (int i = 0; i < pairs.Length; i++)
        {
            if (!string.IsNullOrEmpty(pairs[i]))
            {
                string[] pair = pairs[i].Split(',');
                DicAdmiWorkAbility[(ActorType)int.Parse(pair[0])] = float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        string strDicAdmiSkillTime = strArray[11];
        pairs = strDicAdmiSkillTime.Split('|');
        for (int i = 0; i < pairs.Length; i++)
        {
            if (!string.IsNullOrEmpty(pairs[i]))
            {
                string[] pair = pairs[i].Split(',');
                DicAdmiSkillTime[(ActorType)int.Parse(pair[0])] = float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        string strDicAdmiCDTime = strArray[12];
        pairs = strDicAdmiCDTime.Split('|');
        for (int i = 0; i < pairs.Length; i++)
        {
            if (!string.IsNullOrEmpty(pairs[i]))
            {
                string[] pair = pairs[i].Split(',');
                DicAdmiCDTime[(ActorType)int.Parse(pair[0])] = float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        // HireAdminSpend sits between the CD map and the level-up map, matching the order SaveData
        // writes.
        string strHireAdminSpend = strArray[13];
        string strDicAdmiLevelUpSpend = strArray[14];
        pairs = strDicAdmiLevelUpSpend.Split('|');
        for (int i = 0; i < pairs.Length; i++)
        {
            if (!string.IsNullOrEmpty(pairs[i]))
            {
                string[] pair = pairs[i].Split(',');
                DicAdmiLevelUpSpend[(ActorType)int.Parse(pair[0])] = float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        
        // For these single values float.Parse here and the float-to-string in SaveData both
        // follow the current culture. The text must be read under the culture it was written in.
        RemoveObsTime = float.Parse(strRemoveObsTime);
        RemoveObsSpend = float.Parse(strRemoveObsSpend);
        DoubleVideoTime = float.Parse(strDoubleVideoTime);
        DoubleVideoIncome = float.Parse(strDoubleVideoIncome);
        DoubleVideoMaxTime = float.Parse(strDoubleVideoMaxTime);
        ResetGameSpend = float.Parse(strResetGameSpend);
        OffLineRewardGold = float.Parse(strOffLineRewardGold);
        HireAdminSpend = float.Parse(strHireAdminSpend);
    }

    public void SaveData()
    {
        // t counts pairs, so the ';' that closes a map section follows right after its last pair.
        // Example: move speeds {0:1, 1:1.2} become '0,1|1,1.2|;'.
        int t = 0;
        string strDicMineIncome = string.Empty;
        foreach (var item in DicMineIncome)
        {
            strDicMineIncome += item.Key + "," + item.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|";
            if (t == DicMineIncome.Count - 1)
            {
                strDicMineIncome += ";";
            }
            t ++;
        }
        // Each single value carries its own ';' terminator, so plain concatenation yields the
        // sections ReadData expects.
        string strRemoveObsTime = RemoveObsTime + ";";
        string strRemoveObsSpend = RemoveObsSpend + ";";
        string strDoubleVideoTime = DoubleVideoTime + ";";
        string strDoubleVideoIncome = DoubleVideoIncome + ";";
        string strDoubleVideoMaxTime = DoubleVideoMaxTime + ";";
        string strResetGameSpend = ResetGameSpend + ";";
        string strOffLineRewardGold = OffLineRewardGold + ";";
        string strDicAdmiMoveSpeed = string.Empty;
        t = 0;
        foreach (var item in DicAdmiMoveSpeed)
        {
            // The ActorType key is written as its integer value, which ReadData casts back.
            strDicAdmiMoveSpeed += (int)item.Key + "," + item.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|";
            if (t == DicAdmiMoveSpeed.Count - 1)
            {
                strDicAdmiMoveSpeed += ";";
            }
            t ++;
        }
        string strDicAdmiWorkSpeed = string.Empty;
        t = 0;
        foreach (var item in DicAdmiWorkSpeed)
        {
            strDicAdmiWorkSpeed += (int)item.Key + "," + item.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|";
            if (t == DicAdmiWorkSpeed.Count - 1)
            {
                strDicAdmiWorkSpeed += ";";
            }
            t ++;
        }
        string strDicAdmiWorkAbility = string.Empty;
        t = 0;
        foreach (var item in DicAdmiWorkAbility)
        {
            strDicAdmiWorkAbility += (int)item.Key + "," + item.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|";
            if (t == DicAdmiWorkAbility.Count - 1)
            {
                strDicAdmiWorkAbility += ";";
            }

            t ++;
        }
        string strDicAdmiSkillTime = string.Empty;
        t = 0;
        foreach (var item in DicAdmiSkillTime)
        {
            strDicAdmiSkillTime += (int)item.Key + "," + item.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|";
            if (t == DicAdmiSkillTime.Count - 1)
            {
                strDicAdmiSkillTime += ";";
            }
            t ++;
        }
        string strDicAdmiCDTime = string.Empty;
        t = 0;
        foreach (var item in DicAdmiCDTime)
        {
            strDicAdmiCDTime += (int)item.Key + "," + item.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|";
            if (t == DicAdmiCDTime.Count - 1)
            {
                strDicAdmiCDTime += ";";
            }
            t ++;
        }
        string strHireAdminSpend = HireAdminSpend + ";";
        string strDicAdmiLevelUpSpend = string.Empty;
        t = 0;
        foreach (var item in DicAdmiLevelUpSpend)
        {
            strDicAdmiLevelUpSpend+=(int)item.Key + "," + item.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|";
            if (t == DicAdmiLevelUpSpend.Count - 1)
            {
                strDicAdmiLevelUpSpend += ";";
            }
            t ++;
        }

        // The pieces are joined in the same index order ReadData uses, so reordering any of them
        // shifts every later section.
        string str = strDicMineIncome+
            strRemoveObsTime+
            strRemoveObsSpend+
            strDoubleVideoTime+
            strDoubleVideoIncome+
            strDoubleVideoMaxTime+
            strResetGameSpend+
            strOffLineRewardGold+
            strDicAdmiMoveSpeed+
            strDicAdmiWorkSpeed+
            strDicAdmiWorkAbility+
            strDicAdmiSkillTime+
            strDicAdmiCDTime+
            strHireAdminSpend+
            strDicAdmiLevelUpSpend;
        // Written under the key the constructor reads.
        PlayerPrefsTools.SetData("ScienceCoinAttribute", str);
    }
    #endregion
}
