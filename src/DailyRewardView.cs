/*
 * Shows the daily reward list and pays the selected day's reward. OnOpen stores the server time
 * passed in, then either shows the no-network panel or fills the rows from DailyRewardDataModule,
 * selecting the row whose day is the last entry of the player's ListDailyRewardDay. The SelectItem
 * property keeps the rows' IsSelect flags and the Collect button in step. Collect runs DoReward,
 * which pays by reward type, refreshes the rows and opens a WindownBoxView describing the reward;
 * for gold and diamonds a money animation runs when that window closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class DailyRewardView : ViewBase
{
    Button btnClose;
    Transform content;
    Button btnCollect;
    GameObject groupList;
    GameObject groupLoading;
    GameObject groupNoNetWork;
    /// <summary>
    /// Row pool matched to the data list by position. Rows are hidden and refilled on each
    /// RefreshItem and are not destroyed.
    /// </summary>
    List<DailyRewardItem> listItem = new List<DailyRewardItem>();
    System.DateTime localServerTime;

    /// <summary>
    /// Backing field of SelectItem. Set it through the property so the flags and the button stay in
    /// step.
    /// </summary>
    DailyRewardItem selectItem;
    protected override void InitView()
    { 
        btnClose = GameTools.FindComponent<Button>(transform, "picMask");
        content = transform.Find("GroupBackGround/GroupList/Scroll View/Viewport/Content");
        btnCollect = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupList/btnCollect");
        groupList = transform.Find("GroupBackGround/GroupList").gameObject;
        groupLoading = transform.Find("GroupBackGround/GroupLoading").gameObject;
        groupNoNetWork = transform.Find("GroupBackGround/GroupNoNetWork").gameObject;
    }

    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
        btnCollect.onClick.AddListener(OnBtnCollectClick);
    }

    protected override void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        btnCollect.onClick.RemoveAllListeners();
    }

    public override void OnOpen(object[] value) {
        base.OnOpen(value);
        localServerTime = (System.DateTime)value[0];
        // Set before any rows are built. RefreshItem then selects a row through the property,
        // which sets the button again.
        btnCollect.interactable = SelectItem != null;
        groupList.SetActive(false);
        groupLoading.SetActive(false);
        groupNoNetWork.SetActive(false);
        // All three panels start hidden so that only one ends up shown.
        if (GameTools.CheckNetWork())
        {
            RefreshItem();
            groupList.SetActive(true);
        }
        else
        {
            groupNoNetWork.SetActive(true);
        }
    }

    /// <summary>
    /// Needs ListDailyRewardDay to hold at least one day, because its last entry is read for every
    /// row. The row with that day becomes selected.
    /// </summary>
    void RefreshItem()
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }
        List<DailyRewardDataItem> listData = Singletons<DataModuleManger>.Instance.GetDataModule<DailyRewardDataModule>().listData;
        for (int i = 0; i < listData.Count; i++)
        {
            if (i >= listItem.Count)
            {
                DailyRewardItem item = Object.Instantiate(ResourceManager.LoadItem<DailyRewardItem>("DailyRewardItem"));
                item.transform.parent = content;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.RefreshItem(listData[i]);
                listItem.Add(item);
                if (listData[i].Data.Day == Singletons<Playerinfo>.Instance.ListDailyRewardDay[Singletons<Playerinfo>.Instance.ListDailyRewardDay.Count - 1])
                {
                    SelectItem = item;
                }
            }
            else
            {
                listItem[i].gameObject.SetActive(true);
                listItem[i].RefreshItem(listData[i]);
                if (listData[i].Data.Day == Singletons<Playerinfo>.Instance.ListDailyRewardDay[Singletons<Playerinfo>.Instance.ListDailyRewardDay.Count - 1])
                {
                    SelectItem = listItem[i];
                }
            }
        }
        groupLoading.SetActive(false);
        groupList.SetActive(true);
    }
    /// <summary>
    /// Setting a row marks it and unmarks every row with a different day, and Collect is enabled
    /// only if that day is in ListDailyRewardDay. Setting null clears all marks and disables
    /// Collect.
    /// </summary>
    public DailyRewardItem SelectItem
    {
        get { return selectItem; }
        set
        {
            selectItem = value;
            if (selectItem != null)
            {
                selectItem.IsSelect = true;
                for (int i = 0; i < listItem.Count; i++)
                {
                    if (listItem[i].Data.Data.Day != selectItem.Data.Data.Day)
                        listItem[i].IsSelect = false;
                }
                btnCollect.interactable = Singletons<Playerinfo>.Instance.ListDailyRewardDay.Contains(selectItem.Data.Data.Day);
            }
            else
            {
                for (int i = 0; i < listItem.Count; i++)
                {
                    listItem[i].IsSelect = false;
                }
                btnCollect.interactable = false;
            }

        }
    }

    void OnBtnCollectClick()
    {
        if (SelectItem != null)
        {
            DoReward();
        }
    }

    /// <summary>
    /// Marks the selected reward claimed, hides the main view's daily reward button and pays
    /// according to RewardType. Gold pays Num times GetScendGoldByMine for the current mine; for
    /// example, Num 60 at 25 per second gives 1500. Diamonds, boxes, strengthen items and science
    /// coins add Num of the item, and an admin reward adds that manager to the actor its data
    /// names.
    /// </summary>
    void DoReward()
    {
        SelectItem.Data.IsReward = true;
        Singletons<ViewManager>.Instance.GetView<MainView>().btnDailyReward.gameObject.SetActive(false);

        WindownBoxView.WindowInfo info = new WindownBoxView.WindowInfo();
        info.titleName = "Reward";
        // Stays null for boxes, admins, science coins and strengthen items, so their window gets
        // no close callback.
        System.Action action = null;
        switch (SelectItem.Data.RewardType)
        {
            case RewardType.Gold:
                Singletons<Playerinfo>.Instance.Gold += SelectItem.Data.Data.Num * NumericalFormula.GetScendGoldByMine(GameTools.GetNowMine.Data.ID, true);
                info.isBigIcon = false;
                info.iconName = string.Empty;
                info.icon = ResourceManager.LoadTextureByMainland("UI_Icon_Cu02");
                info.isDes = true;
                double scendGold = SelectItem.Data.Data.Num * NumericalFormula.GetScendGoldByMine(GameTools.GetNowMine.Data.ID, true);
                info.desInfo = "Cash x" + GameTools.GoldToString(scendGold);
                action = delegate
                  {
                      Singletons<ViewManager>.Instance.OpenView<MoneyAnimationView>(CurrencyType.Gold);
                  };
                break;
            case RewardType.Diamond:
                Singletons<Playerinfo>.Instance.Diamond += SelectItem.Data.Data.Num;
                info.isBigIcon = false;
                info.iconName = "UI_Icon_Cu01";
                info.isDes = true;
                info.desInfo = "SuperCash x" + SelectItem.Data.Data.Num;
                action = delegate
                  {
                      Singletons<ViewManager>.Instance.OpenView<MoneyAnimationView>(CurrencyType.Diamond);
                  };
                break;
            case RewardType.Box:
                BoxItemDataItem boxItem = Singletons<DataModuleManger>.Instance.GetDataModule<BoxItemDataModule>().GetDataByID(SelectItem.Data.Data.RewardItemID);
                Singletons<Playerinfo>.Instance.AddBoxItem(SelectItem.Data.Data.RewardItemID, SelectItem.Data.Data.Num);
                info.isBigIcon = false;
                info.iconName = SelectItem.Data.Data.Icon;
                info.isDes = true;
                info.desInfo = boxItem.Data.Name;
                break;
            case RewardType.Admin:
                AdministratorsDataItem adminItem = Singletons<DataModuleManger>.Instance.GetDataModule<AdministratorsDataModule>().GetDataByID(SelectItem.Data.Data.RewardItemID);
                GameTools.GetNowActor<Actor>(adminItem.ActorType).AddAdministrators(0, 1, adminItem);
                info.isBigIcon = false;
                info.iconName = SelectItem.Data.Data.Icon;
                info.isDes = true;
                info.desInfo = adminItem.Data.Name;
                break;
            case RewardType.ScienceCoin:
                ItemDataItem scienceCoinItem = Singletons<DataModuleManger>.Instance.GetDataModule<ItemDataModule>().GetDataByID(SelectItem.Data.Data.RewardItemID);
                Singletons<Playerinfo>.Instance.AddScienceCoin(SelectItem.Data.Data.RewardItemID - 4002, SelectItem.Data.Data.Num);
                info.isBigIcon = false;
                info.iconName = SelectItem.Data.Data.Icon;
                info.isDes = true;
                info.desInfo = scienceCoinItem.Data.Name;
                break;
            case RewardType.StrengthenItem:
                StrengthenItemDataItem strengthItem = Singletons<DataModuleManger>.Instance.GetDataModule<StrengthenItemDataModule>().GetDataByID(SelectItem.Data.Data.RewardItemID);
                Singletons<Playerinfo>.Instance.AddStrengthenItem(SelectItem.Data.Data.RewardItemID, SelectItem.Data.Data.Num);
                info.isBigIcon = false;
                info.iconName = SelectItem.Data.Data.Icon;
                info.isDes = true;
                info.desInfo = strengthItem.Data.Name;
                break;
        }
        // Only after the switch has paid the selected row: RefreshItem selects the row for the last
        // entry of ListDailyRewardDay again. It runs after IsReward is set, so the rows show the
        // claimed state.
        RefreshItem();
        WindownBoxView window = Singletons<ViewManager>.Instance.OpenView<WindownBoxView>(info);
        window.CloseCallBack = action;
        // Clearing the selection disables Collect until a row is chosen again.
        SelectItem = null;
    }

    /// <summary>
    /// Runs after base.OnClose every time the view closes. The rate panel opens only when
    /// SDKManager allows it and the fourth-miner flag is set.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        //判断是否弹出评分框
        if (SDKManager.IsShowRate && PlayerPrefsTools.GetBool(GuideGameState.OpenFourthMiner))
        {
            // The flag is saved before the panel opens.
            PlayerPrefsTools.SetData("IsShowRatePanel",true);
            RatePanelController.ShowPanel();
        }
    }
}
