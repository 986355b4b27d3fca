/// <summary>
/// Manager and role card skill kinds (table values 0..3).
/// </summary>
public enum SkillType
{
    LevelUpCost = 0,
    MoveSpeed = 1,
    WorkerAbility = 2,
    WorkSpeed = 3,
}
