using LocalModels.Bean;

/// <summary>
/// One reset count and its ability multiplier.
/// </summary>
public class ResetGameDataItem : DataItemBase
{
    private ResetGame_Item data;

    // Constructor
    public ResetGameDataItem(ResetGame_Item data)
    {
        this.data = data;
    }

    public ResetGame_Item Data
    {
        get { return data; }
    }
}
