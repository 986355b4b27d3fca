using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// Research node levels keyed by node ID, then level (0 is the locked state).
/// </summary>
public class ScienceCoinDataModule : DataModuleBase
{
    private IList<ScienceCoin_Item> list;

    public Dictionary<int, Dictionary<int, ScienceCoinDataItem>> dicData = new Dictionary<int, Dictionary<int, ScienceCoinDataItem>>();

    // Constructor
    public ScienceCoinDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetScienceCoin_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            if (!dicData.ContainsKey(list[i].ID))
            {
                dicData[list[i].ID] = new Dictionary<int, ScienceCoinDataItem>();
            }
            dicData[list[i].ID][list[i].Level] = new ScienceCoinDataItem(list[i]);
        }
    }

    /// <summary>
    /// All levels of one node, or null for an unknown ID.
    /// </summary>
    public Dictionary<int, ScienceCoinDataItem> GetDataListByID(int id)
    {
        if (dicData.ContainsKey(id))
        {
            return dicData[id];
        }

        return null;
    }
}
