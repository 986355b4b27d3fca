/// <summary>
/// What a research node changes (ScienceCoin table ActionType values 0..14).
/// </summary>
public enum ScienceCoinActionType
{
    AdmiCDTime = 0,
    AdmiLevelUpSpend = 1,
    AdmiMoveSpeed = 2,
    AdmiSkillTime = 3,
    AdmiWorkAbility = 4,
    AdmiWorkSpeed = 5,
    DoubleVideoIncome = 6,
    DoubleVideoMaxTime = 7,
    DoubleVideoTime = 8,
    HireAdminSpend = 9,
    MineIncome = 10,
    OffLineRewardGold = 11,
    RemoveObsSpend = 12,
    RemoveObsTime = 13,
    ResetGameSpend = 14,
}
