using System.Collections.Generic;

/// <summary>
/// All shafts of a mine, one Miner per layer. The hired managers are shared by all layers and
/// each Miner has its own assigned one.
/// </summary>
public class MiningArea : Actor
{
    private List<Miner> listMiner = new List<Miner>();

    /// <summary>
    /// A fresh area: locked miners for layers 1..mineLayer.
    /// </summary>
    public MiningArea(int mainlandId, int mineId, int mineLayer) : base(mineId)
    {
        for (int i = 1; i <= mineLayer; i++)
        {
            listMiner.Add(new Miner(mineId, i));
        }
    }

    /// <summary>
    /// Restores "createCount;admins;miner~miner~…" from GetSaveStr.
    /// </summary>
    public MiningArea(int mainlandId, int mineId, string saveStr) : base(mineId)
    {
        string[] parts = saveStr.Split(';');
        LoadAdmins(parts[0], parts[1]);
        string[] temp = parts[2].Split('~');
        for (int i = 0; i < temp.Length; i++)
        {
            if (!string.IsNullOrEmpty(temp[i]))
            {
                listMiner.Add(new Miner(mineId, temp[i], RestoreWorkAdmin));
            }
        }
    }

    protected override ActorType ActorType
    {
        get { return ActorType.MiningArea; }
    }

    /// <summary>
    /// The area itself has no level; each Miner levels up on its own.
    /// </summary>
    protected override int MaxLevel
    {
        get { return 1; }
    }

    public List<Miner> ListMiner
    {
        get { return listMiner; }
    }

    /// <summary>
    /// Null when the mine has no such layer.
    /// </summary>
    public Miner GetMinerByLayer(int layer)
    {
        return listMiner.Find(m => m.Layer == layer);
    }

    protected override void Unassign(Administrators admin)
    {
        for (int i = 0; i < listMiner.Count; i++)
        {
            if (listMiner[i].NowWorkAdmin == admin)
            {
                listMiner[i].NowWorkAdmin = null;
            }
        }
    }

    public string GetSaveStr()
    {
        string str = GetAdminSaveStr() + ";";
        for (int i = 0; i < listMiner.Count; i++)
        {
            str += (i > 0 ? "~" : "") + listMiner[i].GetSaveStr();
        }
        return str;
    }
}
