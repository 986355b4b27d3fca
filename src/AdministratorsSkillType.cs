/// <summary>
/// Older names of the move-speed skill, compared against SkillType values.
/// </summary>
public static class AdministratorsSkillType
{
    public const SkillType MOVE_SPEED = SkillType.MoveSpeed;

    /// <summary>
    /// 升降机工人移动速度 (elevator worker move speed).
    /// </summary>
    public const SkillType 升降机工人移动速度 = SkillType.MoveSpeed;
}
