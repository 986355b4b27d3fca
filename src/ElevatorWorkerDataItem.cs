using LocalModels.Bean;

public class ElevatorWorkerDataItem : DataItemBase
{
    private ElevatorWorker_Item data;
    private double workerAbility;
    private double levelUpSpend;

	// Constructor
	public ElevatorWorkerDataItem(ElevatorWorker_Item data)
	{
	    this.data =data;
	    workerAbility = double.Parse(data.WorkerAbility);
	    levelUpSpend = double.Parse(data.LevelUpSpend);
	}

    public ElevatorWorker_Item Data
    {
        get { return data; }
    }


    /// <summary>
    /// The skill multiplier applies only while the admin is working, using its skill, and that
    /// skill is MoveSpeed. A null admin gets the base speed.
    /// </summary>
    public float GetMoveSpeed(Administrators admin)
    {
        if (admin != null&&admin.IsWork && admin.IsUseSkill && admin.AdministratorsTemp.SkillType==SkillType.MoveSpeed)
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
