/// <summary>
/// Manager rank (Administrators table values 0..3); a higher value is a better manager.
/// </summary>
public enum AdminLevel
{
    Normal = 0,
    Rare = 1,
    Epic = 2,
    Legendary = 3,
}
