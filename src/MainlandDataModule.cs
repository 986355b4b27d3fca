/*
 * Builds one MainlandDataItem per mainland row, giving each the '|'-separated save segment at the
 * same position, and makes sure one mainland is current. OnChangeMainland moves the current flag
 * to another mainland, and GetSaveStr writes the segments back in row order.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class MainlandDataModule : DataModuleBase
{
    private IList<Mainland_Item> list;
    public List<MainlandDataItem> listData = new List<MainlandDataItem>();

    // Constructor
    public MainlandDataModule(string saveStr)
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetMainland_ItemModelInstance().GetAllElements();
        bool isNow = false;
        // Segments match rows by position. A row past the saved count gets an empty string and
        // keeps its defaults.
        string[] temp = saveStr.Split('|');
        for (int i = 0; i < list.Count; i++)
        {
            string str = string.Empty;
            if (i < temp.Length)
            {
                str = temp[i];
            }

            MainlandDataItem data = new MainlandDataItem(list[i],str);
            if (data.IsNow)
            {
                isNow = true;
            }
            listData.Add(data);
        }
        //Default
        if (!isNow)
        {
            // When no mainland is current after loading, the first row is unlocked and made
            // current. This needs at least one row.
            listData[0].IsUnlock = true;
            listData[0].IsNow = true;
        }

    }
    #region Get
    public MainlandDataItem GetDataByID(int id)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].Data.ID == id)
            {
                return listData[i];
            }
        }

        return null;
    }

    public MainlandDataItem GetNowMainland()
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].IsNow)
            {
                return listData[i];
            }
        }

        return null;
    }
    #endregion


    public void OnChangeMainland(int id)
    {
        MainlandDataItem item = GetDataByID(id);
        // Unknown, locked or already current mainlands are ignored, so a call never leaves the
        // list without a current mainland.
        if (item == null || !item.IsUnlock || item.IsNow)
        {
            return;
        }

        item.IsNow = true;
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].Data.ID != id)
            {
                listData[i].IsNow = false;
            }
        }
    }
    #region Save
    public string GetSaveStr()
    {
        string str = string.Empty;
        for (int i = 0; i < listData.Count; i++)
        {
            // Every segment ends with '|': two mainlands give "1,1|0,0|". On load, the trailing
            // empty part falls past the last row.
            str += listData[i].GetSaveStr() + "|";
        }

        return str;
    }
    #endregion
}
