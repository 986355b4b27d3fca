/*
 * Wraps every item-table row in an ItemDataItem, kept in table order, and finds one by ID.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class ItemDataModule : DataModuleBase
{
    private IList<Item_Item> list;

    public List<ItemDataItem> listData = new List<ItemDataItem>();

    // Constructor
    public ItemDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetItem_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            ItemDataItem data = new ItemDataItem(list[i]);
            listData.Add(data);
        }
    }
    #region
    public ItemDataItem GetDataByID(int id)
    {
        // Linear scan in which the first match wins. Returns null when no row has the ID.
        for (int i = 0; i < listData.Count; i++)
        {
            if (id == listData[i].Data.ID)
            {
                return listData[i];
            }
        }

        return null;
    }
    #endregion

}
