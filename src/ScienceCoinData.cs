/*
 * Tracks one science coin upgrade: its ID, current level, unlock flag, and its level rows from
 * ScienceCoinDataModule keyed by level. Raising Level by exactly one applies the effect of the new
 * level's row to the shared ScienceCoinAttribute or to Playerinfo, so effects build up one level
 * at a time. Any assignment made while the level is 0 also unlocks the upgrade and fires
 * OnScienceCoinUnlock. Loading from a save restores ID, level and flag directly without reapplying
 * effects, and ScienceCoinAttribute holds and saves the running values.
 */
using LocalModels.Bean;
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 真理硬币
/// </summary>
public class ScienceCoinData
{
    int id;
    int level;
    bool isUnlock;
    /// <summary>
    /// 等级 数据
    /// </summary>
    Dictionary<int, ScienceCoinDataItem> dicDataTemp = new Dictionary<int, ScienceCoinDataItem>();
    public ScienceCoinData(int id)
    {
        this.id = id;
        // Level and the unlock flag start at their defaults, 0 and false.
        dicDataTemp = Singletons<DataModuleManger>.Instance.GetDataModule<ScienceCoinDataModule>().GetDataListByID(id);
    }

    public ScienceCoinData(string saveStr)
    {
        SetData(saveStr);
    }

    public int Id
    {
        get
        {
            return id;
        }
    }

    public Dictionary<int, ScienceCoinDataItem> DicDataTemp
    {
        get
        {
            return dicDataTemp;
        }
    }

    /// <summary>
    /// 等级
    /// </summary>
    public int Level
    {
        get
        {
            return level;
        }

        set
        {
            // 如果之前是0级,判断解锁
            if (level==0)
            {
                // Checked against the old level, so any assignment made while at 0, even of 0,
                // sets IsUnlock and fires its event.
                IsUnlock = true;
            }
            // 如果只加升了一级,执行加属性
            if (value - level==1)
            {
                // Runs before level is updated, so GetNextDataTempLevel resolves to the row for
                // the new level; going from 2 to 3 applies row 3. A jump of two or more, or a
                // decrease, applies nothing.
                AddAttribute();
            }
            level = value;
        }
    }
    /// <summary>
    /// 添加属性
    /// </summary>
    private void AddAttribute()
    {
        // 获取当前已经执行属性的等级效果,执行属性相应操作
        ScienceCoinDataItem temp = GetNextDataTempLevel;
        // With no row for the next level this does nothing.
        if (temp!=null)
        {
            // CD, hire cost, obstacle time and cost, reset cost and level-up cost are lowered by
            // ActionValue, and the other effects are raised by it. The results are used as given,
            // with no clamping.
            switch (temp.ActionType)
            {
                case ScienceCoinActionType.AdmiCDTime:
                    // Applies to each ActorType listed on the row, and each must already be a key
                    // in the map.
                    for (int i = 0; i < temp.listActionActor.Count; i++)
                    {
                        ActorType actorType = temp.listActionActor[i];
                        Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiCDTime[actorType] -= temp.Data.ActionValue;
                    }
                    break;
                case ScienceCoinActionType.AdmiMoveSpeed:
                    for (int i = 0; i < temp.listActionActor.Count; i++)
                    {
                        ActorType actorType = temp.listActionActor[i];
                        Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiMoveSpeed[actorType] += temp.Data.ActionValue;
                    }
                    break;
                case ScienceCoinActionType.AdmiSkillTime:
                    for (int i = 0; i < temp.listActionActor.Count; i++)
                    {
                        ActorType actorType = temp.listActionActor[i];
                        Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiSkillTime[actorType] += temp.Data.ActionValue;
                    }
                    break;
                case ScienceCoinActionType.AdmiWorkAbility:
                    for (int i = 0; i < temp.listActionActor.Count; i++)
                    {
                        ActorType actorType = temp.listActionActor[i];
                        Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiWorkAbility[actorType] += temp.Data.ActionValue;
                    }
                    break;
                case ScienceCoinActionType.AdmiWorkSpeed:
                    for (int i = 0; i < temp.listActionActor.Count; i++)
                    {
                        ActorType actorType = temp.listActionActor[i];
                        Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiWorkSpeed[actorType] += temp.Data.ActionValue;
                    }
                    break;
                case ScienceCoinActionType.DoubleVideoIncome:
                    // This case changes Playerinfo's IncomeMultiple, not the DoubleVideoIncome
                    // field.
                    Singletons<Playerinfo>.Instance.IncomeMultiple += temp.Data.ActionValue;
                    break;
                case ScienceCoinActionType.DoubleVideoMaxTime:
                    Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DoubleVideoMaxTime += temp.Data.ActionValue;
                    // The base scaled by the running multiplier: at 1.1 the max time becomes
                    // 72000 × 1.1 = 79200.
                    float doubleVideoMaxTime = 72000f * Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DoubleVideoMaxTime;
                    Singletons<Playerinfo>.Instance.MaxDoubleIncomeTime =Mathf.FloorToInt(doubleVideoMaxTime);
                    break;
                case ScienceCoinActionType.DoubleVideoTime:
                    Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DoubleVideoTime += temp.Data.ActionValue;
                    // Same scaling as above: at 1.1 a video adds 14400 × 1.1 = 15840.
                    float doubleVideoTime = 14400f * Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DoubleVideoTime;
                    Singletons<Playerinfo>.Instance.AddDoubleIncomeTimeValue =Mathf.FloorToInt(doubleVideoTime);
                    break;
                case ScienceCoinActionType.HireAdminSpend:
                    Singletons<Playerinfo>.Instance.ScienceCoinAttribute.HireAdminSpend -= temp.Data.ActionValue;
                    break;
                case ScienceCoinActionType.MineIncome:
                    // listActionRound holds mine levels, and each must already be a key in
                    // DicMineIncome, which covers 1 to 15 by default.
                    for (int i = 0; i < temp.listActionRound.Count; i++)
                    {
                        Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicMineIncome[temp.listActionRound[i]] += temp.Data.ActionValue;
                    }
                    break;
                case ScienceCoinActionType.OffLineRewardGold:
                    Singletons<Playerinfo>.Instance.ScienceCoinAttribute.OffLineRewardGold += temp.Data.ActionValue;
                    break;
                case ScienceCoinActionType.RemoveObsSpend:
                    Singletons<Playerinfo>.Instance.ScienceCoinAttribute.RemoveObsSpend -= temp.Data.ActionValue;
                    break;
                case ScienceCoinActionType.RemoveObsTime:
                    Singletons<Playerinfo>.Instance.ScienceCoinAttribute.RemoveObsTime -= temp.Data.ActionValue;
                    break;
                case ScienceCoinActionType.ResetGameSpend:
                    Singletons<Playerinfo>.Instance.ScienceCoinAttribute.ResetGameSpend -= temp.Data.ActionValue;
                    break;
                case ScienceCoinActionType.AdmiLevelUpSpend:
                    for (int i = 0; i < temp.listActionActor.Count; i++)
                    {
                        ActorType actorType = temp.listActionActor[i];
                        Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiLevelUpSpend[actorType] -= temp.Data.ActionValue;
                    }
                    break;
            }
        }
    }
   

    public bool IsUnlock
    {
        get
        {
            return isUnlock;
        }

        set
        {
            isUnlock = value;
            // Fires on every assignment, including false or an unchanged value.
            EventDispatcher.Instance.InvokeTrigger("OnScienceCoinUnlock", null);
        }
    }

    public ScienceCoinDataItem GetNowDataTempByLevel
    {
        get
        {
            // The indexer throws KeyNotFoundException for a level with no row, while the next and
            // previous accessors return null instead.
            return dicDataTemp[level];
        }
    }

    public ScienceCoinDataItem GetNextDataTempLevel
    {
        get
        {
            if (dicDataTemp.ContainsKey(level + 1))
            {
                return dicDataTemp[level + 1];
            }
            return null;
        }
    }

    public ScienceCoinDataItem GetLastDataTempLevel
    {
        get
        {
            if (dicDataTemp.ContainsKey(level - 1))
            {
                return dicDataTemp[level - 1];
            }
            return null;
        }
    }

    #region 保存和读取

    public string GetSaveStr()
    {
        string strId = id + ",";
        string strUnlock = isUnlock ? "1," : "0,";
        string strLevel = level.ToString();

        // Layout is 'id,unlock,level;', as in '4,1,2;'.
        return strId + strUnlock + strLevel+";";
    }

    private void SetData(string saveStr)
    {
        string[] strArray = saveStr.Split(',');
        // Needs exactly three comma parts, or the object keeps its defaults and has no rows.
        if (strArray.Length == 3)
        {
            string strId = strArray[0];
            string strUnlock = strArray[1];
            string strLevel = strArray[2];
            // Fields are set directly, so loading does not unlock again, fire the event or reapply
            // attributes.
            level = int.Parse(strLevel);
            isUnlock = strUnlock == "1";
            id = int.Parse(strId);
            dicDataTemp = Singletons<DataModuleManger>.Instance.GetDataModule<ScienceCoinDataModule>().GetDataListByID(id);
        }
    }
    #endregion
}
