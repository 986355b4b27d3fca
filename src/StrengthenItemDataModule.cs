/*
 * Wraps each StrengthenItem table row in a StrengthenItemDataItem at construction, in table order,
 * and finds rows by ID with a linear scan.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class StrengthenItemDataModule : DataModuleBase
{
    private IList<StrengthenItem_Item> list;

    public List<StrengthenItemDataItem> listData = new List<StrengthenItemDataItem>();

    // Constructor
    public StrengthenItemDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetStrengthenItem_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            listData.Add(new StrengthenItemDataItem(list[i]));
        }
    }

    /// <summary>
    /// Returns the first row with this ID, or null.
    /// </summary>
    public StrengthenItemDataItem GetDataByID(int id)
    {
        // Cost grows with the table size; StrengthenItemView calls this once per owned item on
        // every refresh.
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].Data.ID == id)
            {
                return listData[i];
            }
        }

        return null;
    }
}
