/*
 * Builds one DailyRewardDataItem per daily-reward row, kept in table order, and finds items by
 * day.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class DailyRewardDataModule : DataModuleBase
{
    private IList<DailyReward_Item> list;
    public List<DailyRewardDataItem> listData = new List<DailyRewardDataItem>();

    // Constructor
    public DailyRewardDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetDailyReward_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            DailyRewardDataItem data = new DailyRewardDataItem(list[i]);
            listData.Add(data);
        }
    }

    public DailyRewardDataItem GetDataByDay(int day)
    {
        // Linear search that returns the first item whose Day matches. Returns null when no row
        // has that day.
        for (int i = 0; i < listData.Count; i++)
        {
            if (day == listData[i].Data.Day)
            {
                return listData[i];
            }
        }

        return null;
    }

}
