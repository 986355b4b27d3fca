/*
 * Builds one MineDataItem per mine row from the '#'-separated save segment at the same position
 * and makes sure one mine is current. OnChangeMine moves the current flag and the current mainland
 * along with it, and GetSaveStr writes every mine back into a '#'-joined string.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class MineDataModule : DataModuleBase
{
    private IList<Mine_Item> list;

    public List<MineDataItem> listData=new List<MineDataItem>();

    public MineDataModule(string saveStr)
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetMine_ItemModelInstance().GetAllElements();
        bool isNow = false;
        // Segments match rows by position. Rows past the saved count get an empty string and start
        // fresh.
        string[] temp = saveStr.Split('#');
        for (int i = 0; i < list.Count; i++)
        {
            string str = string.Empty;
            if (i < temp.Length)
            {
                str = temp[i];
            }

            MineDataItem data = new MineDataItem(list[i],str);
            if (data.IsNow)
            {
                isNow = true;
            }
            listData.Add(data);
        }
        //Default
        if (!isNow)
        {
            // When no mine is current, the first row is unlocked and made current.
            // MainlandDataModule is not updated here.
            listData[0].IsUnlock = true;
            listData[0].IsNow = true;
        }       
    }

    #region Get
    public MineDataItem GetDataByID(int id)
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
    #endregion

    public void OnChangeMine(MineDataItem item)
    {
        if (item == null || !item.IsUnlock || item.IsNow)
        {
            return;
        }

        item.IsNow = true;
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].Data.ID != item.Data.ID)
            {
                listData[i].IsNow = false;
            }
        }
        // Switching mines also switches to the mine's mainland. That call does nothing if the
        // mainland is unknown, locked or already current.
        Singletons<DataModuleManger>.Instance.GetDataModule<MainlandDataModule>().OnChangeMainland(item.MainlandId);
    }
    #region Save
    public string GetSaveStr(int resetMineID = -1)
    {
        string str = string.Empty;
        for (int i = 0; i < listData.Count; i++)
        {
            // The mine matching resetMineID is saved without its worker, area and layer data, so
            // it loads fresh next time. The default of -1 matches no row here, so every mine is
            // saved in full.
            if (resetMineID == listData[i].Data.ID)
            {
                str += listData[i].GetSaveStr(resetMineID) + "#";
            }
            else
            {
                str += listData[i].GetSaveStr() + "#";
            }
        }

        // Every segment ends with '#', so on load the trailing empty part falls past the last row.
        return str;
    }
    #endregion

}
