/// <summary>
/// Base of every data module that DataModuleManger holds.
/// </summary>
public class DataModuleBase
{
    public DataModuleBase()
    {
    }
}
