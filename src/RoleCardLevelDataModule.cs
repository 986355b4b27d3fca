using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// Role card levels keyed by card ID, then level.
/// </summary>
public class RoleCardLevelDataModule : DataModuleBase
{
    private IList<RoleCardLevel_Item> list;

    private Dictionary<int, Dictionary<int, RoleCardLevelDataItem>> dicData = new Dictionary<int, Dictionary<int, RoleCardLevelDataItem>>();

    // Constructor
    public RoleCardLevelDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetRoleCardLevel_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            if (!dicData.ContainsKey(list[i].CardID))
            {
                dicData[list[i].CardID] = new Dictionary<int, RoleCardLevelDataItem>();
            }
            dicData[list[i].CardID][list[i].Level] = new RoleCardLevelDataItem(list[i]);
        }
    }

    /// <summary>
    /// Returns null when the card has no row for this level; RoleCard relies on that to find
    /// its top level.
    /// </summary>
    public RoleCardLevelDataItem GetDataByLevel(int cardID, int level)
    {
        if (dicData.ContainsKey(cardID) && dicData[cardID].ContainsKey(level))
        {
            return dicData[cardID][level];
        }

        return null;
    }
}
