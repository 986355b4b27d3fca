/// <summary>
/// Base of data items; isInit stays true while the item is being built.
/// </summary>
public class DataItemBase
{
    protected bool isInit = true;

    public DataItemBase()
    {
    }
}
