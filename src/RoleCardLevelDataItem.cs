using LocalModels.Bean;

/// <summary>
/// One level of a role card: its bonus and the copies needed for the next level.
/// </summary>
public class RoleCardLevelDataItem : DataItemBase
{
    private RoleCardLevel_Item data;
    private SkillType skillType;
    private bool isAdditional;

    // Constructor
    public RoleCardLevelDataItem(RoleCardLevel_Item data)
    {
        this.data = data;
        skillType = (SkillType)data.SkillType;
        // Only the value 1 gives the extra income bonus.
        isAdditional = data.IsAdditional == 1;
    }

    public RoleCardLevel_Item Data
    {
        get { return data; }
    }

    public SkillType SkillType
    {
        get { return skillType; }
    }

    public bool IsAdditional
    {
        get { return isAdditional; }
    }
}
