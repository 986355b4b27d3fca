using LocalModels.Bean;

/// <summary>
/// One store price point of the paid packs.
/// </summary>
public class ShopPointDataItem : DataItemBase
{
    private ShopPoint_Item data;

    // Constructor
    public ShopPointDataItem(ShopPoint_Item data)
    {
        this.data = data;
    }

    public ShopPoint_Item Data
    {
        get { return data; }
    }
}
