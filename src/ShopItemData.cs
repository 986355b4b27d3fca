using LocalModels.Bean;

/// <summary>
/// One diamond shop row: the item sold and its price.
/// </summary>
public class ShopItemData : DataItemBase
{
    private Shop_Item data;

    // Constructor
    public ShopItemData(Shop_Item data)
    {
        this.data = data;
    }

    public Shop_Item Data
    {
        get { return data; }
    }
}
