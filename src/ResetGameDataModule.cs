using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// The ability multiplier per number of resets of a mine.
/// </summary>
public class ResetGameDataModule : DataModuleBase
{
    private IList<ResetGame_Item> list;

    private List<ResetGameDataItem> listData = new List<ResetGameDataItem>();

    // Constructor
    public ResetGameDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetResetGame_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            listData.Add(new ResetGameDataItem(list[i]));
        }
    }

    /// <summary>
    /// The row for the current mine's reset count. A count past the table keeps the last row.
    /// </summary>
    public ResetGameDataItem GetNowMineNowResetGameData()
    {
        return GetDataByCount(Singletons<Playerinfo>.Instance.GetResetGameCount(GameTools.GetNowMine.Data.ID));
    }

    /// <summary>
    /// The row for a reset count. A count past the table keeps the last row.
    /// </summary>
    public ResetGameDataItem GetDataByCount(int count)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].Data.ResetCount == count)
            {
                return listData[i];
            }
        }

        return listData[listData.Count - 1];
    }
}
