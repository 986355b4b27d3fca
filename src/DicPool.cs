/*
 * Caches two per-mine numeric tables, level-up spend and worker ability, each indexed by mine ID,
 * actor type, layer and level. Getters and setters turn a mineID of -1 into the current mine, then
 * run the matching Init method so that every nesting level exists before the read or write. An
 * entry that was never set reads as -1, which lets callers tell a missing value from a stored one.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DicPool
{

    /// <summary>
    /// Nested as mine ID, then actor type, then layer, then level, down to the stored cost.
    /// </summary>
    public Dictionary<int, Dictionary<ActorType, Dictionary<int, Dictionary<int, double>>>>
        DicLevelUpSpendPool = new Dictionary<int, Dictionary<ActorType, Dictionary<int, Dictionary<int, double>>>>();


    public Dictionary<int, Dictionary<ActorType, Dictionary<int, Dictionary<int, double>>>>
        DicWorkerAbilityPool = new Dictionary<int, Dictionary<ActorType, Dictionary<int, Dictionary<int, double>>>>();

    /// <summary>
    /// Never throws for a missing key. For example, a first call for layer 2, level 5 on mine 3
    /// creates the path and returns -1; after SetLevelUpSpendForPool stores 120 there, it returns
    /// 120.
    /// </summary>
    public double GetLevelUpSpendForPool(ActorType actorType, int layer, int level,int mineID = -1)
	{
        if (mineID == -1) {
            mineID = GameTools.GetNowMine.Data.ID;
        }
        InitLevelUpSpendForPool(actorType, layer, level,mineID);

        return DicLevelUpSpendPool[mineID][actorType][layer][level];
	}
	public void SetLevelUpSpendForPool(ActorType actorType, int layer, int level, double value,int mineID = -1)
	{
        if (mineID == -1) {
            mineID = GameTools.GetNowMine.Data.ID;
        }
        InitLevelUpSpendForPool(actorType, layer, level,mineID);

        DicLevelUpSpendPool[mineID][actorType][layer][level] = value;
    }
    /// <summary>
    /// Creates only the missing levels, working from the outer mine dictionary inward, and leaves
    /// existing values untouched.
    /// </summary>
    private void InitLevelUpSpendForPool(ActorType actorType, int layer, int level,int mineID = -1)
    {
        if (!DicLevelUpSpendPool.ContainsKey(mineID))
        {
            DicLevelUpSpendPool[mineID] = new Dictionary<ActorType, Dictionary<int, Dictionary<int, double>>>();
        }

        if (!DicLevelUpSpendPool[mineID].ContainsKey(actorType))
        {
            DicLevelUpSpendPool[mineID][actorType] = new Dictionary<int, Dictionary<int, double>>();
        }

        if (!DicLevelUpSpendPool[mineID][actorType].ContainsKey(layer))
        {
            DicLevelUpSpendPool[mineID][actorType][layer] = new Dictionary<int, double>();
        }
        if (!DicLevelUpSpendPool[mineID][actorType][layer].ContainsKey(level))
        {
            // -1 marks a value that has not been set yet.
            DicLevelUpSpendPool[mineID][actorType][layer][level] = -1;
        }
    }

    
    /// <summary>
    /// Same lookup as GetLevelUpSpendForPool, but on the worker ability table.
    /// </summary>
    public double GetWorkerAbilityForPool(ActorType actorType, int layer, int level, int mineID = -1)
    {
        if (mineID == -1) {
            mineID = GameTools.GetNowMine.Data.ID;
        }

        InitWorkerAbilityForPool(actorType, layer, level,mineID);

        return DicWorkerAbilityPool[mineID][actorType][layer][level];
    }
    public void SetWorkerAbilityForPool(ActorType actorType, int layer, int level, double value, int mineID = -1)
    {
        if (mineID == -1) {
            mineID = GameTools.GetNowMine.Data.ID;
        }
        InitWorkerAbilityForPool(actorType, layer, level,mineID);

        DicWorkerAbilityPool[mineID][actorType][layer][level] = value;
    }
    private void InitWorkerAbilityForPool(ActorType actorType, int layer, int level,int mineID = -1)
    {
        if (!DicWorkerAbilityPool.ContainsKey(mineID))
        {
            DicWorkerAbilityPool[mineID] = new Dictionary<ActorType, Dictionary<int, Dictionary<int, double>>>();
        }

        if (!DicWorkerAbilityPool[mineID].ContainsKey(actorType))
        {
            DicWorkerAbilityPool[mineID][actorType] = new Dictionary<int, Dictionary<int, double>>();
        }

        if (!DicWorkerAbilityPool[mineID][actorType].ContainsKey(layer))
        {
            DicWorkerAbilityPool[mineID][actorType][layer] = new Dictionary<int, double>();
        }
        if (!DicWorkerAbilityPool[mineID][actorType][layer].ContainsKey(level))
        {
            DicWorkerAbilityPool[mineID][actorType][layer][level] = -1;
        }
    }
}
