using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// Every role card, in table order.
/// </summary>
public class RoleCardDataModule : DataModuleBase
{
    private IList<RoleCard_Item> list;

    public List<RoleCardDataItem> listData = new List<RoleCardDataItem>();

    // Constructor
    public RoleCardDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetRoleCard_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            listData.Add(new RoleCardDataItem(list[i]));
        }
    }

    /// <summary>
    /// Returns the card with this ID, or null.
    /// </summary>
    public RoleCardDataItem GetDataByID(int id)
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
}
