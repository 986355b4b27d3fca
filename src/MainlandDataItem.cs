/*
 * Represents one mainland. It resolves the comma-separated MineID list to MineDataModule's own
 * MineDataItem objects, stamps each with this mainland's ID, and parses the unlock cost. Its
 * unlock and current flags round-trip through a two-field "unlock,now" save string written by
 * GetSaveStr and read by SetData.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class MainlandDataItem : DataItemBase
{
    private Mainland_Item data;
    private double unlockValue;

    private bool isUnlock;
    private bool isNow;

    private List<MineDataItem> listMine = new List<MineDataItem>();
    public MainlandDataItem(Mainland_Item data,string saveStr)
    {
        Data = data;

        string[] strArray = data.MineID.Split(',');
        MineDataItem item = null;
        for (int i = 0; i < strArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(strArray[i]))
            {
                // MineDataModule must already be loaded. The returned item is the module's own
                // instance, so setting MainlandId is seen by every holder of it. An unknown mine
                // ID returns null and the next line throws.
                item = Singletons<DataModuleManger>.Instance.GetDataModule<MineDataModule>().GetDataByID(int.Parse(strArray[i]));
                item.MainlandId = data.ID;
                listMine.Add(item);
            }
        }
        unlockValue = double.Parse(Data.UnlockValue);

        // Mainland 1 starts unlocked and current, but a valid saved string read next overrides
        // both flags.
        if (data.ID == 1)
        {
            IsUnlock = true;
            IsNow = true;
        }
        SetData(saveStr);


        isInit = false;
    }

    public Mainland_Item Data
    {
        get { return data; }
        set { data = value; }
    }

    public List<MineDataItem> ListMine
    {
        get { return listMine; }
    }

    public double UnlockValue
    {
        get { return unlockValue; }
    }

    public bool IsUnlock
    {
        get { return isUnlock; }
        set { isUnlock = value; }
    }

    public bool IsNow
    {
        get { return isNow; }
        set { isNow = value; }
    }

    /// <summary>
    /// Returns the first mine flagged as current, or null if none is.
    /// </summary>
    public MineDataItem GetNowMine()
    {
        for (int i = 0; i < listMine.Count; i++)
        {
            if (listMine[i].IsNow)
            {
                return listMine[i];
            }
        }

        return null;
    }


    public string GetSaveStr()
    {
        // For example, unlocked but not current is saved as "1,0".
        string unLockStr = IsUnlock ? "1," : "0,";
        string isNowStr = IsNow ? "1" : "0";

        return unLockStr + isNowStr;
    }
    public void SetData(string saveStr)
    {
        // An empty string, or one that does not split into exactly two fields, leaves both flags
        // unchanged.
        if (saveStr != string.Empty)
        {
            string[] temp = saveStr.Split(',');
            if (temp.Length == 2)
            {
                string unLockStr = temp[0];
                string isNowStr = temp[1];
                IsUnlock = unLockStr=="1";
                IsNow = isNowStr == "1";
            }
        }
    }
}
