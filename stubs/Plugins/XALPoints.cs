// Stand-in for the ad SDK's placement list: the rewarded-video trigger names the game passes to
// SDKManager.ShowRewardAd and gets back in "OnViewVideoCallBack".

/// <summary>
/// Rewarded-video placements.
/// </summary>
public class XALPoints
{
    public enum ADTrigger
    {
        Defalut,
        BoxItem,
        DoubleUp,
        SellAdmin,
        UnlockMineLayer,
        MapCollect,
        MapDoubleUp,
        OffLine,
    }
}
