/*
 * Game balance formulas for worker output, work speed, level-up cost, affordable levels,
 * level-band progress, diamond rewards, mine dividends, admin hire cost and science coin price.
 * Most take an actor type and switch between elevator worker, mining layer and warehouse worker,
 * reading the current actor's level tables and its assigned admin. GetWorkerAbility is the base of
 * the output, speed and dividend formulas, and it writes each pre-bonus result into GameManager's
 * dicPool; level-up costs are cached in the same pool through SetLevelUpSpendByLevel. SavePool and
 * GetPool move the worker-ability part of that pool to and from PlayerPrefs as text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class NumericalFormula
{
    /// <summary>
    /// 获得当前角色一次完成的工作量
    /// </summary>
    public static double GetWorkerAbility(ActorType type, int layer, int level, int mineID = -1)
    {
        // -1 means the current mine; the resolved ID is passed to every lookup below.
        if (mineID == -1)
        {
            mineID = GameTools.GetNowMine.Data.ID;
        }

        double resultValue = 0;

        // The admin is looked up before the base value is computed, but it is used only
        // afterwards.
        Administrators nowAdmin = null;
        switch (type)
        {
            case ActorType.ElevatorWorker:
                nowAdmin = GameTools.GetActorByMine<ElevatorWorker>(ActorType.ElevatorWorker, mineID).NowWorkAdmin;
                break;
            case ActorType.MiningArea:
                nowAdmin = GameTools.GetActorByMine<MiningArea>(ActorType.MiningArea, mineID).GetMinerByLayer(layer).NowWorkAdmin;
                break;
            case ActorType.WarehouseWorker:
                nowAdmin = GameTools.GetActorByMine<WarehouseWorker>(ActorType.WarehouseWorker, mineID).NowWorkAdmin;
                break;
        }

        // Base value per role: the level table value times the current reset multiple, and for
        // miners also the layer factor.
        switch (type)
        {
            case ActorType.ElevatorWorker:
                resultValue = GetElevatorWorkerAbility(level, mineID);
                break;
            case ActorType.MiningArea:
                resultValue = GetMineWorkerAbility(layer, level, mineID);
                break;
            case ActorType.WarehouseWorker:
                resultValue = GetWarehouseWorkerAbility(level, mineID);
                break;
        }

        // 存入Pool
        GameManager.Instance.dicPool.SetWorkerAbilityForPool(type, layer, level, resultValue, mineID);

        // The pool entry written just above holds the value before these bonuses. The admin bonus
        // applies only while its skill runs and is of WorkerAbility type; e.g. base 120 with skill
        // 2 gives 240.
        if (nowAdmin != null && nowAdmin.IsUseSkill && nowAdmin.AdministratorsTemp.SkillType == SkillType.WorkerAbility)
        {
            resultValue *= nowAdmin.AdministratorsTemp.GetSkillValue();
        }

        // The card bonus needs at least three selected cards and a WorkerAbility card for this
        // role; e.g. 240 with AdditionValue 1.5 gives 360.
        if (Singletons<Playerinfo>.Instance.DicNowSelectCard.Count >= 3 && Singletons<Playerinfo>.Instance.DicNowSelectCard[type] != null && Singletons<Playerinfo>.Instance.DicNowSelectCard[type].LevelDataTemp.SkillType == SkillType.WorkerAbility)
        {
            resultValue *= Singletons<Playerinfo>.Instance.DicNowSelectCard[type].LevelDataTemp.Data.AdditionValue;
        }

        // Returned as a whole number; Math.Round rounds halves to even.
        resultValue = Math.Round(resultValue);
        return resultValue;
    }

    /// <summary>
    /// 获得当前角色每一个等级的工作量
    /// </summary>
    private static double GetMineWorkerAbility(int layer, int level, int mineID = -1)
    {
        // Per-trip amount at the given level times the layer's WorkerAbility factor times the
        // reset multiple.
        MiningArea miningArea = GameTools.GetActorByMine<MiningArea>(ActorType.MiningArea, mineID);
        MineWorkerDataItem tempItem = miningArea.GetMinerByLayer(layer).GetDataTempByLevel(level);
        return tempItem.WorkerAbility * Singletons<DataModuleManger>.Instance.GetDataModule<MineLayerInfoDataModule>().GetDataByLayer(layer).WorkerAbility * Singletons<DataModuleManger>.Instance.GetDataModule<ResetGameDataModule>().GetNowMineNowResetGameData().Data.ResetMultiple;
    }

    /// <summary>
    /// 获得电梯操作员总工作力
    /// </summary>
    private static double GetElevatorWorkerAbility(int level, int mineID = -1)
    {
        ElevatorWorker elevatorWorker = GameTools.GetActorByMine<ElevatorWorker>(ActorType.ElevatorWorker, mineID);
        ElevatorWorkerDataItem tempItem = elevatorWorker.GetDataTempByLevel(level);
        // Level table ability times the reset multiple.
        return tempItem.WorkerAbility * Singletons<DataModuleManger>.Instance.GetDataModule<ResetGameDataModule>().GetNowMineNowResetGameData().Data.ResetMultiple;
    }

    /// <summary>
    /// 获得仓库管理员总工作力
    /// </summary>
    private static double GetWarehouseWorkerAbility(int level, int mineID)
    {
        WarehouseWorker warehouseWorker = GameTools.GetActorByMine<WarehouseWorker>(ActorType.WarehouseWorker, mineID);
        WarehouseWorkerDataItem tempItem = warehouseWorker.GetDataTempByLevel(level);
        // Level table ability times the reset multiple.
        return tempItem.WorkerAbility * Singletons<DataModuleManger>.Instance.GetDataModule<ResetGameDataModule>().GetNowMineNowResetGameData().Data.ResetMultiple;
    }

    /// <summary>
    /// 获得当前角色一秒产出量
    /// </summary>
    public static double GetAllWorkerAbility(ActorType type, int layer, int level, int mineID = -1)
    {
        double result = 0;
        // The per-trip amount already includes admin and card bonuses and is rounded; mineID is
        // then resolved separately for the lookups below.
        double workOnceValue = GetWorkerAbility(type, layer, level, mineID);
        if (mineID == -1)
        {
            mineID = GameTools.GetNowMine.Data.ID;
        }
        switch (type)
        {
            case ActorType.ElevatorWorker:
                // Move speed comes from the actor's current level data, not the level argument,
                // and is given the assigned admin.
                ElevatorWorkerDataItem elevatorWorkerDataTemp = GameTools.GetActorByMine<ElevatorWorker>(ActorType.ElevatorWorker, mineID).GetNowLevelDataTemp;
                // Cycle time is 8 plus the travel term; with 4 layers (0.5 + 2 = 2.5) and speed 1
                // that is 10.5, so 1050 per trip gives 100 per second.
                result = workOnceValue / (8f + ((0.5f + 0.5f * GameTools.GetNowMine.NowLayerCount) / elevatorWorkerDataTemp.GetMoveSpeed(GameTools.GetActorByMine<ElevatorWorker>(ActorType.ElevatorWorker, mineID).NowWorkAdmin)));
                break;
            case ActorType.MiningArea:
                MineWorkerDataItem mineWorkerDataTemp = GameTools.GetActorByMine<MiningArea>(ActorType.MiningArea, mineID).GetMinerByLayer(layer).GetNowLevelDataTemp;
                // Each trip amount is multiplied by the layer's worker count; e.g. 100 per trip, 3
                // workers and speed 2 give 300 / (4 + 2) = 50.
                result = workOnceValue * mineWorkerDataTemp.Data.WorkerCount / (4f + 4f / mineWorkerDataTemp.GetMoveSpeed(GameTools.GetActorByMine<MiningArea>(ActorType.MiningArea, mineID).GetMinerByLayer(layer).NowWorkAdmin));
                break;
            case ActorType.WarehouseWorker:
                WarehouseWorkerDataItem warehouseWorkerDataTemp = GameTools.GetActorByMine<WarehouseWorker>(ActorType.WarehouseWorker, mineID).GetNowLevelDataTemp;
                // Fixed travel term of 20; e.g. speed 2 gives 8 + 10 = 18, so 360 per trip yields
                // 20.
                result = workOnceValue / (8f + (20f / warehouseWorkerDataTemp.GetMoveSpeed(GameTools.GetActorByMine<WarehouseWorker>(ActorType.WarehouseWorker, mineID).NowWorkAdmin)));
                break;
        }
        return Math.Round(result);
    }

    /// <summary>
    /// 获得工作角色的速度
    /// </summary>
    public static double GetWorkSpeed(ActorType type, int layer, int level, bool isRound = true)
    {
        double result = 0;
        // Always uses the current mine.
        double workOnceValue = GetWorkerAbility(type, layer, level);

        Administrators nowAdmin = null;
        switch (type)
        {
            case ActorType.ElevatorWorker:
                nowAdmin = (GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker)).NowWorkAdmin;
                break;
            case ActorType.MiningArea:
                nowAdmin = (GameTools.GetNowActor<MiningArea>(ActorType.MiningArea)).GetMinerByLayer(layer).NowWorkAdmin;
                break;
            case ActorType.WarehouseWorker:
                nowAdmin = (GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker)).NowWorkAdmin;
                break;
        }
        // Without a running skill, speed is the per-trip amount over GameConfigs.WorkTime.
        if (nowAdmin != null && nowAdmin.IsUseSkill)
        {
            if (nowAdmin.AdministratorsTemp.SkillType == SkillType.WorkSpeed || nowAdmin.AdministratorsTemp.SkillType == SkillType.WorkerAbility)
            {
                if (nowAdmin.AdministratorsTemp.SkillType == SkillType.WorkSpeed)
                {
                    // A WorkSpeed skill shortens the work time; value 2 halves it, so speed
                    // doubles.
                    result = workOnceValue / (GameConfigs.WorkTime / nowAdmin.AdministratorsTemp.GetSkillValue());
                }
                else
                {
                    // For a WorkerAbility skill the work time is lengthened by the same factor
                    // that GetWorkerAbility multiplied the per-trip amount by.
                    result = workOnceValue / (GameConfigs.WorkTime * nowAdmin.AdministratorsTemp.GetSkillValue());
                }
            }
            else
            {
                result = workOnceValue / GameConfigs.WorkTime;
            }
        }
        else
        {
            result = workOnceValue / GameConfigs.WorkTime;
        }

        // Callers that need the fractional speed pass isRound = false.
        if (isRound)
        {
            return Math.Round(result);
        }
        else
        {
            return result;
        }
    }

    /// <summary>
    /// 获得角色升级消耗
    /// </summary>
    public static double GetLevelUpSpend(int layer, int addLevel, ActorType actorType)
    {
        double result = 0;
        Administrators admin = null;
        // Stays 1 for an actor type not handled below.
        int nowLevel = 1;
        double tempValue = 0;
        switch (actorType)
        {
            case ActorType.ElevatorWorker:
                ElevatorWorker elevatorWorker = GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker);
                nowLevel = elevatorWorker.Level;
                admin = elevatorWorker.NowWorkAdmin;
                // The target level is capped at the role's MaxLevel.
                if (addLevel > elevatorWorker.DataTemp.MaxLevel)
                {
                    addLevel = elevatorWorker.DataTemp.MaxLevel;
                }
                break;
            case ActorType.MiningArea:
                MiningArea miningArea = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea);
                nowLevel = miningArea.GetMinerByLayer(layer).Level;
                admin = (GameTools.GetNowActor<MiningArea>(ActorType.MiningArea)).GetMinerByLayer(layer).NowWorkAdmin;
                if (addLevel > miningArea.GetMinerByLayer(layer).DataTemp.MaxLevel)
                {
                    addLevel = miningArea.GetMinerByLayer(layer).DataTemp.MaxLevel;
                }
                break;
            case ActorType.WarehouseWorker:
                WarehouseWorker warehouseWorker = GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker);
                nowLevel = warehouseWorker.Level;
                admin = warehouseWorker.NowWorkAdmin;
                if (addLevel > warehouseWorker.DataTemp.MaxLevel)
                {
                    addLevel = warehouseWorker.DataTemp.MaxLevel;
                }
                break;
        }
        // Sums the costs of levels nowLevel up to addLevel - 1, i.e. the price of going from
        // nowLevel to addLevel; e.g. 5 to 8 adds the costs of levels 5, 6 and 7. If addLevel is at
        // or below nowLevel the sum is 0.
        for (int i = nowLevel; i < addLevel; i++)
        {
            // A pooled value above -1 is a cached cost; otherwise it is computed and cached.
            if (GameManager.Instance.dicPool.GetLevelUpSpendForPool(actorType, layer, i) > -1)
            {
                tempValue = GameManager.Instance.dicPool.GetLevelUpSpendForPool(actorType, layer, i);
            }
            else
            {
                tempValue = SetLevelUpSpendByLevel(i, actorType, layer);
            }
            // The pooled cost of a level already carries the mainland factor.
            result += tempValue;
        }

        // A running LevelUpCost skill discounts the whole sum; e.g. 0.2 leaves 80%.
        if (admin != null && admin.IsUseSkill && admin.AdministratorsTemp.SkillType == SkillType.LevelUpCost)
        {
            result *= (1 - admin.AdministratorsTemp.GetSkillValue());
        }

        return result;
    }

    /// <summary>
    /// 写接口
    /// </summary>
    public static double SetLevelUpSpendByLevel(int level, ActorType actorType, int layer)
    {
        // Computes one level's cost and stores it so later loops read it from the pool.
        double result = 0;
        result = GetLevelUpSpend(actorType, layer, level);
        // 存入池
        GameManager.Instance.dicPool.SetLevelUpSpendForPool(actorType, layer, level, result);
        return result;
    }

    /// <summary>
    /// 获得单级升级消耗
    /// </summary>
    private static double GetLevelUpSpend(ActorType actorType, int layer, int level)
    {
        // Config cost for the level times the current mainland's unlock multiplier; miners also
        // multiply by the layer's LevelUp factor.
        try
        {
            switch (actorType)
            {
                case ActorType.ElevatorWorker:
                    return GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).DataTemp.GetDataByLevel(level).LevelUpSpend
                        * GameConfigs.DicMainlandUnlockSpend[GameTools.GetNowMainland.Data.ID];
                case ActorType.MiningArea:
                    return Singletons<DataModuleManger>.Instance.GetDataModule<MineLayerInfoDataModule>().GetDataByLayer(layer).LevelUp
                        * GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(layer).GetDataTempByLevel(level).LevelUpSpend
                        * GameConfigs.DicMainlandUnlockSpend[GameTools.GetNowMainland.Data.ID];
                case ActorType.WarehouseWorker:
                    return GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).DataTemp.GetDataByLevel(level).LevelUpSpend
                        * GameConfigs.DicMainlandUnlockSpend[GameTools.GetNowMainland.Data.ID];
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString() + " =================" + level);
        }
        // Reached after a logged exception or for an unhandled actor type, giving a cost of 1.
        return 1;
    }

    /// <summary>
    /// 获得能升的最大等级
    /// </summary>
    public static int GetMaxLevelUp(int layer, ActorType actorType)
    {
        // Result counts levels to add, not a target level; it is never below 1.
        int result = 1;
        int nowLevel = 1;
        int maxLevel = 1;
        Administrators admin = null;
        switch (actorType)
        {
            case ActorType.ElevatorWorker:
                ElevatorWorker elevatorWorker = GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker);
                nowLevel = elevatorWorker.Level;
                maxLevel = elevatorWorker.DataTemp.MaxLevel;
                admin = elevatorWorker.NowWorkAdmin;
                elevatorWorker = null;
                break;
            case ActorType.MiningArea:
                MiningArea miningArea = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea);
                nowLevel = miningArea.GetMinerByLayer(layer).Level;
                maxLevel = miningArea.GetMinerByLayer(layer).DataTemp.MaxLevel;
                admin = (GameTools.GetNowActor<MiningArea>(ActorType.MiningArea)).GetMinerByLayer(layer).NowWorkAdmin;
                miningArea = null;
                break;
            case ActorType.WarehouseWorker:
                WarehouseWorker warehouseWorker = GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker);
                nowLevel = warehouseWorker.Level;
                maxLevel = warehouseWorker.DataTemp.MaxLevel;
                admin = warehouseWorker.NowWorkAdmin;
                warehouseWorker = null;
                break;
        }

        double allUpValue = 0;
        // Adds one level's cost at a time and keeps the highest target level the player's gold
        // still covers.
        for (int i = nowLevel; i < maxLevel; i++)
        {
            double upValue = 0;
            if (GameManager.Instance.dicPool.GetLevelUpSpendForPool(actorType, layer, i) > -1)
            {
                upValue = GameManager.Instance.dicPool.GetLevelUpSpendForPool(actorType, layer, i);
            }
            else
            {
                upValue = SetLevelUpSpendByLevel(i, actorType, layer);
            }
            // The LevelUpCost discount is applied per level here, matching GetLevelUpSpend's
            // discount on the sum.
            if (admin != null && admin.IsUseSkill && admin.AdministratorsTemp.SkillType == SkillType.LevelUpCost)
            {
                upValue *= (1 - admin.AdministratorsTemp.GetSkillValue());
            }
            allUpValue += upValue;
            // E.g. level 10 with 100 gold and costs 30, 40, 50: totals 30 and 70 fit (target 12),
            // 120 does not, so the result is 2.
            if (Singletons<Playerinfo>.Instance.Gold >= allUpValue)
            {
                result = i + 1;
            }
            else
            {
                allUpValue -= upValue;
                break;
            }
        }
        // When not even the first level is affordable, the result stays 1, goes to 1 - nowLevel
        // and is lifted back to 1 below.
        result -= nowLevel;

        if (result <= 0)
        {
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// 获得角色等级进度条
    /// </summary>
    public static float GetLevelProgress(int nowLevel, out KeyValuePair<int, int[]> kvp, int layer, ActorType actorType)
    {
        float result = 0;

        // kvp is handed back through the out parameter for callers to use as the band itself.
        kvp = new KeyValuePair<int, int[]>();
        switch (actorType)
        {
            case ActorType.ElevatorWorker:
                kvp = GetElevatorWorkerLevelProgress(nowLevel);
                break;
            case ActorType.MiningArea:
                kvp = GetMineWorkerLevelProgress(nowLevel, layer);
                break;
            case ActorType.WarehouseWorker:
                kvp = GetWarehouseWorkerLevelProgress(nowLevel);
                break;
        }

        // Each band's value holds [start, end) levels.
        int min = kvp.Value[0];
        int max = kvp.Value[1];

        int bandSize = max - min;
        int levelInBand = nowLevel - min;

        // Fraction of the way through the band; e.g. band [10, 25) at level 16 gives 6 / 15 = 0.4.
        result = (float)levelInBand / bandSize;

        return result;
    }

    private static KeyValuePair<int, int[]> GetElevatorWorkerLevelProgress(int nowLevel)
    {
        KeyValuePair<int, int[]> result = new KeyValuePair<int, int[]>();

        ElevatorWorkerDataModule elevatorWorkerData = GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).DataTemp;

        KeyValuePair<int, int[]> temp = new KeyValuePair<int, int[]>();

        // Returns the first band whose [start, end) holds the level.
        foreach (KeyValuePair<int, int[]> kvp in elevatorWorkerData.DicRewardDiamondLevel)
        {
            temp = kvp;
            if (nowLevel >= kvp.Value[0] && nowLevel < kvp.Value[1])
            {
                result = kvp;
                break;
            }
        }

        // With no matching band, falls back to the last entry enumerated.
        if (result.Value == null)
        {
            return temp;
        }

        return result;
    }

    private static KeyValuePair<int, int[]> GetMineWorkerLevelProgress(int nowLevel, int layer)
    {
        KeyValuePair<int, int[]> result = new KeyValuePair<int, int[]>();

        MineWorkerDataModule mineWorkerData = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(layer).DataTemp;

        KeyValuePair<int, int[]> temp = new KeyValuePair<int, int[]>();

        // Same band search as for the elevator, over this layer's level table.
        foreach (KeyValuePair<int, int[]> kvp in mineWorkerData.DicRewardDiamondLevel)
        {
            temp = kvp;
            if (nowLevel >= kvp.Value[0] && nowLevel < kvp.Value[1])
            {
                result = kvp;
                break;
            }
        }

        // With no matching band, falls back to the last entry enumerated.
        if (result.Value == null)
        {
            return temp;
        }

        return result;
    }

    private static KeyValuePair<int, int[]> GetWarehouseWorkerLevelProgress(int nowLevel)
    {
        WarehouseWorkerDataModule warehouseWorkerData = GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).DataTemp;
        KeyValuePair<int, int[]> result = new KeyValuePair<int, int[]>();
        KeyValuePair<int, int[]> temp = new KeyValuePair<int, int[]>();

        // Same band search, over the warehouse level table.
        foreach (KeyValuePair<int, int[]> kvp in warehouseWorkerData.DicRewardDiamondLevel)
        {
            temp = kvp;
            if (nowLevel >= kvp.Value[0] && nowLevel < kvp.Value[1])
            {
                result = kvp;
                break;
            }
        }

        // With no matching band, falls back to the last entry enumerated.
        if (result.Value == null)
        {
            return temp;
        }

        return result;
    }


    public static int GetLevelUpAddDiamond(int nowLevel, int addLevel, int layer, ActorType actor)
    {
        // Sums diamonds for the levels being reached, nowLevel + 1 through addLevel inclusive;
        // e.g. 10 to 12 counts levels 11 and 12. Zero or negative table entries add nothing.
        int diamond = 0;
        switch (actor)
        {
            case ActorType.ElevatorWorker:
                ElevatorWorkerDataItem elevatorWorkerDataitem = null;
                for (int i = nowLevel + 1; i <= addLevel; i++)
                {
                    elevatorWorkerDataitem = GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).GetDataTempByLevel(i);
                    if (elevatorWorkerDataitem.Data.Diamond > 0)
                    {
                        diamond += elevatorWorkerDataitem.Data.Diamond;
                    }
                }
                break;
            case ActorType.MiningArea:
                MineWorkerDataItem dataItem = null;
                for (int i = nowLevel + 1; i <= addLevel; i++)
                {
                    dataItem = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(layer).GetDataTempByLevel(i);
                    if (dataItem.Data.Diamond > 0)
                    {
                        diamond += dataItem.Data.Diamond;
                    }
                }
                break;
            case ActorType.WarehouseWorker:
                WarehouseWorkerDataItem wareDataitem = null;
                for (int i = nowLevel + 1; i <= addLevel; i++)
                {
                    wareDataitem = GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).GetDataTempByLevel(i);
                    if (wareDataitem.Data.Diamond > 0)
                    {
                        diamond += wareDataitem.Data.Diamond;
                    }
                }
                break;
        }
        return diamond;
    }
    /*****
     *  分配最低三个的10%为基础金币
     * ⒈电梯-基础工作力
     * ⒉矿工-基础工作力*个数
     * ⒊仓管-基础工作力
     * *****/
    /// <summary>
    /// 获得基础的分红值 获得某个Mine的
    /// </summary>
    public static double GetScendGoldByMine(int mineID, bool isAddMultiple)
    {
        // Index 0 is the elevator, 1 is all unlocked miner layers summed and 2 is the warehouse;
        // each call also writes GetWorkerAbility's pool entry.
        double[] value = new double[3];
        int level = 1;
        level = GameTools.GetActorByMine<ElevatorWorker>(ActorType.ElevatorWorker, mineID).Level;
        value[0] = GetWorkerAbility(ActorType.ElevatorWorker, 1, level, mineID);
        MiningArea miningArea = GameTools.GetActorByMine<MiningArea>(ActorType.MiningArea, mineID);
        for (int i = 0; i < miningArea.ListMiner.Count; i++)
        {
            if (miningArea.ListMiner[i].MineLockType == MineLockType.Unlock)
            {
                value[1] += GetWorkerAbility(ActorType.MiningArea, miningArea.ListMiner[i].Layer, miningArea.ListMiner[i].Level, mineID);
            }
        }
        level = GameTools.GetActorByMine<WarehouseWorker>(ActorType.WarehouseWorker, mineID).Level;
        value[2] = GetWorkerAbility(ActorType.WarehouseWorker, 1, level, mineID);

        // Takes the smallest of the three, so the weakest role sets the dividend.
        double target = value[0];
        for (int index = 0; index < value.Length; index++)
        {
            target = value[index] < target ? value[index] : target;
        }
        // E.g. values 500, 1200 and 800 give 50.
        double curValue = target / 10;

        // Without isAddMultiple the base tenth is returned unscaled.
        if (isAddMultiple)
        {
            curValue *= Singletons<Playerinfo>.Instance.AllMultiple;
            float additionalValue = 0;
            ActorType[] types = { ActorType.MiningArea, ActorType.ElevatorWorker, ActorType.WarehouseWorker };
            // Cards count only when at least three are selected.
            if (Singletons<Playerinfo>.Instance.DicNowSelectCard.Count >= 3)
            {
                for (int i = 0; i < types.Length; i++)
                {
                    if (Singletons<Playerinfo>.Instance.DicNowSelectCard[types[i]].LevelDataTemp.IsAdditional)
                    {
                        int round = Singletons<Playerinfo>.Instance.DicNowSelectCard[types[i]].LevelDataTemp.Data.AdditionalRound;
                        // A round of 0 adds the card's bonus on every mainland; any other round
                        // adds it only on the mainland with that ID.
                        if (round == 0)
                        {
                            additionalValue += Singletons<Playerinfo>.Instance.DicNowSelectCard[types[i]].LevelDataTemp.Data.AdditionalAdditionalValue;
                        }
                        else if (round == GameTools.GetNowMainland.Data.ID)
                        {
                            additionalValue += Singletons<Playerinfo>.Instance.DicNowSelectCard[types[i]].LevelDataTemp.Data.AdditionalAdditionalValue;
                        }
                    }
                }
            }
            // No card bonus means a factor of 1, to which the mine's science coin income bonus is
            // then added; e.g. 50 with AllMultiple 2 and a 0.5 income bonus gives 100 × 1.5 = 150.
            if (additionalValue == 0)
            {
                additionalValue = 1;
            }

            additionalValue += Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicMineIncome[mineID];

            curValue *= additionalValue;
        }

        return curValue;
    }

    /// <summary>
    /// 获得雇管理员消耗
    /// </summary>
    public static double GetCreateAdminSpend(ActorType actorType)
    {
        Actor actor = GameTools.GetNowActor<Actor>(actorType);

        // Cost depends on how many admins this actor has already hired.
        int count = actor.CreateAdminCount;

        double result = 0;
        // Counts present in the config table use their listed cost directly.
        if (GameConfigs.DicCreateAdminSpend[actorType].ContainsKey(count))
        {
            result = GameConfigs.DicCreateAdminSpend[actorType][count];
        }
        else
        {
            // Beyond the table, starts from the last entry enumerated.
            int maxCount = 0;
            double maxValue = 0;
            foreach (var item in GameConfigs.DicCreateAdminSpend[actorType])
            {
                maxCount = item.Key;
                maxValue = item.Value;
            }
            result = maxValue;

            float spendMultiple = 1f;

            switch (actorType)
            {
                case ActorType.WarehouseWorker:
                case ActorType.ElevatorWorker:
                    spendMultiple = 8f;
                    break;
                case ActorType.MiningArea:
                    spendMultiple = 4.5f;
                    break;
            }
            // One multiplier per hire past that entry; e.g. last entry 5 at 1000 and count 7 for
            // an elevator gives 1000 × 8 × 8 = 64000.
            for (int i = maxCount + 1; i <= actor.CreateAdminCount; i++)
            {
                result *= spendMultiple;
            }
        }

        // The science coin hire factor applies only when it is positive.
        if (Singletons<Playerinfo>.Instance.ScienceCoinAttribute.HireAdminSpend > 0)
        {
            result *= Singletons<Playerinfo>.Instance.ScienceCoinAttribute.HireAdminSpend;
        }

        return result;
    }

    public static double GetScienceCoinPrice(int mainlandID, int num = 1)
    {
        // Price rises with each coin already bought on that mainland.
        int buyCount = Singletons<Playerinfo>.Instance.GetBuyScienceCoinCont(mainlandID);
        double result = 8.47e15;
        // Base price times 1.7 per previous purchase; e.g. 2 purchases give 8.47e15 × 1.7 × 1.7,
        // about 2.45e16, per coin.
        for (int i = 0; i < buyCount; i++)
        {
            result *= 1.7f;
        }
        return result * num;
    }

    /// <summary>
    /// Keeps the worker ability pool as "mine,actor,layer,level,value;" entries, leaving out the
    /// -1 (not cached) ones.
    /// </summary>
    public static void SavePool()
    {
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        // The "R" format with the invariant culture lets GetPool parse each value back to the same
        // double on any locale.
        foreach (var mine in GameManager.Instance.dicPool.DicWorkerAbilityPool)
            foreach (var actor in mine.Value)
                foreach (var layer in actor.Value)
                    foreach (var level in layer.Value)
                        if (level.Value != -1)
                            str.Append(mine.Key + "," + (int)actor.Key + "," + layer.Key + "," + level.Key + "," + level.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + ";");
        PlayerPrefsTools.SetData("DicWorkerAbilityPool_", str.ToString());
    }

    public static void GetPool()
    {
        // RemoveEmptyEntries drops the trailing ';' and yields no entries for an empty string.
        string[] temp = PlayerPrefsTools.GetString("DicWorkerAbilityPool_", string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < temp.Length; i++)
        {
            string[] value = temp[i].Split(',');
            // Fields are read in saved order, with the mine ID first in the text but last in the
            // call.
            GameManager.Instance.dicPool.SetWorkerAbilityForPool((ActorType)int.Parse(value[1]), int.Parse(value[2]), int.Parse(value[3]), double.Parse(value[4], System.Globalization.CultureInfo.InvariantCulture), int.Parse(value[0]));
        }
    }
}
