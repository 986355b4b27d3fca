using LocalModels.Bean;

/// <summary>
/// One reset count, its ability multiplier and the cost of the next reset.
/// </summary>
public class ResetGameDataItem : DataItemBase
{
    private ResetGame_Item data;
    private double resetSpend;

    // Constructor
    public ResetGameDataItem(ResetGame_Item data)
    {
        this.data = data;
        resetSpend = double.Parse(data.ResetSpend, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Gold that a mine reset this many times pays for its next reset, before the research discount.
    /// </summary>
    public double ResetSpend
    {
        get { return resetSpend; }
    }

    public ResetGame_Item Data
    {
        get { return data; }
    }
}
