using System;

/// <summary>
/// The warehouse workers of a mine. Each trip takes up to one worker's ability from the
/// elevator's CumulativeLoadValue; several workers run at once, so takes are reserved first.
/// </summary>
public class WarehouseWorker : Actor
{
    private readonly WarehouseWorkerDataModule dataTemp;
    private Administrators nowWorkAdmin;
    private double reservedLoad;

    public WarehouseWorker(int mainlandId, int mineId) : base(mineId)
    {
        dataTemp = Singletons<DataModuleManger>.Instance.GetDataModule<WarehouseWorkerDataModule>();
    }

    /// <summary>
    /// Restores "level,workAdminId;createCount;admins" from GetSaveStr.
    /// </summary>
    public WarehouseWorker(int mainlandId, int mineId, string saveStr) : this(mainlandId, mineId)
    {
        string[] parts = saveStr.Split(';');
        string[] temp = parts[0].Split(',');
        level = int.Parse(temp[0]);
        LoadAdmins(parts[1], parts[2]);
        nowWorkAdmin = RestoreWorkAdmin(int.Parse(temp[1]));
    }

    protected override ActorType ActorType
    {
        get { return ActorType.WarehouseWorker; }
    }

    protected override int MaxLevel
    {
        get { return dataTemp.MaxLevel; }
    }

    public WarehouseWorkerDataModule DataTemp
    {
        get { return dataTemp; }
    }

    public WarehouseWorkerDataItem GetNowLevelDataTemp
    {
        get { return dataTemp.GetDataByLevel(level); }
    }

    public WarehouseWorkerDataItem GetDataTempByLevel(int level)
    {
        return dataTemp.GetDataByLevel(level);
    }

    /// <summary>
    /// The assigned manager. A change marks the old one idle, the new one working, and raises
    /// "OnNowAdminChange" with { WarehouseWorker, 1 }.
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
                Administrators.ChangeWork(old, value, ActorType.WarehouseWorker, 1);
            }
        }
    }

    /// <summary>
    /// Uses the assigned manager's skill; false without a manager or when it can't be used.
    /// </summary>
    public bool OnUseSkill()
    {
        return nowWorkAdmin != null && nowWorkAdmin.OnUseSkill();
    }

    /// <summary>
    /// Reserves one worker's load: its ability, or what the elevator holds beyond other workers'
    /// reservations if less. Returns false (amount 0) when nothing is left.
    /// </summary>
    public bool OnPreLoad(out double amount)
    {
        ElevatorWorker elevator = GameTools.GetActorByMine<ElevatorWorker>(ActorType.ElevatorWorker, mineId);
        double ability = NumericalFormula.GetWorkerAbility(ActorType.WarehouseWorker, 1, level, mineId);
        amount = Math.Min(ability, elevator.CumulativeLoadValue - reservedLoad);
        if (amount <= 0)
        {
            amount = 0;
            return false;
        }
        reservedLoad += amount;
        return true;
    }

    /// <summary>
    /// Takes a load reserved by OnPreLoad out of the elevator.
    /// </summary>
    public void UnPreLoad(double amount)
    {
        reservedLoad -= amount;
        GameTools.GetActorByMine<ElevatorWorker>(ActorType.ElevatorWorker, mineId).CumulativeLoadValue -= amount;
    }

    protected override void Unassign(Administrators admin)
    {
        if (nowWorkAdmin == admin)
        {
            NowWorkAdmin = null;
        }
    }

    public string GetSaveStr()
    {
        return level + "," + (nowWorkAdmin != null ? nowWorkAdmin.AdminId : -1) + ";" + GetAdminSaveStr();
    }
}
