/// <summary>
/// Currency a mine is unlocked or paid with (table values 0..1).
/// </summary>
public enum CurrencyType
{
    Gold = 0,
    Diamond = 1,
}
