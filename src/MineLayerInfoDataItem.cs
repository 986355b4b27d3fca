/*
 * Wraps one mine-layer row, parsing its cost and ability text fields to doubles. Unlock and
 * obstacle-removal costs are scaled by the mainland's multiplier from
 * GameConfigs.DicMainlandUnlockSpend and rounded up.
 */
using System;
using LocalModels.Bean;

public class MineLayerInfoDataItem : DataItemBase
{
    private MineLayerInfo_Item data;

    private double unlockSpend;
    private bool isObstacle;
    private double workerAbility;
    private double levelUp;
    private double removeObstaclesSpend;
    public MineLayerInfoDataItem(MineLayerInfo_Item data)
    {
        this.data = data;

        unlockSpend = double.Parse(data.UnlockSpend);
        workerAbility = double.Parse(data.WorkerAbility);
        levelUp = double.Parse(data.LevelUp);
        isObstacle = data.IsObstacle == 1;
        removeObstaclesSpend = double.Parse(data.RemoveObstaclesSpend);
    }

    public MineLayerInfo_Item Data
    {
        get { return data; }
    }
    public double UnlockSpend(int mainlandID)
    {
        // For example, a base of 100 with a multiplier of 1.5 gives 150, and 100.2 would round up
        // to 101. A mainland ID missing from the dictionary throws KeyNotFoundException.
        double value = unlockSpend * GameConfigs.DicMainlandUnlockSpend[mainlandID];

        return Math.Ceiling(value);
    }
    public bool IsObstacle
    {
        get { return isObstacle; }
    }

    public double WorkerAbility
    {
        get { return workerAbility;}
    }

    public double LevelUp
    {
        get { return levelUp; }
    }

    public double RemoveObstaclesSpend(int mainlandID)
    {

        double value = removeObstaclesSpend * GameConfigs.DicMainlandUnlockSpend[mainlandID];

        // Also multiplied by the player's RemoveObsSpend science attribute before rounding up.
        value *= Singletons<Playerinfo>.Instance.ScienceCoinAttribute.RemoveObsSpend;

        return Math.Ceiling(value);
    }

}
