/*
 * Turns the config rows into one WarehouseWorkerDataItem per level and groups the levels into
 * diamond-reward ranges, numbered from 1, each ending at a row whose Diamond is positive. Lookups
 * then go by level through GetDataByLevel, which gives null for a level no row has.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class WarehouseWorkerDataModule : DataModuleBase
{
    private IList<WarehouseWorker_Item> list;
    public int MaxLevel;

    public Dictionary<int, WarehouseWorkerDataItem> listData = new Dictionary<int, WarehouseWorkerDataItem>();

    public Dictionary<int, int[]> DicRewardDiamondLevel = new Dictionary<int, int[]>();
    public Dictionary<int, int> DicRewardDiamondValue = new Dictionary<int, int>();

    // Constructor
    public WarehouseWorkerDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetWarehouseWorker_ItemModelInstance().GetAllElements();
        int start = 0;
        int index = 1;

        for (int i = 0; i < list.Count; i++)
        {
            WarehouseWorkerDataItem data = new WarehouseWorkerDataItem(list[i]);
            // A repeated level overwrites the earlier item.
            listData[data.Data.Level] = data;

            //Check Max Level
            if (i == list.Count - 1)
            {
                // This is the last row's level, not necessarily the largest; it stays 0 when there
                // are no rows.
                MaxLevel = data.Data.Level;
            }

            //CheckReward
            if (i == 0)
            {
                start = data.Data.Level;
            }
            else
            {
                // The first row's Diamond is never counted. Example: levels 1 to 4 with Diamond 0,
                // 0, 5, 0 give range 1 = {1, 3} worth 5, then start moves to 3.
                if (data.Data.Diamond > 0)
                {
                    DicRewardDiamondValue[index] = data.Data.Diamond;
                    DicRewardDiamondLevel[index] = new int[2] { start, data.Data.Level };
                    start = data.Data.Level;
                    index++;
                }
            }
        }
    }

    public WarehouseWorkerDataItem GetDataByLevel(int level)
    {
        if (listData.ContainsKey(level))
        {
            return listData[level];
        }

        return null;
    }
}
