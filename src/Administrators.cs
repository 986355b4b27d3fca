using System.Globalization;

/// <summary>
/// One hired manager. The skill runs for SkillTime seconds, then cools down for SkillCD seconds;
/// GameManager counts both down every second and after time away.
/// </summary>
public class Administrators
{
    private readonly int adminId;
    private readonly AdministratorsDataItem administratorsTemp;
    private readonly double sellPrice;
    private bool isWork;
    private int skillTime;
    private int skillCD;

    public Administrators(int adminId, AdministratorsDataItem administratorsTemp, double sellPrice)
    {
        this.adminId = adminId;
        this.administratorsTemp = administratorsTemp;
        this.sellPrice = sellPrice;
    }

    /// <summary>
    /// Restores "adminId_tableId_skillTime_skillCD_sellPrice" from GetSaveStr. IsWork is restored
    /// by the owner, which saves the working manager's id.
    /// </summary>
    public Administrators(string saveStr, ActorType actorType)
    {
        string[] temp = saveStr.Split('_');
        adminId = int.Parse(temp[0]);
        administratorsTemp = Singletons<DataModuleManger>.Instance.GetDataModule<AdministratorsDataModule>().GetDataByID(int.Parse(temp[1]), actorType);
        skillTime = int.Parse(temp[2]);
        skillCD = int.Parse(temp[3]);
        sellPrice = double.Parse(temp[4], CultureInfo.InvariantCulture);
    }

    public int AdminId
    {
        get { return adminId; }
    }

    public AdministratorsDataItem AdministratorsTemp
    {
        get { return administratorsTemp; }
    }

    /// <summary>
    /// The hire price, refunded in full or by half when sold.
    /// </summary>
    public double SellPrice
    {
        get { return sellPrice; }
    }

    public bool IsWork
    {
        get { return isWork; }
        set { isWork = value; }
    }

    public bool IsUseSkill
    {
        get { return skillTime > 0; }
    }

    public bool IsCD
    {
        get { return skillCD > 0; }
    }

    /// <summary>
    /// Only a working manager whose skill is neither running nor cooling down can use it.
    /// </summary>
    public bool IsCanUseSkill
    {
        get { return isWork && !IsUseSkill && !IsCD; }
    }

    /// <summary>
    /// Remaining skill seconds. Reaching 0 starts the cooldown; seconds past 0 (time away) are
    /// taken off the cooldown too.
    /// </summary>
    public int SkillTime
    {
        get { return skillTime; }
        set
        {
            bool wasUse = skillTime > 0;
            skillTime = value > 0 ? value : 0;
            if (wasUse && skillTime == 0)
            {
                SkillCD = administratorsTemp.SkillCD + value;
            }
        }
    }

    /// <summary>
    /// Remaining cooldown seconds, never below 0.
    /// </summary>
    public int SkillCD
    {
        get { return skillCD; }
        set { skillCD = value > 0 ? value : 0; }
    }

    /// <summary>
    /// Starts the skill for its (research-scaled) duration. Returns false when it can't be used.
    /// </summary>
    public bool OnUseSkill()
    {
        if (!IsCanUseSkill)
        {
            return false;
        }
        skillTime = administratorsTemp.SkillTime;
        return true;
    }

    /// <summary>
    /// Marks old idle and value working at its post (already set there), and raises
    /// "OnNowAdminChange" with { actorType, layer }.
    /// </summary>
    public static void ChangeWork(Administrators old, Administrators value, ActorType actorType, int layer)
    {
        if (old != null)
        {
            old.IsWork = false;
        }
        if (value != null)
        {
            value.IsWork = true;
        }
        EventDispatcher.Instance.InvokeTrigger("OnNowAdminChange", new object[] { actorType, layer });
    }

    public string GetSaveStr()
    {
        return adminId + "_" + administratorsTemp.Data.ID + "_" + skillTime + "_" + skillCD + "_" + sellPrice.ToString("R", CultureInfo.InvariantCulture);
    }
}
