/*
 * Loads every box-result row, wraps each in a BoxItemResultDataItem and groups the items by grade
 * in DicData, so a random result of a given grade can be drawn. It also keeps the raw rows so that
 * the guide box can be rebuilt from them.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class BoxItemResultDataModule : DataModuleBase
{
    private IList<BoxItemResult_Item> list;

    public Dictionary<GradeType, List<BoxItemResultDataItem>> DicData = new Dictionary<GradeType, List<BoxItemResultDataItem>>();

    // Constructor
    public BoxItemResultDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetBoxItemResult_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            BoxItemResultDataItem data = new BoxItemResultDataItem(list[i]);


            if (!DicData.ContainsKey(data.BoxType))
            {
                DicData[data.BoxType] = new List<BoxItemResultDataItem>();
            }

            if (DicData[data.BoxType] == null)
            {
                DicData[data.BoxType] = new List<BoxItemResultDataItem>();
            }

            DicData[data.BoxType].Add(data);
        }
    }

    public BoxItemResultDataItem GetRangeData(GradeType type)
    {
        // The list count is the upper bound passed to GetRandomForInt. A grade with no rows is not
        // a key in DicData and raises KeyNotFoundException.
        int index = GameTools.GetRandomForInt(0, DicData[type].Count);
        return DicData[type][index];
    }

    public BoxItemResultDataItem GetGuideBox()
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].ID == 1000)
            {
                // Builds a new item from the row with ID 1000 instead of returning the instance
                // held in DicData. Returns null when no row has that ID.
                return new BoxItemResultDataItem(list[i]);
            }
        }

        return null;
    }
}
