/// <summary>
/// Rarity of boxes, role cards and expeditions (table values 0..3).
/// </summary>
public enum GradeType
{
    Normal = 0,
    Rare = 1,
    Epic = 2,
    Legendary = 3,
}
