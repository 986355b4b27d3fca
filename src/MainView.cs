using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main screen of the current mine: one MineItem per unlocked shaft, the elevator and
/// warehouse panels, the next shaft's unlock panel, the gold and diamond labels and the menu.
/// Opened once in scene 1 and never closed.
/// </summary>
public class MainView : ViewBase
{
    public GroupElevator groupElevator;
    public GroupWarehouse groupWarehouse;
    public GroupObsItem groupObs;
    public Button btnDailyReward;
    public Button btnDiamondGift;

    private Canvas canvas;
    private Transform groupMine;
    private GameObject objObsEffect;
    private Text lblGold;
    private Text lblDiamond;
    private Button btnShop;
    private Button btnExplore;
    private Button btnScienceCoin;
    private Button btnMap;
    private Button btnMineOver;
    private Button btnSetting;
    private Button btnDouble;
    private Button btnGift;

    private List<MineItem> listMineItem = new List<MineItem>();

    /// <summary>
    /// The canvas the view sits in; workers and managers sort their spines against it.
    /// </summary>
    public Canvas Canvas
    {
        get
        {
            if (canvas == null)
            {
                canvas = GetComponentInParent<Canvas>();
            }
            return canvas;
        }
    }

    /// <summary>
    /// Today's date as the key part used by the daily gifts, e.g. "20240131".
    /// </summary>
    private static string Today
    {
        get { return DateTime.Now.ToString("yyyyMMdd"); }
    }

    protected override void InitView()
    {
        // The shaft rows, the elevator, the warehouse and their panels share one content, so the
        // elevator's y (layer n at -300n-80) matches the rows.
        groupMine = transform.Find("GroupMine");
        groupElevator = GameTools.FindComponent<GroupElevator>(transform, "GroupMine/GroupElevator");
        groupWarehouse = GameTools.FindComponent<GroupWarehouse>(transform, "GroupMine/GroupWarehouse");
        groupObs = GameTools.FindComponent<GroupObsItem>(transform, "GroupMine/GroupObsItem");
        objObsEffect = GameTools.FindComponent<AnimationClose>(transform, "GroupMine/objObsEffect").gameObject;
        objObsEffect.SetActive(false);

        lblGold = GameTools.FindComponent<Text>(transform, "GroupTop/lblGold");
        lblDiamond = GameTools.FindComponent<Text>(transform, "GroupTop/lblDiamond");
        btnSetting = GameTools.FindComponent<Button>(transform, "GroupTop/btnSetting");
        btnDouble = GameTools.FindComponent<Button>(transform, "GroupTop/btnDouble");
        btnGift = GameTools.FindComponent<Button>(transform, "GroupTop/btnGift");
        btnDailyReward = GameTools.FindComponent<Button>(transform, "GroupTop/btnDailyReward");
        btnDiamondGift = GameTools.FindComponent<Button>(transform, "GroupTop/btnDiamondGift");

        btnShop = GameTools.FindComponent<Button>(transform, "GroupBottom/btnShop");
        btnExplore = GameTools.FindComponent<Button>(transform, "GroupBottom/btnExplore");
        btnScienceCoin = GameTools.FindComponent<Button>(transform, "GroupBottom/btnScienceCoin");
        btnMap = GameTools.FindComponent<Button>(transform, "GroupBottom/btnMap");
        btnMineOver = GameTools.FindComponent<Button>(transform, "GroupBottom/btnMineOver");
    }

    protected override void RegisterEvent()
    {
        btnShop.onClick.AddListener(OnBtnShopClick);
        btnExplore.onClick.AddListener(OnBtnExploreClick);
        btnScienceCoin.onClick.AddListener(OnBtnScienceCoinClick);
        btnMap.onClick.AddListener(OnBtnMapClick);
        btnMineOver.onClick.AddListener(OnBtnMineOverClick);
        btnSetting.onClick.AddListener(OnBtnSettingClick);
        btnDouble.onClick.AddListener(OnBtnDoubleClick);
        btnGift.onClick.AddListener(OnBtnGiftClick);
        btnDailyReward.onClick.AddListener(OnBtnDailyRewardClick);
        btnDiamondGift.onClick.AddListener(OnBtnDiamondGiftClick);
        EventDispatcher.Instance.AddListenerTrigger("OnGoldChange", OnGoldChange);
        EventDispatcher.Instance.AddListenerTrigger("OnDiamondChange", OnDiamondChange);
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
    }

    protected override void CancelEvent()
    {
        btnShop.onClick.RemoveAllListeners();
        btnExplore.onClick.RemoveAllListeners();
        btnScienceCoin.onClick.RemoveAllListeners();
        btnMap.onClick.RemoveAllListeners();
        btnMineOver.onClick.RemoveAllListeners();
        btnSetting.onClick.RemoveAllListeners();
        btnDouble.onClick.RemoveAllListeners();
        btnGift.onClick.RemoveAllListeners();
        btnDailyReward.onClick.RemoveAllListeners();
        btnDiamondGift.onClick.RemoveAllListeners();
        EventDispatcher.Instance.RemoveListenerTrigger("OnGoldChange", OnGoldChange);
        EventDispatcher.Instance.RemoveListenerTrigger("OnDiamondChange", OnDiamondChange);
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
    }

    public override void OnOpen(params object[] value)
    {
        base.OnOpen(value);
        RefreshMineItem();
        OnGoldChange(null);
        OnDiamondChange(null);
        AddDailyRewardDay();
        RefreshMenuButtons();
        CheckOfflineReward();
        // Gesture.Start on ScienceCoinView's map reads the MapView size, so MapView is cached
        // (built and closed) before anything else can open.
        Singletons<ViewManager>.Instance.OpenView<MapView>().OnClose();
        // Guide 1 is the gold unlock of the first shaft; it ends in GroupObsItem.
        GuideManager.instance.StartGuide(1, true);
    }

    /// <summary>
    /// Row of an unlocked shaft; layers 1..NowLayerCount always have one.
    /// </summary>
    public MineItem GetMineItemByLayer(int layer)
    {
        return layer >= 1 && layer <= listMineItem.Count ? listMineItem[layer - 1] : null;
    }

    /// <summary>
    /// Offers the gold earned while away from this mine.
    /// </summary>
    public void CheckOfflineReward()
    {
        if (OffLineRewardView.GetOffLineGold() > 0)
        {
            Singletons<ViewManager>.Instance.OpenView<OffLineRewardView>();
        }
    }

    /// <summary>
    /// Stops every worker before the scene is cleared.
    /// </summary>
    public void StopWork()
    {
        for (int i = 0; i < listMineItem.Count; i++)
        {
            listMineItem[i].StopWork();
        }
        groupWarehouse.StopWork();
        groupElevator.StopWork();
    }

    /// <summary>
    /// Plays the one-shot effect on the shaft being opened; AnimationClose hides it again.
    /// </summary>
    public void ShowObsEffect()
    {
        objObsEffect.transform.localPosition = groupObs.transform.localPosition;
        objObsEffect.SetActive(false);
        objObsEffect.SetActive(true);
    }

    /// <summary>
    /// Sets NowLayerCount to the unlocked shafts, adds their missing rows and moves the unlock
    /// panel to the next layer (hidden past the last one).
    /// </summary>
    public void RefreshMineItem()
    {
        MiningArea miningArea = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea);
        int count = miningArea.ListMiner.FindAll(m => m.MineLockType == MineLockType.Unlock).Count;
        if (GameTools.GetNowMine.NowLayerCount != count)
        {
            GameTools.GetNowMine.NowLayerCount = count;
        }

        for (int layer = listMineItem.Count + 1; layer <= count; layer++)
        {
            MineItem item = Instantiate(ResourceManager.LoadItem<MineItem>("MineItem"));
            item.name = "MineItem" + layer;
            item.transform.SetParent(groupMine);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(0, GetLayerY(layer), 0);
            item.RefreshItem(miningArea.GetMinerByLayer(layer));
            listMineItem.Add(item);
        }
        // Only the deepest row shows the end of the elevator shaft.
        for (int i = 0; i < listMineItem.Count; i++)
        {
            listMineItem[i].picElevatorEnd.SetActive(i == listMineItem.Count - 1);
        }

        MineLayerInfoDataItem next = Singletons<DataModuleManger>.Instance.GetDataModule<MineLayerInfoDataModule>().GetDataByLayer(count + 1);
        if (next != null && miningArea.GetMinerByLayer(count + 1) != null)
        {
            groupObs.transform.localPosition = new Vector3(0, GetLayerY(count + 1), 0);
            groupObs.OnOpen(next);
        }
        else
        {
            groupObs.OnClose();
        }
    }

    /// <summary>
    /// Row height is 300: layer 1 at -380, layer 2 at -680 (the elevator's stops).
    /// </summary>
    private static float GetLayerY(int layer)
    {
        return layer * -300 - 80;
    }

    /// <summary>
    /// On the first open of a calendar day the next reward day is added to ListDailyRewardDay
    /// (1, 2, ...); after the last table day the claims are cleared and it starts again at 1.
    /// </summary>
    private void AddDailyRewardDay()
    {
        if (PlayerPrefsTools.GetString("DailyRewardDate", string.Empty) == Today)
        {
            return;
        }
        PlayerPrefsTools.SetData("DailyRewardDate", Today);
        Playerinfo playerinfo = Singletons<Playerinfo>.Instance;
        DailyRewardDataModule module = Singletons<DataModuleManger>.Instance.GetDataModule<DailyRewardDataModule>();
        int day = playerinfo.ListDailyRewardDay.Count == 0 ? 1 : playerinfo.ListDailyRewardDay[playerinfo.ListDailyRewardDay.Count - 1] + 1;
        if (module.GetDataByDay(day) == null)
        {
            for (int i = 0; i < module.listData.Count; i++)
            {
                module.listData[i].IsReward = false;
            }
            playerinfo.ListDailyRewardDay.Clear();
            day = 1;
        }
        playerinfo.ListDailyRewardDay.Add(day);
        playerinfo.SaveDailyRewardDay();
    }

    /// <summary>
    /// Shows the daily reward while today's is unclaimed, the diamond gift while today's
    /// delivery is due, and the limited-time gift while it can still be bought.
    /// </summary>
    private void RefreshMenuButtons()
    {
        Playerinfo playerinfo = Singletons<Playerinfo>.Instance;
        DailyRewardDataItem reward = playerinfo.ListDailyRewardDay.Count == 0 ? null
            : Singletons<DataModuleManger>.Instance.GetDataModule<DailyRewardDataModule>().GetDataByDay(playerinfo.ListDailyRewardDay[playerinfo.ListDailyRewardDay.Count - 1]);
        btnDailyReward.gameObject.SetActive(reward != null && !reward.IsReward);
        btnDiamondGift.gameObject.SetActive(playerinfo.IsBuyDiamondGift && PlayerPrefsTools.GetInt("DiamondGiftDay", 0) < 30
            && !PlayerPrefsTools.HasKey("ToDayDiamondGiftDay" + Today));
        btnGift.gameObject.SetActive(!playerinfo.IsBuyLimitedTimeGiftTime && PlayerPrefsTools.GetBool(GuideGameState.OpenThirdMiner)
            && playerinfo.LimitedTimeGiftTime > 0);
    }

    private void OnGoldChange(object value)
    {
        lblGold.text = GameTools.GoldToString(Singletons<Playerinfo>.Instance.Gold);
    }

    private void OnDiamondChange(object value)
    {
        lblDiamond.text = Singletons<Playerinfo>.Instance.Diamond.ToString();
    }

    private void OnGameTimer(object value)
    {
        RefreshMenuButtons();
    }

    private void OnBtnShopClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<ShopView>();
    }

    private void OnBtnExploreClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<ExploreView>();
    }

    private void OnBtnScienceCoinClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<ScienceCoinView>();
    }

    private void OnBtnMapClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<MapView>();
    }

    private void OnBtnMineOverClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<MineOverView>();
    }

    private void OnBtnSettingClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<SettingView>();
    }

    private void OnBtnDoubleClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<DoubleView>();
    }

    private void OnBtnGiftClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<GiftInfoView>(7);
    }

    private void OnBtnDailyRewardClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<DailyRewardView>(DateTime.Now);
    }

    private void OnBtnDiamondGiftClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<DailyDiamondView>(Today);
    }
}
