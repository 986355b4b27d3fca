/*
 * Holds one item-table row and exposes it unchanged through Data.
 */
using LocalModels.Bean;

public class ItemDataItem
{
    private Item_Item data;
    
	// Constructor
    public ItemDataItem(Item_Item data)
	{
	    this.data = data;
	}

    public Item_Item Data
    {
        get { return data; }
    }
}
