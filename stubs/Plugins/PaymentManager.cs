// Stand-in for the store billing manager (in-app purchases of the shop's paid packs and gifts).
// There is no store here: every purchase answers unpaid unless a test switches TestPaid on.
using UnityEngine;

/// <summary>
/// Buys a shop config entry. Unpaid: logs the failure and gives nothing. Paid (tests only):
/// delivers the pack's rewards, marks a gift bought, then calls the caller's onSuccess.
/// </summary>
public class PaymentManager : MonoBehaviour
{
    public static PaymentManager Instance;

    /// <summary>
    /// Set only by a test's own call; when true every purchase succeeds.
    /// </summary>
    public static bool TestPaid;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The caller (GiftInfoView) only closes its view in onSuccess, so the delivery is done here.
    /// </summary>
    public void BuyShopItem(int shopConfigId, System.Action onSuccess)
    {
        if (!TestPaid)
        {
            Debug.Log("[Billing] Purchase of shop config " + shopConfigId + " failed: no store, unpaid.");
            return;
        }
        Debug.Log("[Billing] Purchase of shop config " + shopConfigId + " paid (test).");
        Playerinfo player = Singletons<Playerinfo>.Instance;
        ShopConfigDataItem data = Singletons<DataModuleManger>.Instance.GetDataModule<ShopConfigModule>().GetConfigDataByID(shopConfigId);
        for (int i = 0; i < data.listReward.Count; i++)
        {
            int num = data.listReward[i].num;
            int itemId = data.listReward[i].itemId;
            switch (data.listReward[i].rewardType)
            {
                case RewardType.Gold:
                    // Gold is counted in seconds of the current mine's income, as GiftInfoView shows it.
                    player.Gold += num * NumericalFormula.GetScendGoldByMine(GameTools.GetNowMine.Data.ID, true);
                    break;
                case RewardType.Diamond:
                    player.Diamond += num;
                    break;
                case RewardType.Box:
                    player.AddBoxItem(itemId, num);
                    break;
                case RewardType.ScienceCoin:
                    player.AddScienceCoin(itemId - 4002, num);
                    break;
                case RewardType.StrengthenItem:
                    player.AddStrengthenItem(itemId, num);
                    break;
            }
        }
        // Configs 7, 8 and 9 are the one-time gifts that ShopView hides once bought.
        switch (shopConfigId)
        {
            case 7:
                player.IsBuyLimitedTimeGiftTime = true;
                break;
            case 8:
                player.IsBuyDiamondGift = true;
                break;
            case 9:
                player.IsBuyStrengthenItemGift = true;
                break;
        }
        if (onSuccess != null)
        {
            onSuccess();
        }
    }
}
