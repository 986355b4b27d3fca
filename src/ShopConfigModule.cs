using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// The paid packs (diamond packs below ID 7, gifts 7, 8 and 9) and their store price points.
/// </summary>
public class ShopConfigModule : DataModuleBase
{
    public List<ShopConfigDataItem> listShopConfigData = new List<ShopConfigDataItem>();

    private List<ShopPointDataItem> listShopPointData = new List<ShopPointDataItem>();

    // Constructor
    public ShopConfigModule()
    {
        IList<ShopConfig_Item> configs = Singletons<DataModuleManger>.Instance.localModelManager.GetShopConfig_ItemModelInstance().GetAllElements();
        for (int i = 0; i < configs.Count; i++)
        {
            listShopConfigData.Add(new ShopConfigDataItem(configs[i]));
        }

        IList<ShopPoint_Item> points = Singletons<DataModuleManger>.Instance.localModelManager.GetShopPoint_ItemModelInstance().GetAllElements();
        for (int i = 0; i < points.Count; i++)
        {
            listShopPointData.Add(new ShopPointDataItem(points[i]));
        }
    }

    /// <summary>
    /// Returns the pack with this ID, or null.
    /// </summary>
    public ShopConfigDataItem GetConfigDataByID(int id)
    {
        for (int i = 0; i < listShopConfigData.Count; i++)
        {
            if (listShopConfigData[i].Data.ID == id)
            {
                return listShopConfigData[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the price point with this ID, or null.
    /// </summary>
    public ShopPointDataItem GetPointDataByID(int id)
    {
        for (int i = 0; i < listShopPointData.Count; i++)
        {
            if (listShopPointData[i].Data.ID == id)
            {
                return listShopPointData[i];
            }
        }

        return null;
    }
}
