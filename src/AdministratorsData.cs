/*
 * Loads every administrator table row once, wraps each in an AdministratorsDataItem, and groups
 * the wrappers into lists keyed by ActorType. Lookups scan those lists for a row ID, either within
 * one type or across all types, and return null when nothing matches. Each item casts its row's
 * numeric codes to enums when it is built. It works out skill cooldown, duration and value on
 * every read, scaling the table figure by the per-type multipliers in Playerinfo's
 * ScienceCoinAttribute, so upgrades apply without rebuilding the items.
 */
using LocalModels.Bean;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 管理员数据
/// </summary>
public class AdministratorsDataModule : DataModuleBase
{
    IList<Administrators_Item> list;
    public Dictionary<ActorType, List<AdministratorsDataItem>> DicData = new Dictionary<ActorType, List<AdministratorsDataItem>>();
    public AdministratorsDataModule() : base()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetAdministrators_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            AdministratorsDataItem temp = new AdministratorsDataItem(list[i]);
            // The list for a type is created the first time a row of that type appears, and rows
            // keep table order within their type.
            if (!DicData.ContainsKey(temp.ActorType))
            {
                DicData[temp.ActorType] = new List<AdministratorsDataItem>();
            }
            if (DicData[temp.ActorType] == null)
            {
                DicData[temp.ActorType] = new List<AdministratorsDataItem>();
            }
            DicData[temp.ActorType].Add(temp);
        }
    }

    /// <summary>
    /// DicData is indexed by type directly, so a type with no rows throws KeyNotFoundException
    /// instead of returning null.
    /// </summary>
    public AdministratorsDataItem GetDataByID(int id, ActorType type)
    {
        for (int i = 0; i < DicData[type].Count; i++)
        {
            if (DicData[type][i].Data.ID == id)
            {
                return DicData[type][i];
            }
        }
        return null;
    }
    public AdministratorsDataItem GetDataByID(int id)
    {
        // Returns the first match in dictionary enumeration order, so an ID shared by rows of
        // different types yields only one of them.
        foreach (var item in DicData)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                if (item.Value[i].Data.ID == id)
                {
                    return item.Value[i];
                }
            }

        }
        return null;
    }
}
/// <summary>
/// 管理员数据
/// </summary>
public class AdministratorsDataItem : DataItemBase
{
    readonly Administrators_Item data;
    readonly SkillType skillType;
    readonly AdminLevel adminLevel;
    readonly ActorType actorType;
    public AdministratorsDataItem(Administrators_Item data) : base()
    {
        this.data = data;
        skillType =(SkillType) data.SkillType;
        adminLevel =(AdminLevel) data.AdminLevel;
        actorType = (ActorType)data.ActorType;
        isInit = false;
    }

    public Administrators_Item Data
    {
        get
        {
            return data;
        }
    }

    public SkillType SkillType
    {
        get
        {
            return skillType;
        }
    }

    public AdminLevel AdminLevel
    {
        get
        {
            return adminLevel;
        }
    }

    public ActorType ActorType
    {
        get
        {
            return actorType;
        }
    }

    public int SkillCD
    {
        get
        {
            // The result is floored. A CD of 60 with a multiplier of 0.9 gives 54, and any
            // fraction is dropped. ActorType must be a key in DicAdmiCDTime, as it must in
            // DicAdmiSkillTime below.
            float t = data.SkillCD * Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiCDTime[this.ActorType];
            return Mathf.FloorToInt(t);
        }
    }

    public int SkillTime
    {
        get
        {
            float t = data.SkillTime * Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiSkillTime[this.ActorType];
            return Mathf.FloorToInt(t);
        }
    }

    public float GetSkillValue()
    {
        // Only the four listed skill types are scaled, and any other keeps the table value, still
        // rounded to two decimals. Example: 0.3 with a WorkSpeed multiplier of 1.5 gives about
        // 0.45.
        float value = data.SkillValue;
        switch (skillType)
        {
            case SkillType.LevelUpCost:
                value *= Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiLevelUpSpend[actorType];
                break;
            case SkillType.MoveSpeed:
                value *= Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiMoveSpeed[actorType];
                break;
            case SkillType.WorkerAbility:
                value *= Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiWorkAbility[actorType];
                break;
            case SkillType.WorkSpeed:
                value *= Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicAdmiWorkSpeed[actorType];
                break;
            default:
                break;
        }
        return (float)System.Math.Round(value, 2);
    }
}
