/*
 * Reads all Shop table rows once at construction and files each under its ShopType; a section's
 * list is created with its first row, so a type that has no rows has no key in dicShopItem.
 */
using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// The diamond shop rows grouped by section, in table order.
/// </summary>
public class ShopDataModule : DataModuleBase
{
    private IList<Shop_Item> list;

    public Dictionary<ShopType, List<ShopItemData>> dicShopItem = new Dictionary<ShopType, List<ShopItemData>>();

    // Constructor
    public ShopDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetShop_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            // The table value is cast without a range check, so an unlisted number still gets its
            // own key.
            ShopType type = (ShopType)list[i].ShopType;
            if (!dicShopItem.ContainsKey(type))
            {
                dicShopItem[type] = new List<ShopItemData>();
            }
            dicShopItem[type].Add(new ShopItemData(list[i]));
        }
    }
}
