using LocalModels.Bean;

public class MineWorkerDataItem : DataItemBase
{
    private MineWorker_Item data;
    private double workerAbility;
    private double levelUpSpend;

    // Constructor
    public MineWorkerDataItem(MineWorker_Item data)
    {
        this.data = data;
        workerAbility = double.Parse(data.WorkerAbility);
        levelUpSpend = double.Parse(data.LevelUpSpend);
    }

    public MineWorker_Item Data
    {
        get { return data; }
    }

    /// <summary>
    /// The skill multiplier applies whenever the admin uses a MoveSpeed skill, whether or not
    /// IsWork is set. A null admin gets the base speed.
    /// </summary>
    public float GetMoveSpeed(Administrators admin)
    {
        if (admin != null && admin.IsUseSkill && admin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
        {
            return data.MoveSpeed * admin.AdministratorsTemp.GetSkillValue();
        }

        return data.MoveSpeed;
    }
    public double WorkerAbility
    {
        get { return workerAbility; }
    }

    public double LevelUpSpend
    {
        get { return levelUpSpend; }
    }
}
