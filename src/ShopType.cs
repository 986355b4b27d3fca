/// <summary>
/// Section of a diamond shop row (Shop table values).
/// </summary>
public enum ShopType
{
    StrengthenItem = 0,
    BoxItem = 1,
}
