using System.Globalization;

/// <summary>
/// The elevator operator of a mine. It carries NowLoadVlaue up from the shafts and drops it into
/// CumulativeLoadValue, which the warehouse workers take from.
/// </summary>
public class ElevatorWorker : Actor
{
    private readonly ElevatorWorkerDataModule dataTemp;
    private Administrators nowWorkAdmin;
    private double nowLoadVlaue;
    private double cumulativeLoadValue;

    public ElevatorWorker(int mainlandId, int mineId) : base(mineId)
    {
        dataTemp = Singletons<DataModuleManger>.Instance.GetDataModule<ElevatorWorkerDataModule>();
    }

    /// <summary>
    /// Restores "level,nowLoad,cumLoad,workAdminId;createCount;admins" from GetSaveStr.
    /// </summary>
    public ElevatorWorker(int mainlandId, int mineId, string saveStr) : this(mainlandId, mineId)
    {
        string[] parts = saveStr.Split(';');
        string[] temp = parts[0].Split(',');
        level = int.Parse(temp[0]);
        nowLoadVlaue = double.Parse(temp[1], CultureInfo.InvariantCulture);
        cumulativeLoadValue = double.Parse(temp[2], CultureInfo.InvariantCulture);
        LoadAdmins(parts[1], parts[2]);
        nowWorkAdmin = RestoreWorkAdmin(int.Parse(temp[3]));
    }

    protected override ActorType ActorType
    {
        get { return ActorType.ElevatorWorker; }
    }

    protected override int MaxLevel
    {
        get { return dataTemp.MaxLevel; }
    }

    public ElevatorWorkerDataModule DataTemp
    {
        get { return dataTemp; }
    }

    public ElevatorWorkerDataItem GetNowLevelDataTemp
    {
        get { return dataTemp.GetDataByLevel(level); }
    }

    public ElevatorWorkerDataItem GetDataTempByLevel(int level)
    {
        return dataTemp.GetDataByLevel(level);
    }

    /// <summary>
    /// The assigned manager. A change marks the old one idle, the new one working, and raises
    /// "OnNowAdminChange" with { ElevatorWorker, 1 }.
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
                Administrators.ChangeWork(old, value, ActorType.ElevatorWorker, 1);
            }
        }
    }

    /// <summary>
    /// Load carried on the current trip.
    /// </summary>
    public double NowLoadVlaue
    {
        get { return nowLoadVlaue; }
        set { nowLoadVlaue = value; }
    }

    /// <summary>
    /// Load waiting at the top for the warehouse workers.
    /// </summary>
    public double CumulativeLoadValue
    {
        get { return cumulativeLoadValue; }
        set { cumulativeLoadValue = value; }
    }

    /// <summary>
    /// Uses the assigned manager's skill; false without a manager or when it can't be used.
    /// </summary>
    public bool OnUseSkill()
    {
        return nowWorkAdmin != null && nowWorkAdmin.OnUseSkill();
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
        return level + "," + nowLoadVlaue.ToString("R", CultureInfo.InvariantCulture) + "," + cumulativeLoadValue.ToString("R", CultureInfo.InvariantCulture) + ","
            + (nowWorkAdmin != null ? nowWorkAdmin.AdminId : -1) + ";" + GetAdminSaveStr();
    }
}
