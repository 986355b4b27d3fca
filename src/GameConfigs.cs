using System.Collections.Generic;

/// <summary>
/// Fixed game settings: timings, cost tables, names, colours and icon names.
/// </summary>
public static class GameConfigs
{
    /// <summary>
    /// Seconds of one dig/carry work cycle.
    /// </summary>
    public const float WorkTime = 2f;

    public const string Tip_NoGold = "Not enough gold";

    public const string Tip_LackOfDiamonds = "Not enough diamonds";

    /// <summary>
    /// Cost factor per mainland ID. 0 is the mainland of actors not yet placed on one.
    /// </summary>
    public static readonly Dictionary<int, double> DicMainlandUnlockSpend = new Dictionary<int, double>
    {
        { 0, 1 },
        { 1, 1 },
        { 2, 1.5 },
        { 3, 2.25 },
    };

    /// <summary>
    /// Manager hire cost by the number already hired. Past the last entry the cost keeps rising
    /// (NumericalFormula.GetCreateAdminSpend).
    /// </summary>
    public static readonly Dictionary<ActorType, Dictionary<int, double>> DicCreateAdminSpend = new Dictionary<ActorType, Dictionary<int, double>>
    {
        { ActorType.MiningArea, new Dictionary<int, double> { { 0, 100 }, { 1, 1000 }, { 2, 5000 } } },
        { ActorType.ElevatorWorker, new Dictionary<int, double> { { 0, 200 }, { 1, 2000 }, { 2, 16000 } } },
        { ActorType.WarehouseWorker, new Dictionary<int, double> { { 0, 300 }, { 1, 3000 }, { 2, 24000 } } },
    };

    public static readonly Dictionary<SkillType, string> DicAdminSkillIcon = new Dictionary<SkillType, string>
    {
        { SkillType.LevelUpCost, "UI_Icon_Skill01" },
        { SkillType.WorkSpeed, "UI_Icon_Skill02" },
        { SkillType.MoveSpeed, "UI_Icon_Skill03" },
        { SkillType.WorkerAbility, "UI_Icon_Skill04" },
    };

    public static readonly Dictionary<AdminLevel, string> DicAdminLevelName = new Dictionary<AdminLevel, string>
    {
        { AdminLevel.Normal, "Normal" },
        { AdminLevel.Rare, "Rare" },
        { AdminLevel.Epic, "Epic" },
        { AdminLevel.Legendary, "Legendary" },
    };

    /// <summary>
    /// Label colour per manager rank, as "RRGGBBAA" for GameTools.HexToColor.
    /// </summary>
    public static readonly Dictionary<AdminLevel, string> DicAdminLevelColor = new Dictionary<AdminLevel, string>
    {
        { AdminLevel.Normal, "FFFFFFFF" },
        { AdminLevel.Rare, "4FA8FFFF" },
        { AdminLevel.Epic, "B45CFFFF" },
        { AdminLevel.Legendary, "FFA41CFF" },
    };

    public static readonly Dictionary<ActorType, string> DicActorName = new Dictionary<ActorType, string>
    {
        { ActorType.MiningArea, "Miner" },
        { ActorType.ElevatorWorker, "Elevator" },
        { ActorType.WarehouseWorker, "Warehouse" },
    };

    /// <summary>
    /// Head icon per worker kind, shown when no role card is selected.
    /// </summary>
    public static readonly Dictionary<ActorType, string> DicActorIcon = new Dictionary<ActorType, string>
    {
        { ActorType.MiningArea, "UI_Icon_Miner" },
        { ActorType.ElevatorWorker, "UI_Icon_Elevator" },
        { ActorType.WarehouseWorker, "UI_Icon_Warehouse" },
    };

    /// <summary>
    /// Card background name per grade; callers append "a" or "b".
    /// </summary>
    public static readonly Dictionary<GradeType, string> DicBgImageName = new Dictionary<GradeType, string>
    {
        { GradeType.Normal, "UI_Card_Normal" },
        { GradeType.Rare, "UI_Card_Rare" },
        { GradeType.Epic, "UI_Card_Epic" },
        { GradeType.Legendary, "UI_Card_Legendary" },
    };

    /// <summary>
    /// Science coin name per mainland ID (item ID - 4002).
    /// </summary>
    public static readonly Dictionary<int, string> DicScienceCoinName = new Dictionary<int, string>
    {
        { 1, "Science Coin I" },
        { 2, "Science Coin II" },
        { 3, "Science Coin III" },
    };

    /// <summary>
    /// Boost item icon per income multiple (StrengthenItem Multiple).
    /// </summary>
    public static readonly Dictionary<int, string> DicStrengthenItemIcon = new Dictionary<int, string>
    {
        { 2, "UI_Icon_Strengthen2" },
        { 3, "UI_Icon_Strengthen3" },
        { 5, "UI_Icon_Strengthen5" },
        { 10, "UI_Icon_Strengthen10" },
    };
}
