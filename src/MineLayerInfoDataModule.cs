/*
 * Indexes mine-layer rows by Layer, where a later row with the same layer replaces an earlier one.
 * GetDataByLayer returns null for layers that have no row.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class MineLayerInfoDataModule : DataModuleBase
{
    private IList<MineLayerInfo_Item> list;

    public Dictionary<int,MineLayerInfoDataItem> dicData = new Dictionary<int, MineLayerInfoDataItem>();

    // Constructor
    public MineLayerInfoDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetMineLayerInfo_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            MineLayerInfoDataItem data = new MineLayerInfoDataItem(list[i]);
            dicData[data.Data.Layer] = data;
        }
    }
    #region Get
    public MineLayerInfoDataItem GetDataByLayer(int layer)
    {
        if (dicData.ContainsKey(layer))
        {
            return dicData[layer];
        }

        return null;
    }
    #endregion
}
