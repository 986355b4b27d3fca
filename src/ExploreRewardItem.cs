/*
 * Shows one reward slot on an explore screen. OnRefreshItem binds an ExploreData.RewardData and
 * picks the layout by roundType. Normal uses picIcon with a detail group chosen by rewardType.
 * RoundHalf uses picIcon1 with a fixed icon for each type under the unknown overlay. Other round
 * types show only the unknown overlay. All four detail groups are hidden first, and at most one is
 * switched back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExploreRewardItem : ItemBase
{

    private Image picIcon;
    private Image picIcon1;
    private Image picUnknown;
    /// <summary>
    /// Each GroupTop object holds one layout: a time label, a number and time, a diamond label, or
    /// a level and number.
    /// </summary>
    private GameObject objTop1;
    private Text lblTop1Time;
    private GameObject objTop2;
    private Text lblTop2Time;
    private Text lblTop2Num;
    private GameObject objTop3;
    private Text lblDiamond;
    private GameObject objTop4;

    private Text lblLevel;
    private Text lblTop4Num;
    private ExploreData.RewardData data;
    protected override void InitView()
    {

        picIcon = GameTools.FindComponent<Image>(transform, "picIcon");
        picIcon1 = GameTools.FindComponent<Image>(transform, "picIcon1");
        picUnknown = GameTools.FindComponent<Image>(transform, "picUnknown");

        objTop1 = transform.Find("GroupTop1").gameObject;
        lblTop1Time = GameTools.FindComponent<Text>(transform, "GroupTop1/lblTime");

        objTop2 = transform.Find("GroupTop2").gameObject;
        lblTop2Num = GameTools.FindComponent<Text>(transform, "GroupTop2/lblNum");
        lblTop2Time = GameTools.FindComponent<Text>(transform, "GroupTop2/lblTime");

        objTop3 = transform.Find("GroupTop3").gameObject;
        lblDiamond = GameTools.FindComponent<Text>(transform, "GroupTop3/lblDiamond");


        objTop4 = transform.Find("GroupTop4").gameObject;
        lblLevel = GameTools.FindComponent<Text>(transform, "GroupTop4/lblLevel");
        lblTop4Num = GameTools.FindComponent<Text>(transform, "GroupTop4/lblNum");





    }

    protected override void RegisterEvent()
    {
        
    }

    protected override void CancelEvent()
    {
        
    }

   public ExploreData.RewardData Data
    {
        get
        {
            return data;
        }
    }

    public void OnRefreshItem(ExploreData.RewardData data)
    {
        this.data = data;
        // Normal shows only picIcon and RoundHalf only picIcon1. Every round type except Normal
        // also shows picUnknown.
        picIcon.gameObject.SetActive(data.roundType == ExploreData.RewardRoundType.Normal);
        picIcon1.gameObject.SetActive(data.roundType == ExploreData.RewardRoundType.RoundHalf);
        picUnknown.gameObject.SetActive(data.roundType != ExploreData.RewardRoundType.Normal);

        // Clears groups left on by an earlier refresh before the switch turns one back on.
        objTop1.SetActive(false);
        objTop2.SetActive(false);
        objTop3.SetActive(false);
        objTop4.SetActive(false);

        switch (data.roundType)
        {
            case ExploreData.RewardRoundType.Normal:
                switch (data.rewardType)
                {
                    case RewardType.Gold:
                        objTop1.SetActive(true);
                        // For gold, num is shown as a duration through TimeToString, not as an
                        // amount. The icon comes from the current mainland.
                        lblTop1Time.text = GameTools.TimeToString(out _, out _, out _, data.num);
                        picIcon.sprite = ResourceManager.LoadTextureByMainland("UI_Icon_Cu02");
                        break;
                    case RewardType.StrengthenItem:
                        objTop1.SetActive(true);
                        StrengthenItemDataItem strengthenItemData = Singletons<DataModuleManger>.Instance.GetDataModule<StrengthenItemDataModule>().GetDataByID(data.itemID);
                        // The shown duration comes from the strengthen item's own Time in its data
                        // module, not from num.
                        lblTop1Time.text = GameTools.TimeToString(out _, out _, out _, strengthenItemData.Data.Time);
                        picIcon.sprite = ResourceManager.LoadTexture(strengthenItemData.Data.Icon);
                        break;
                    case RewardType.Box:
                        objTop4.SetActive(true);
                        BoxItemDataItem boxItemData = Singletons<DataModuleManger>.Instance.GetDataModule<BoxItemDataModule>().GetDataByID(data.itemID);
                        // The label is fixed and the count is prefixed with "x", so num 3 shows
                        // "x3".
                        lblLevel.text = "Box";
                        lblTop4Num.text = "x" + data.num;
                        picIcon.sprite = ResourceManager.LoadTexture(boxItemData.Data.Icon);
                        break;
                    case RewardType.ScienceCoin:
                        // A science coin sets only its icon; all four groups stay hidden.
                        ItemDataItem itemData = Singletons<DataModuleManger>.Instance.GetDataModule<ItemDataModule>().GetDataByID(data.itemID);
                        picIcon.sprite = ResourceManager.LoadTexture(itemData.Data.Icon);
                        break;
                    case RewardType.Admin:
                        // An admin reward sets nothing, so picIcon keeps the sprite from an
                        // earlier refresh.
                        break;
                    case RewardType.Diamond:
                        objTop3.SetActive(true);
                        // The diamond count is shown as a maximum, so num 50 shows "Up to 50".
                        lblDiamond.text = "Up to " + data.num;
                        picIcon.sprite = ResourceManager.LoadTexture("UI_Icon_Cu01");
                        break;
                }
                break;
            case ExploreData.RewardRoundType.RoundHalf:
                // RoundHalf rewards show a fixed icon for each type and no counts or times.
                // Science coin, diamond and gold icons are loaded for the current mainland.
                switch (data.rewardType)
                {
                    case RewardType.StrengthenItem:
                        picIcon1.sprite = ResourceManager.LoadTexture("UI_Icon_daoju01_b");
                        break;
                    case RewardType.Box:
                        picIcon1.sprite = ResourceManager.LoadTexture("UI_ICON_bx1");
                        break;
                    case RewardType.ScienceCoin:
                        picIcon1.sprite = ResourceManager.LoadTextureByMainland("ScienceCoinIcon");
                        break;
                    case RewardType.Admin:
                        break;
                    case RewardType.Diamond:
                        picIcon1.sprite = ResourceManager.LoadTextureByMainland("UI_Icon_Dollar01");
                        break;
                    case RewardType.Gold:
                        picIcon1.sprite = ResourceManager.LoadTextureByMainland("UI_Icon_Cu02");
                        break;
                }
                break;
        }
    }
}
