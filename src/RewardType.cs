/// <summary>
/// Kind of a reward in daily rewards, expeditions and shop packs (table values 0..5).
/// </summary>
public enum RewardType
{
    Gold = 0,
    Diamond = 1,
    Box = 2,
    Admin = 3,
    ScienceCoin = 4,
    StrengthenItem = 5,
}
