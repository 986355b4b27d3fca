/// <summary>
/// 游戏中键值对的key值
/// </summary>
public static class GuideGameState
{
    /// <summary>
    /// 矿工第一次出去工作
    /// </summary>
    public static string IsMinerFirstWork
    {
        // Appends the current mine's ID, so each mine keeps its own flag; for example, mine 3
        // gives IsMinerFirstWork3. The other mine-suffixed keys below follow the same pattern.
        get { return "IsMinerFirstWork" + GameTools.GetNowMine.Data.ID; }
    }

    /// <summary>
    /// Builds the same key for a given mine instead of the current one, so a flag can be read or
    /// set for a mine that is not open.
    /// </summary>
    public static string GetIsMinerFirstWork(int mineID) {
        return "IsMinerFirstWork" + mineID;
    }

    /// <summary>
    /// 升降机第一次升级
    /// </summary>
    public static string IsElevatorFirstWork {
        get { return "IsElevatorFirstWork" + GameTools.GetNowMine.Data.ID; }
    }

    public static string GetIsElevatorFirstWork(int mineID) {
        return "IsElevatorFirstWork" + mineID;
    }

    /// <summary>
    /// 矿工升到5级
    /// </summary>
    public static string IsMinerLevelFive {
        // The key depends on which mine is current at the moment it is read, so a key taken before
        // switching mines still names the old mine.
        get { return "IsMinerLevelFive" + GameTools.GetNowMine.Data.ID; }
    }

    public static string GetIsMinerLevelFive(int mineID) {
        return "IsMinerLevelFive" + mineID;
    }

    /// <summary>
    /// 现有矿区管理员为3人
    /// </summary>
    public static string IsHaveThreeNowAdmin {
        get { return "IsHaveThreeNowAdmin" + GameTools.GetNowMine.Data.ID; }
    }

    public static string GetIsHaveThreeNowAdmin(int mineID) {
        return "IsHaveThreeNowAdmin" + mineID;
    }

    /// <summary>
    /// 矿工升到10级
    /// </summary>
    public static string IsMinerLevelTen {
        get { return "IsMinerLevelTen" + GameTools.GetNowMine.Data.ID; }
    }

    public static string GetIsMinerLevelTen(int mineID) {
        return "IsMinerLevelTen" + mineID;
    }

    /// <summary>
    /// 矿区开启，第2矿工，进入时的地图未开启，弹出窗口
    /// </summary>
    public static string OpenSecondMiner
    {
        // Keys from here down carry no mine ID, so one flag is shared by all mines.
        get { return "OpenSecondMiner"; }
    }

    /// <summary>
    /// 矿区开启，第3矿工，进入时的地图未开启，弹出窗口
    /// </summary>
    public static string OpenThirdMiner
    {
        get { return "OpenThirdMiner"; }
    }

    /// <summary>
    /// 矿区开启，第4矿工，进入时的地图未开启，弹出窗口
    /// </summary>
    public static string OpenFourthMiner
    {
        get { return "OpenFourthMiner"; }
    }

    /// <summary>
    /// 矿区开启，第5矿工，进入时的地图未开启，弹出窗口
    /// </summary>
    public static string OpenFiveMiner
    {
        get { return "OpenFiveMiner"; }
    }

    /// <summary>
    /// 矿区开启，第6矿工，进入时的地图未开启，弹出窗口
    /// </summary>
    public static string OpenSixMiner
    {
        get { return "OpenSixMiner"; }
    }

    /// <summary>
    /// 矿区开启，第10矿工，进入时的地图未开启，弹出窗口
    /// </summary>
    public static string OpenTenMiner
    {
        get { return "OpenTenMiner"; }
    }

    /// <summary>
    /// 新增类型的房间，可以解锁的，弹出窗口
    /// </summary>
    public static string UnlockSecondMiner
    {
        get { return "UnlockSecondMiner"; }
    }

    /// <summary>
    /// 完成岗位卡升级详情.引导
    /// </summary>
    public static string CompleteRoleCardGuide
    {
        // GuideManager sets this flag when guide 11 is closed as complete.
        get { return "CompleteRoleCardGuide"; }
    }
}
