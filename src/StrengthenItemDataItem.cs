using LocalModels.Bean;

/// <summary>
/// One income boost item.
/// </summary>
public class StrengthenItemDataItem : DataItemBase
{
    private StrengthenItem_Item data;

    // Constructor
    public StrengthenItemDataItem(StrengthenItem_Item data)
    {
        this.data = data;
    }

    public StrengthenItem_Item Data
    {
        get { return data; }
    }
}
