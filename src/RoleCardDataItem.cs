using LocalModels.Bean;

/// <summary>
/// One role card: the worker kind it dresses and its grade.
/// </summary>
public class RoleCardDataItem : DataItemBase
{
    private RoleCard_Item data;
    private ActorType actorType;
    private GradeType gradeType;

    // Constructor
    public RoleCardDataItem(RoleCard_Item data)
    {
        this.data = data;
        actorType = (ActorType)data.ActorType;
        gradeType = (GradeType)data.GradeType;
    }

    public RoleCard_Item Data
    {
        get { return data; }
    }

    public ActorType ActorType
    {
        get { return actorType; }
    }

    public GradeType GradeType
    {
        get { return gradeType; }
    }
}
