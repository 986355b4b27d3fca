using System.Collections.Generic;

/// <summary>
/// Base of the three worker groups of a mine: level and the hired managers.
/// </summary>
public abstract class Actor
{
    protected readonly int mineId;
    protected int level = 1;
    private List<Administrators> listAdmin = new List<Administrators>();
    private int createAdminCount;

    protected Actor(int mineId)
    {
        this.mineId = mineId;
    }

    protected abstract ActorType ActorType { get; }

    protected abstract int MaxLevel { get; }

    /// <summary>
    /// Capped at MaxLevel. A change raises "OnLevelUp" with the ActorType.
    /// </summary>
    public int Level
    {
        get { return level; }
        set
        {
            int newLevel = value > MaxLevel ? MaxLevel : value;
            if (newLevel == level)
            {
                return;
            }
            level = newLevel;
            EventDispatcher.Instance.InvokeTrigger("OnLevelUp", ActorType);
        }
    }

    public List<Administrators> ListAdmin
    {
        get { return listAdmin; }
    }

    /// <summary>
    /// Managers hired so far (sold ones included); it sets the next hire price and manager id.
    /// </summary>
    public int CreateAdminCount
    {
        get { return createAdminCount; }
    }

    /// <summary>
    /// Hires a manager of this actor type, a random one when preset is null. The spend is its sell
    /// price.
    /// </summary>
    public Administrators AddAdministrators(double spend, int layer, AdministratorsDataItem preset)
    {
        if (preset == null)
        {
            List<AdministratorsDataItem> list = Singletons<DataModuleManger>.Instance.GetDataModule<AdministratorsDataModule>().DicData[ActorType];
            preset = list[GameTools.GetRandomForInt(0, list.Count)];
        }
        createAdminCount++;
        Administrators admin = new Administrators(createAdminCount, preset, spend);
        listAdmin.Add(admin);
        return admin;
    }

    /// <summary>
    /// Sells a manager for its full price, or half when half is true, unassigning it first.
    /// </summary>
    public void RemoveAdministrators(Administrators admin, bool half)
    {
        Singletons<Playerinfo>.Instance.Gold += half ? admin.SellPrice * 0.5 : admin.SellPrice;
        if (admin.IsWork)
        {
            Unassign(admin);
        }
        listAdmin.Remove(admin);
    }

    /// <summary>
    /// Takes the manager off the post it works at.
    /// </summary>
    protected abstract void Unassign(Administrators admin);

    /// <summary>
    /// "createCount;admin|admin|…" for the subclasses' save strings.
    /// </summary>
    protected string GetAdminSaveStr()
    {
        string str = createAdminCount + ";";
        for (int i = 0; i < listAdmin.Count; i++)
        {
            str += (i > 0 ? "|" : "") + listAdmin[i].GetSaveStr();
        }
        return str;
    }

    /// <summary>
    /// Reads back the two parts written by GetAdminSaveStr.
    /// </summary>
    protected void LoadAdmins(string countStr, string adminStr)
    {
        createAdminCount = int.Parse(countStr);
        string[] temp = adminStr.Split('|');
        for (int i = 0; i < temp.Length; i++)
        {
            if (!string.IsNullOrEmpty(temp[i]))
            {
                listAdmin.Add(new Administrators(temp[i], ActorType));
            }
        }
    }

    /// <summary>
    /// The saved working manager (-1 for none), marked as working; no event is raised.
    /// </summary>
    protected Administrators RestoreWorkAdmin(int adminId)
    {
        Administrators admin = listAdmin.Find(a => a.AdminId == adminId);
        if (admin != null)
        {
            admin.IsWork = true;
        }
        return admin;
    }
}
