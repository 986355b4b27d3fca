using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One mine shaft (layer): its miners' level, the output waiting in its box, its manager and its
/// unlock progress.
/// </summary>
public class Miner
{
    private readonly int mineId;
    private readonly int layer;
    private readonly MineWorkerDataModule dataTemp;
    private int level = 1;
    private Administrators nowWorkAdmin;
    private double cumulativeMine;
    private MineLockType mineLockType = MineLockType.Lock;
    private int unLockTime;

    public Miner(int mineId, int layer)
    {
        this.mineId = mineId;
        this.layer = layer;
        dataTemp = Singletons<DataModuleManger>.Instance.GetDataModule<MineWorkerDataModule>();
    }

    /// <summary>
    /// Restores "layer,level,lockType,unlockTime,cumulativeMine,workAdminId" from GetSaveStr;
    /// findAdmin gives the saved working manager.
    /// </summary>
    public Miner(int mineId, string saveStr, Func<int, Administrators> findAdmin)
    {
        string[] temp = saveStr.Split(',');
        this.mineId = mineId;
        layer = int.Parse(temp[0]);
        dataTemp = Singletons<DataModuleManger>.Instance.GetDataModule<MineWorkerDataModule>();
        level = int.Parse(temp[1]);
        mineLockType = (MineLockType)int.Parse(temp[2]);
        unLockTime = int.Parse(temp[3]);
        cumulativeMine = double.Parse(temp[4], CultureInfo.InvariantCulture);
        nowWorkAdmin = findAdmin(int.Parse(temp[5]));
    }

    public int Layer
    {
        get { return layer; }
    }

    public MineWorkerDataModule DataTemp
    {
        get { return dataTemp; }
    }

    public MineWorkerDataItem GetNowLevelDataTemp
    {
        get { return dataTemp.GetDataByLevel(level); }
    }

    public MineWorkerDataItem GetDataTempByLevel(int level)
    {
        return dataTemp.GetDataByLevel(level);
    }

    /// <summary>
    /// Capped at MaxLevel. Reaching 5 and 10 saves the guide flags that unlock managers and the
    /// top level-up buttons. A change raises "OnMineLevelUp" with the layer.
    /// </summary>
    public int Level
    {
        get { return level; }
        set
        {
            int newLevel = value > dataTemp.MaxLevel ? dataTemp.MaxLevel : value;
            if (newLevel == level)
            {
                return;
            }
            level = newLevel;
            if (level >= 5 && !PlayerPrefsTools.GetBool(GuideGameState.GetIsMinerLevelFive(mineId)))
            {
                PlayerPrefsTools.SetData(GuideGameState.GetIsMinerLevelFive(mineId), true);
            }
            if (level >= 10 && !PlayerPrefsTools.GetBool(GuideGameState.GetIsMinerLevelTen(mineId)))
            {
                PlayerPrefsTools.SetData(GuideGameState.GetIsMinerLevelTen(mineId), true);
            }
            EventDispatcher.Instance.InvokeTrigger("OnMineLevelUp", layer);
        }
    }

    /// <summary>
    /// The manager of this shaft. A change marks the old one idle, the new one working, and raises
    /// "OnNowAdminChange" with { MiningArea, Layer }.
    /// </summary>
    public Administrators NowWorkAdmin
    {
        get { return nowWorkAdmin; }
        set
        {
            if (nowWorkAdmin != value)
            {
                Administrators old = nowWorkAdmin;
                nowWorkAdmin = value;
                Administrators.ChangeWork(old, value, ActorType.MiningArea, layer);
            }
        }
    }

    /// <summary>
    /// Output waiting in the shaft's box for the elevator. A change raises "MinerWorkComplete"
    /// with the layer.
    /// </summary>
    public double CumulativeMine
    {
        get { return cumulativeMine; }
        set
        {
            if (cumulativeMine == value)
            {
                return;
            }
            cumulativeMine = value;
            EventDispatcher.Instance.InvokeTrigger("MinerWorkComplete", layer);
        }
    }

    /// <summary>
    /// Starting the obstacle timer (OnTime) sets UnLockTime from the layer table and research.
    /// </summary>
    public MineLockType MineLockType
    {
        get { return mineLockType; }
        set
        {
            mineLockType = value;
            if (value == MineLockType.OnTime)
            {
                MineLayerInfoDataItem info = Singletons<DataModuleManger>.Instance.GetDataModule<MineLayerInfoDataModule>().GetDataByLayer(layer);
                UnLockTime = Mathf.FloorToInt(info.Data.RemoveObstaclesTime * Singletons<Playerinfo>.Instance.ScienceCoinAttribute.RemoveObsTime);
            }
        }
    }

    /// <summary>
    /// Seconds left on the obstacle timer, never below 0 (time away is subtracted in one go).
    /// </summary>
    public int UnLockTime
    {
        get { return unLockTime; }
        set { unLockTime = value > 0 ? value : 0; }
    }

    public string GetSaveStr()
    {
        return layer + "," + level + "," + (int)mineLockType + "," + unLockTime + "," + cumulativeMine.ToString("R", CultureInfo.InvariantCulture) + ","
            + (nowWorkAdmin != null ? nowWorkAdmin.AdminId : -1);
    }
}
