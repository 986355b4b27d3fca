/*
 * Screen where players spend three kinds of science coin to unlock and level research items, buy
 * missing coins with diamonds, reset all research, and pay gold once to open the whole system.
 * InitView looks up every widget by hierarchy path and RegisterEvent wires the buttons. OnOpen
 * then subscribes to data-change events, fills the coin labels and items, and decides whether the
 * lock panel shows. Picking an item through SelectItem fills the detail panel and slides it up;
 * its button runs OnUnlock. When coins fall short, OnUnlock opens the buy dialog, and a purchase
 * adds the gap and calls OnUnlock again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class ScienceCoinView : ViewBase
{
    /// <summary>
    /// Counters for coin kinds 1, 2 and 3; OnOpen and OnScienceCoinChange write GetScienceCoin(1),
    /// (2) and (3) into them.
    /// </summary>
    private Text lblScienceCoin1Value;
    private Text lblScienceCoin2Value;
    private Text lblScienceCoin3Value;
    private Button btnClose;
    private Button btnReset;
    /// <summary>
    /// Slides the detail panel between its resting position and 308 units higher; SelectItem plays
    /// it forward or in reverse.
    /// </summary>
    private TweenPosition twnPosBottom;
    private Image picSelectItemIconBg;
    private Image picSelectItemIcon;
    private Image picSelectItemLevelBg;
    private Text lblSelectItemLevel;
    private Text lblSelectItemDes;
    private Text lblNextLevel;
    private Button btnUnlock;
    private Text lblUnlockText;
    private Text lblUnlockSpend;
    private Image picSpendIcon;
    private GameObject objStart;
    private GameObject groupReset;
    private Button btnCloseReset;
    private Text lblDiamondValue;
    private Text lblResetDes;
    private Button btnResetYse;
    private Button btnCloseBottom;
    /// <summary>
    /// Every ScienceCoinItem under GroupScienceCoin/ScienceCoin, gathered once in InitView;
    /// RefreshItem, SelectItem and OnScienceCoinUnlock walk it.
    /// </summary>
    private ScienceCoinItem[] listItem;
    private GameObject groupBuy;
    private Button btnCloseBuy;
    private Text lblBuyDiamondValue;
    private Text lblBuyCount;
    private Image picBuyIcon;
    private Button btnBuy;
    private Text lblPrice;
    private GameObject groupLock;
    private Button btnUnlockSystem;
    private Button btnAddScienceCoin1;
    private Button btnAddScienceCoin2;
    private Button btnAddScienceCoin3;
    private Text lblUnlockSystemGoldSpend;
    /// <summary>
    /// Backing field of SelectItem; null while no detail panel is shown. OnUnlock and OnBtnBuyClick
    /// act on the item it holds.
    /// </summary>
    private ScienceCoinItem selectItem;
    /// <summary>
    /// Coins missing for the selected item's next step. OnUnlock sets it before showing the buy
    /// dialog, and OnBtnBuyClick reads it to charge 200 diamonds per coin.
    /// </summary>
    private int buyCount;
    /// <summary>
    /// Five star images in the detail panel; RefreshSelectItem fills them so that each star stands
    /// for two levels.
    /// </summary>
    private Image[] picSelectItemSart = new Image[5];

    /// <summary>
    /// Lookups are by fixed hierarchy path, so renaming or moving a child in the prefab breaks the
    /// matching line here.
    /// </summary>
    protected override void InitView()
    {
        lblScienceCoin1Value = GameTools.FindComponent<Text>(transform, "GroupTop/GroupScienceCoin1/picBg/lblValue");
        lblScienceCoin2Value = GameTools.FindComponent<Text>(transform, "GroupTop/GroupScienceCoin2/picBg/lblValue");
        lblScienceCoin3Value = GameTools.FindComponent<Text>(transform, "GroupTop/GroupScienceCoin3/picBg/lblValue");
        btnAddScienceCoin1 = GameTools.FindComponent<Button>(transform, "GroupTop/GroupScienceCoin1/btnAdd");
        btnAddScienceCoin2 = GameTools.FindComponent<Button>(transform, "GroupTop/GroupScienceCoin2/btnAdd");
        btnAddScienceCoin3 = GameTools.FindComponent<Button>(transform, "GroupTop/GroupScienceCoin3/btnAdd");
        btnClose = GameTools.FindComponent<Button>(transform, "btnClose");
        btnReset = GameTools.FindComponent<Button>(transform, "GroupTop/btnReset");
        twnPosBottom = GameTools.FindComponent<TweenPosition>(transform, "GroupBottom");
        picSelectItemIconBg = GameTools.FindComponent<Image>(transform, "GroupBottom/ScienceCoinItem/picBg");
        picSelectItemIcon = GameTools.FindComponent<Image>(transform, "GroupBottom/ScienceCoinItem/picIcon");
        picSelectItemLevelBg = GameTools.FindComponent<Image>(transform, "GroupBottom/ScienceCoinItem/picLevelBg");
        lblSelectItemLevel = GameTools.FindComponent<Text>(transform, "GroupBottom/ScienceCoinItem/picLevelBg/lblLevel");
        lblSelectItemDes = GameTools.FindComponent<Text>(transform, "GroupBottom/lblDes");
        lblNextLevel = GameTools.FindComponent<Text>(transform, "GroupBottom/lblNextLevel");
        btnUnlock = GameTools.FindComponent<Button>(transform, "GroupBottom/btnUnlock");
        lblUnlockText = GameTools.FindComponent<Text>(transform, "GroupBottom/btnUnlock/lblUnlock");
        lblUnlockSpend = GameTools.FindComponent<Text>(transform, "GroupBottom/btnUnlock/lblSpend");
        picSpendIcon = GameTools.FindComponent<Image>(transform, "GroupBottom/btnUnlock/lblSpend/picIcon");
        btnCloseBottom = GameTools.FindComponent<Button>(transform, "GroupScienceCoin/ScienceCoin/picBg");
        objStart = transform.Find("GroupBottom/ScienceCoinItem/GroupStart").gameObject;
        // Star images sit under objStart1 to objStart5, matching the array's five slots, so the
        // loop bound and the prefab children must agree.
        for (int i = 0; i < picSelectItemSart.Length; i++)
        {
            picSelectItemSart[i] = GameTools.FindComponent<Image>(objStart.transform, "objStart" + (i + 1) + "/picStart");
        }
        // The tween's start is taken from wherever the panel sits in the prefab, so it begins
        // there and rises 308 units when played forward; z is forced to 0 on the raised end.
        Vector3 bottomPosition = twnPosBottom.transform.localPosition;
        twnPosBottom.from = bottomPosition;
        twnPosBottom.to = new Vector3(bottomPosition.x, bottomPosition.y + 308f, 0f);
        listItem = transform.Find("GroupScienceCoin/ScienceCoin").GetComponentsInChildren<ScienceCoinItem>();
        groupReset = transform.Find("GroupReset").gameObject;
        btnCloseReset = GameTools.FindComponent<Button>(transform, "GroupReset/picMask");
        lblDiamondValue = GameTools.FindComponent<Text>(transform, "GroupReset/GroupInfo/GroupDiamond/picBg/lblValue");
        lblResetDes = GameTools.FindComponent<Text>(transform, "GroupReset/GroupInfo/lblDes");
        btnResetYse = GameTools.FindComponent<Button>(transform, "GroupReset/GroupInfo/btnYes");
        groupBuy = transform.Find("GroupBuy").gameObject;
        btnCloseBuy = GameTools.FindComponent<Button>(transform, "GroupBuy/picMask");
        lblBuyDiamondValue = GameTools.FindComponent<Text>(transform, "GroupBuy/GroupInfo/GroupDiamond/picBg/lblValue");
        lblBuyCount = GameTools.FindComponent<Text>(transform, "GroupBuy/GroupInfo/lblBuyCount");
        picBuyIcon = GameTools.FindComponent<Image>(transform, "GroupBuy/GroupInfo/lblBuyCount/picIcon");
        btnBuy = GameTools.FindComponent<Button>(transform, "GroupBuy/GroupInfo/btnBuy");
        lblPrice = GameTools.FindComponent<Text>(transform, "GroupBuy/GroupInfo/btnBuy/lblPrice");
        // The reset and buy dialogs start hidden; their buttons show them.
        groupReset.SetActive(false);
        groupBuy.SetActive(false);
        // Hands the Gesture on the item container to ViewManager, so it can be reached from
        // outside this view.
        Singletons<ViewManager>.Instance.ScienceCoin = GameTools.FindComponent<Gesture>(transform, "GroupScienceCoin/ScienceCoin");
        groupLock = transform.Find("GroupLock").gameObject;
        btnUnlockSystem = GameTools.FindComponent<Button>(transform, "GroupLock/btnUnlock");
        lblUnlockSystemGoldSpend = GameTools.FindComponent<Text>(transform, "GroupLock/Image (1)/Text");
    }

    /// <summary>
    /// Each button gets one listener here, and CancelEvent clears them. All three add buttons share
    /// a handler, so they behave the same whatever coin kind they sit beside.
    /// </summary>
    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
        btnReset.onClick.AddListener(OnBtnResetClick);
        btnUnlock.onClick.AddListener(OnBtnUnlockClick);
        btnResetYse.onClick.AddListener(OnBtnResetYesClick);
        btnCloseReset.onClick.AddListener(OnBtnResetCloseClick);
        btnCloseBottom.onClick.AddListener(OnBtnCloseBottomClick);
        btnCloseBuy.onClick.AddListener(OnBtnCloseBuyClick);
        btnBuy.onClick.AddListener(OnBtnBuyClick);
        btnUnlockSystem.onClick.AddListener(OnBtnUnlockSystemClick);
        btnAddScienceCoin1.onClick.AddListener(OnBtnAddScienceCoinClick);
        btnAddScienceCoin2.onClick.AddListener(OnBtnAddScienceCoinClick);
        btnAddScienceCoin3.onClick.AddListener(OnBtnAddScienceCoinClick);
    }

    /// <summary>
    /// RemoveAllListeners drops every runtime listener on these buttons, not only the ones
    /// RegisterEvent added.
    /// </summary>
    protected override void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        btnReset.onClick.RemoveAllListeners();
        btnUnlock.onClick.RemoveAllListeners();
        btnResetYse.onClick.RemoveAllListeners();
        btnCloseReset.onClick.RemoveAllListeners();
        btnCloseBottom.onClick.RemoveAllListeners();
        btnCloseBuy.onClick.RemoveAllListeners();
        btnBuy.onClick.RemoveAllListeners();
        btnUnlockSystem.onClick.RemoveAllListeners();
        btnAddScienceCoin1.onClick.RemoveAllListeners();
        btnAddScienceCoin2.onClick.RemoveAllListeners();
        btnAddScienceCoin3.onClick.RemoveAllListeners();
    }

    public override void OnOpen(object[] value)
    {
        base.OnOpen(value);
        // Five subscriptions are made each time the view opens; OnClose removes the same five.
        EventDispatcher.Instance.AddListenerTrigger("OnDiamondChange", OnDiamondChange);
        EventDispatcher.Instance.AddListenerTrigger("OnGoldChange", OnGoldChange);
        EventDispatcher.Instance.AddListenerTrigger("OnScienceCoinChange", OnScienceCoinChange);
        EventDispatcher.Instance.AddListenerTrigger("OnScienceCoinUnlock", OnScienceCoinUnlock);
        EventDispatcher.Instance.AddListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
        lblScienceCoin1Value.text = Singletons<Playerinfo>.Instance.GetScienceCoin(1).ToString();
        lblScienceCoin2Value.text = Singletons<Playerinfo>.Instance.GetScienceCoin(2).ToString();
        lblScienceCoin3Value.text = Singletons<Playerinfo>.Instance.GetScienceCoin(3).ToString();
        RefreshItem();
        // The lock panel stays up until the saved flag is true; OnBtnUnlockSystemClick sets it
        // after taking the gold.
        bool systemUnlocked = PlayerPrefsTools.GetBool("OnScienceCoinUnlock", false);
        groupLock.SetActive(!systemUnlocked);
        if (!systemUnlocked)
        {
            // The cost label turns red when gold is below the 5.3e18 that the unlock charges.
            bool enoughGold = Singletons<Playerinfo>.Instance.Gold >= 5.3e18;
            btnUnlockSystem.interactable = enoughGold;
            lblUnlockSystemGoldSpend.color = enoughGold ? Color.white : Color.red;
            // This assignment replaces the gold-based one above, so clickability tracks the
            // OpenFiveMiner flag; OnSaveData_Bool updates it when that flag is saved.
            btnUnlockSystem.interactable = PlayerPrefsTools.GetBool(GuideGameState.OpenFiveMiner, false);
        }
    }

    /// <summary>
    /// Pushes each item's current data into it and shows the reset button only if at least one item
    /// is unlocked; with no items, the button hides.
    /// </summary>
    private void RefreshItem()
    {
        bool anyUnlocked = false;
        for (int i = 0; i < listItem.Length; i++)
        {
            var data = Singletons<Playerinfo>.Instance.GetScienceCoinDataByID(listItem[i].id);
            if (data.IsUnlock)
            {
                anyUnlocked = true;
            }
            listItem[i].RefreshItem(data);
        }
        btnReset.gameObject.SetActive(anyUnlocked);
    }

    /// <summary>
    /// Fires for any saved bool, but only the OpenFiveMiner key matters here, so the unlock button
    /// enables as soon as that flag is written while the view is open.
    /// </summary>
    private void OnSaveData_Bool(object value)
    {
        string key = (string)value;
        if (key == GuideGameState.OpenFiveMiner)
        {
            btnUnlockSystem.interactable = PlayerPrefsTools.GetBool(GuideGameState.OpenFiveMiner, false);
        }
    }

    /// <summary>
    /// Assigning null slides the detail panel away. Assigning an item fills the panel, slides it up
    /// and moves the highlight so that only that item shows as selected. Assigning the same item
    /// again just refreshes the panel.
    /// </summary>
    public ScienceCoinItem SelectItem
    {
        get { return selectItem; }
        set
        {
            selectItem = value;
            if (selectItem == null)
            {
                twnPosBottom.PlayReverse();
            }
            else
            {
                RefreshSelectItem();
                twnPosBottom.PlayForward();
                // Clears every highlight before setting the chosen one, so the previous choice is
                // unmarked.
                for (int i = 0; i < listItem.Length; i++)
                {
                    listItem[i].IsSelect = false;
                }
                selectItem.IsSelect = true;
            }
        }
    }

    /// <summary>
    /// Builds the detail panel from selectItem.Data. With no data it returns without touching the
    /// widgets, leaving what the last item showed. Called from SelectItem and after each successful
    /// level-up in OnUnlock.
    /// </summary>
    private void RefreshSelectItem()
    {
        if (selectItem.Data == null)
        {
            return;
        }
        var data = selectItem.Data;
        picSelectItemIcon.sprite = ResourceManager.LoadTexture(data.GetNowDataTempByLevel.Data.Icon);
        // Locked items show their icon at 30% opacity.
        if (data.IsUnlock)
        {
            picSelectItemIcon.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            picSelectItemIcon.color = new Color(1f, 1f, 1f, 0.3f);
        }
        picSelectItemIconBg.sprite = ResourceManager.LoadTextureByMainland("UI_jineng_04", selectItem.mainlandID);
        picSelectItemLevelBg.sprite = ResourceManager.LoadTextureByMainland("UI_jineng_02", selectItem.mainlandID);
        picSpendIcon.sprite = ResourceManager.LoadTextureByMainland("ScienceCoinIcon", selectItem.mainlandID);
        lblUnlockSpend.text = data.GetNowDataTempByLevel.Data.Spend.ToString();
        // Level 0 means not yet unlocked, which matches the IsUnlock checks below.
        lblUnlockText.text = data.Level == 0 ? "Unlock" : "Level Up";
        bool hasNextLevel = data.GetNextDataTempLevel != null;
        // The ### placeholder becomes a percentage: a ShowValue of 0.15 shows as 15%.
        string description = data.GetNowDataTempByLevel.Data.Des.Replace("###", data.GetNowDataTempByLevel.Data.ShowValue * 100f + "%");
        // A locked item describes what its next level would give, since its current level has no
        // effect yet.
        if (data.Level == 0)
        {
            description = data.GetNowDataTempByLevel.Data.Des.Replace("###", data.GetNextDataTempLevel.Data.ShowValue * 100f + "%");
        }
        lblSelectItemDes.text = description;
        objStart.SetActive(data.IsUnlock);
        picSelectItemLevelBg.gameObject.SetActive(data.IsUnlock);
        if (data.IsUnlock)
        {
            lblSelectItemLevel.text = "Level" + data.Level;
            // Two levels per star. Level 5 gives fullStars 2: stars 0 and 1 are full, star 2 is
            // half because the level is odd, and stars 3 and 4 are empty. Level 4 leaves star 2
            // empty, and level 10 fills all five.
            int fullStars = data.Level / 2;
            for (int i = 0; i < picSelectItemSart.Length; i++)
            {
                if (i < fullStars)
                {
                    picSelectItemSart[i].fillAmount = 1f;
                }
                else if (i == fullStars && data.Level % 2 == 0)
                {
                    picSelectItemSart[i].fillAmount = 0f;
                }
                else if (i == fullStars)
                {
                    picSelectItemSart[i].fillAmount = 0.5f;
                }
                else
                {
                    picSelectItemSart[i].fillAmount = 0f;
                }
            }
            // At the highest level there is no next step, so the next-level line and the upgrade
            // button both hide.
            lblNextLevel.gameObject.SetActive(hasNextLevel);
            if (hasNextLevel)
            {
                lblNextLevel.text = "Next Level Add" + data.GetNextDataTempLevel.Data.ActionValue * 100f + "%";
            }
            btnUnlock.gameObject.SetActive(hasNextLevel);
        }
        else
        {
            lblNextLevel.gameObject.SetActive(false);
            // A locked item can be unlocked if it has no prerequisite (PrepositionID 0) or if the
            // item with that ID is already unlocked; otherwise the button hides.
            int prepositionId = data.GetNowDataTempByLevel.Data.PrepositionID;
            if (prepositionId == 0)
            {
                btnUnlock.gameObject.SetActive(true);
            }
            else if (Singletons<Playerinfo>.Instance.GetScienceCoinDataByID(prepositionId).IsUnlock)
            {
                btnUnlock.gameObject.SetActive(true);
            }
            else
            {
                btnUnlock.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the reset dialog and fills its diamond count; OnDiamondChange keeps the count current
    /// after that.
    /// </summary>
    private void OnBtnResetClick()
    {
        PlaySoundManager.PlayButtonSound();
        groupReset.SetActive(true);
        lblDiamondValue.text = Singletons<Playerinfo>.Instance.Diamond.ToString();
    }

    private void OnBtnUnlockClick()
    {
        PlaySoundManager.PlayButtonSound();
        OnUnlock();
    }

    /// <summary>
    /// Pays for the selected item's next step from the coin kind matching its mainlandID. With
    /// enough coins it deducts the cost, records it as consumed and raises the level; otherwise it
    /// opens the buy dialog for the shortfall.
    /// </summary>
    private void OnUnlock()
    {
        if (SelectItem == null)
        {
            return;
        }
        int spend = SelectItem.Data.GetNowDataTempByLevel.Data.Spend;
        int owned = Singletons<Playerinfo>.Instance.GetScienceCoin(SelectItem.mainlandID);
        if (owned >= spend)
        {
            Singletons<Playerinfo>.Instance.AddScienceCoin(SelectItem.mainlandID, -spend);
            Singletons<Playerinfo>.Instance.AddConsumeScienceCoin(SelectItem.mainlandID, spend);
            // The level rises only when a next level exists. The item cell and detail panel are
            // then redrawn from the new level, and guide 12 is closed.
            if (selectItem.Data.GetNextDataTempLevel != null)
            {
                selectItem.Data.Level++;
                selectItem.RefreshItem(selectItem.Data);
                RefreshSelectItem();
                GuideManager.instance.CloseGuide(12, true);
            }
        }
        else
        {
            groupBuy.SetActive(true);
            lblBuyDiamondValue.text = Singletons<Playerinfo>.Instance.Diamond.ToString();
            // Example: spend 30 and owned 12 give a buyCount of 18 and a price of 18 × 200 = 3600
            // diamonds.
            buyCount = spend - owned;
            lblBuyCount.text = "Buy the missing " + buyCount.ToString();
            picBuyIcon.sprite = ResourceManager.LoadTextureByMainland("ScienceCoinIcon", SelectItem.mainlandID);
            lblPrice.text = (buyCount * 200).ToString();
        }
    }

    private void OnBtnResetCloseClick()
    {
        PlaySoundManager.PlayButtonSound();
        groupReset.SetActive(false);
    }

    /// <summary>
    /// Reset costs a flat 400 diamonds; without them only a tip shows and nothing changes.
    /// </summary>
    private void OnBtnResetYesClick()
    {
        PlaySoundManager.PlayButtonSound();
        if (Singletons<Playerinfo>.Instance.Diamond >= 400)
        {
            Singletons<Playerinfo>.Instance.Diamond -= 400;
            Singletons<Playerinfo>.Instance.ResetScienceCoin();
            RefreshItem();
            // Clearing the selection hides the detail panel, since the selected item's level has
            // just been reset. The paid dialog closes too.
            SelectItem = null;
            groupReset.SetActive(false);
        }
        else
        {
            TipsView.ShowTips(GameConfigs.Tip_LackOfDiamonds);
        }
    }

    private void OnBtnCloseBottomClick()
    {
        PlaySoundManager.PlayButtonSound();
        SelectItem = null;
    }

    private void OnBtnCloseBuyClick()
    {
        PlaySoundManager.PlayButtonSound();
        groupBuy.SetActive(false);
    }

    /// <summary>
    /// Charges buyCount × 200 diamonds, adds the missing coins, then reruns OnUnlock, which now
    /// finds enough coins and completes the level-up. The dialog closes only after a successful
    /// purchase.
    /// </summary>
    private void OnBtnBuyClick()
    {
        PlaySoundManager.PlayButtonSound();
        if (Singletons<Playerinfo>.Instance.Diamond >= buyCount * 200)
        {
            Singletons<Playerinfo>.Instance.Diamond -= buyCount * 200;
            Singletons<Playerinfo>.Instance.AddScienceCoin(SelectItem.mainlandID, buyCount);
            OnUnlock();
            groupBuy.SetActive(false);
        }
        else
        {
            TipsView.ShowTips(GameConfigs.Tip_LackOfDiamonds);
        }
    }

    /// <summary>
    /// Takes the 5.3e18 gold, hides the lock panel, saves the flag that OnOpen reads, starts guide
    /// 12 and shows a popup. With too little gold, the click does nothing.
    /// </summary>
    private void OnBtnUnlockSystemClick()
    {
        PlaySoundManager.PlayButtonSound();
        if (Singletons<Playerinfo>.Instance.Gold >= 5.3e18)
        {
            Singletons<Playerinfo>.Instance.Gold -= 5.3e18;
            groupLock.SetActive(false);
            PlayerPrefsTools.SetData("OnScienceCoinUnlock", true);
            GuideManager.instance.StartGuide(12, false);
            WindownBoxView.WindowInfo info = new WindownBoxView.WindowInfo();
            info.titleName = "Research Unlocked";
            info.isBigIcon = true;
            info.iconName = "H_gg_01";
            info.isDes = false;
            Singletons<ViewManager>.Instance.OpenView<WindownBoxView>(new object[] { info });
        }
    }

    /// <summary>
    /// Each of the three add-coin buttons opens the shop and starts guide 12.
    /// </summary>
    private void OnBtnAddScienceCoinClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<ShopView>(new object[0]);
        GuideManager.instance.StartGuide(12, false);
    }

    /// <summary>
    /// Both dialog labels are written even while hidden, so either one shows the current count when
    /// opened.
    /// </summary>
    private void OnDiamondChange(object value)
    {
        lblDiamondValue.text = Singletons<Playerinfo>.Instance.Diamond.ToString();
        lblBuyDiamondValue.text = Singletons<Playerinfo>.Instance.Diamond.ToString();
    }

    /// <summary>
    /// Redraws all three counters on any change, whichever coin kind changed.
    /// </summary>
    private void OnScienceCoinChange(object value)
    {
        lblScienceCoin1Value.text = Singletons<Playerinfo>.Instance.GetScienceCoin(1).ToString();
        lblScienceCoin2Value.text = Singletons<Playerinfo>.Instance.GetScienceCoin(2).ToString();
        lblScienceCoin3Value.text = Singletons<Playerinfo>.Instance.GetScienceCoin(3).ToString();
    }

    /// <summary>
    /// Shows the reset button once any item is unlocked, stopping at the first one found. Unlike
    /// RefreshItem, it does not redraw the items.
    /// </summary>
    private void OnScienceCoinUnlock(object value)
    {
        bool anyUnlocked = false;
        for (int i = 0; i < listItem.Length; i++)
        {
            if (Singletons<Playerinfo>.Instance.GetScienceCoinDataByID(listItem[i].id).IsUnlock)
            {
                anyUnlocked = true;
                break;
            }
        }
        btnReset.gameObject.SetActive(anyUnlocked);
    }

    /// <summary>
    /// Keeps the cost colour in step with gold while the lock panel is showing; the button keeps
    /// following the OpenFiveMiner guide flag, as OnOpen leaves it.
    /// </summary>
    private void OnGoldChange(object value)
    {
        bool enoughGold = Singletons<Playerinfo>.Instance.Gold >= 5.3e18;
        btnUnlockSystem.interactable = PlayerPrefsTools.GetBool(GuideGameState.OpenFiveMiner, false);
        lblUnlockSystemGoldSpend.color = enoughGold ? Color.white : Color.red;
    }

    /// <summary>
    /// Removes the five subscriptions made in OnOpen.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        EventDispatcher.Instance.RemoveListenerTrigger("OnDiamondChange", OnDiamondChange);
        EventDispatcher.Instance.RemoveListenerTrigger("OnScienceCoinChange", OnScienceCoinChange);
        EventDispatcher.Instance.RemoveListenerTrigger("OnScienceCoinUnlock", OnScienceCoinUnlock);
        EventDispatcher.Instance.RemoveListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
        EventDispatcher.Instance.RemoveListenerTrigger("OnGoldChange", OnGoldChange);
    }
}
