/*
 * Builds the map screen from the mainland data module. Each mainland gets a MapGroupGold panel,
 * and each of its mines gets a collect item, a mine button with a label and a reset button, all
 * keyed by ID in dictionaries that InitView fills once. RegisterEvent wires every mine's buttons
 * through those keys. OnOpen subscribes to GameTimer, opens the gold panels, hides the reset
 * prompt and calls RefreshView. A reset click stores resetMineID before showing the prompt, and
 * the Yes handler pays from that mine's mainland gold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map of mainlands and mines. Each mine has a button that unlocks it or switches to it, its
/// waiting offline gold (CollectItem) and a reset; after a video the other mines' gold is collected
/// or all mines are boosted. The map ("Map") is dragged and zoomed by its Gesture.
/// </summary>
public class MapView : ViewBase
{
    private Button btnClose;
    private Button btnCollect;
    private Button btnUpAll;
    private GameObject groupPrompt;
    private Text lblPrompt;
    private Button btnYes;
    private Button btnCancel;
    private Button btnPromptClose;

    /// <summary>
    /// Keyed by mainland ID and filled once in InitView from the mainland data module's list.
    /// </summary>
    private Dictionary<int, MapGroupGold> dicGroupGold = new Dictionary<int, MapGroupGold>();
    /// <summary>
    /// The four mine dictionaries share the same keys, one for every mine of every mainland, so
    /// code that iterates one of them indexes the others with the same key.
    /// </summary>
    private Dictionary<int, CollectItem> dicCollectItem = new Dictionary<int, CollectItem>();
    private Dictionary<int, Button> dicBtnMine = new Dictionary<int, Button>();
    private Dictionary<int, Text> dicLblMine = new Dictionary<int, Text>();
    private Dictionary<int, Button> dicBtnReset = new Dictionary<int, Button>();
    /// <summary>
    /// Set by the last reset click and read by OnBtnYesClick after the prompt is confirmed, so it
    /// must be set before the prompt is shown.
    /// </summary>
    private int resetMineID;

    protected override void InitView()
    {
        btnClose = GameTools.FindComponent<Button>(transform, "GroupTop/btnClose");
        btnCollect = GameTools.FindComponent<Button>(transform, "GroupBottom/btnCollect");
        btnUpAll = GameTools.FindComponent<Button>(transform, "GroupBottom/btnUpAll");
        groupPrompt = transform.Find("GroupPrompt").gameObject;
        lblPrompt = GameTools.FindComponent<Text>(transform, "GroupPrompt/GroupInfo/lblDes");
        btnYes = GameTools.FindComponent<Button>(transform, "GroupPrompt/GroupInfo/btnYes");
        btnCancel = GameTools.FindComponent<Button>(transform, "GroupPrompt/GroupInfo/btnCancel");
        btnPromptClose = GameTools.FindComponent<Button>(transform, "GroupPrompt/picMask");

        foreach (MainlandDataItem mainland in Singletons<DataModuleManger>.Instance.GetDataModule<MainlandDataModule>().listData)
        {
            int mainID = mainland.Data.ID;
            // Each mainland's gold panel is found by an ID suffix; for example, mainland 2 uses
            // GroupTop/MapGroupGold2.
            dicGroupGold[mainID] = GameTools.FindComponent<MapGroupGold>(transform, "GroupTop/MapGroupGold" + mainID);
            foreach (MineDataItem mine in mainland.ListMine)
            {
                // A mine's objects are found under Map by mine ID (mine 3 is at Map/Mine3), and
                // all four of its controls hang off this path.
                string path = "Map/Mine" + mine.Data.ID;
                dicCollectItem[mine.Data.ID] = GameTools.FindComponent<CollectItem>(transform, path + "/CollectItem");
                dicBtnMine[mine.Data.ID] = GameTools.FindComponent<Button>(transform, path + "/btnMine");
                dicLblMine[mine.Data.ID] = GameTools.FindComponent<Text>(transform, path + "/btnMine/lblValue");
                dicBtnReset[mine.Data.ID] = GameTools.FindComponent<Button>(transform, path + "/btnReset");
            }
        }
    }

    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
        btnCollect.onClick.AddListener(OnBtnCollectClick);
        btnUpAll.onClick.AddListener(OnBtnUpAllClick);
        btnYes.onClick.AddListener(OnBtnYesClick);
        btnCancel.onClick.AddListener(OnBtnPromptCloseClick);
        btnPromptClose.onClick.AddListener(OnBtnPromptCloseClick);
        foreach (int mineID in dicBtnMine.Keys)
        {
            // A local copy gives each listener its own mine ID to pass on.
            int id = mineID;
            dicBtnMine[id].onClick.AddListener(() => OnBtnMineClick(id));
            dicBtnReset[id].onClick.AddListener(() => OnBtnResetClick(id));
        }
    }

    protected override void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        btnCollect.onClick.RemoveAllListeners();
        btnUpAll.onClick.RemoveAllListeners();
        btnYes.onClick.RemoveAllListeners();
        btnCancel.onClick.RemoveAllListeners();
        btnPromptClose.onClick.RemoveAllListeners();
        // RemoveAllListeners also clears the per-mine lambdas, which could not be removed one by
        // one because no reference to them is kept.
        foreach (int mineID in dicBtnMine.Keys)
        {
            dicBtnMine[mineID].onClick.RemoveAllListeners();
            dicBtnReset[mineID].onClick.RemoveAllListeners();
        }
    }

    public override void OnOpen(params object[] value)
    {
        base.OnOpen(value);
        // Forwards GameTimer ticks to the visible collect items; OnClose removes the same listener
        // so a closed map gets no ticks.
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
        foreach (MapGroupGold group in dicGroupGold.Values)
        {
            group.OnOpen();
        }
        // The reset prompt always starts hidden, whatever state it was left in.
        groupPrompt.SetActive(false);
        RefreshView();
    }

    public override void OnClose()
    {
        base.OnClose();
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
        foreach (MapGroupGold group in dicGroupGold.Values)
        {
            group.OnClose();
        }
    }

    /// <summary>
    /// Mainland gold, and per mine: the current one, "Go" for an unlocked one or the unlock price.
    /// Locked mines have no gold to collect and no reset.
    /// </summary>
    private void RefreshView()
    {
        foreach (KeyValuePair<int, MapGroupGold> kv in dicGroupGold)
        {
            kv.Value.RefreshItem(kv.Key);
        }
        foreach (int mineID in dicCollectItem.Keys)
        {
            MineDataItem mine = GameTools.GetMineByID(mineID);
            // Hiding a locked mine's collect item also keeps it out of OnGameTimer and
            // DoRewardUpAll, which only touch active items.
            dicCollectItem[mineID].gameObject.SetActive(mine.IsUnlock);
            dicBtnReset[mineID].gameObject.SetActive(mine.IsUnlock);
            // Disables the current mine's button so that mine cannot be switched to again.
            dicBtnMine[mineID].interactable = !mine.IsNow;
            if (mine.IsUnlock)
            {
                dicCollectItem[mineID].RefreshItem(mineID);
                dicCollectItem[mineID].RefreshUpState();
                dicLblMine[mineID].text = mine.IsNow ? "Current" : "Go";
            }
            else
            {
                // Diamond prices show without the dollar sign. While the mine's mainland is still
                // locked, the amount includes the mainland's price.
                dicLblMine[mineID].text = (mine.UnlockCurrency == CurrencyType.Diamond ? "Unlock: " : "Unlock: $") + GameTools.GoldToString(GetUnlockSpend(mine));
            }
        }
    }

    private void OnGameTimer(object value)
    {
        foreach (CollectItem item in dicCollectItem.Values)
        {
            if (item.gameObject.activeSelf)
            {
                item.OnGameTimer();
            }
        }
    }

    /// <summary>
    /// The mine's UnlockValue; a mine on a locked mainland also pays the mainland's UnlockValue
    /// and opens the mainland.
    /// </summary>
    private static double GetUnlockSpend(MineDataItem mine)
    {
        MainlandDataItem mainland = Singletons<DataModuleManger>.Instance.GetDataModule<MainlandDataModule>().GetDataByID(mine.MainlandId);
        // For example, a mine costing 500 on a locked mainland costing 2000 gives 2500; once the
        // mainland is unlocked it gives 500.
        return mine.UnlockValue + (mainland.IsUnlock ? 0 : mainland.UnlockValue);
    }

    /// <summary>
    /// The ResetGame table's ResetSpend for the mine's resets so far × the research discount
    /// ResetGameSpend.
    /// </summary>
    private static double GetResetSpend(int mineID)
    {
        int count = Singletons<Playerinfo>.Instance.GetResetGameCount(mineID);
        // The reset count picks the table row, so each reset moves the next price to the following
        // row. For example, a ResetSpend of 1000 with ResetGameSpend 0.8 costs 800.
        return Singletons<DataModuleManger>.Instance.GetDataModule<ResetGameDataModule>().GetDataByCount(count).ResetSpend * Singletons<Playerinfo>.Instance.ScienceCoinAttribute.ResetGameSpend;
    }

    /// <summary>
    /// Gold of a mainland; the current one's is Playerinfo.Gold.
    /// </summary>
    private static double GetMainlandGold(int mainID)
    {
        // The current mainland's gold is read from Playerinfo.Gold; other mainlands' gold is read
        // from per-mainland storage by ID.
        return mainID == GameTools.GetNowMainland.Data.ID ? Singletons<Playerinfo>.Instance.Gold : Singletons<Playerinfo>.Instance.GetGoldByMainID(mainID);
    }

    private static void AddMainlandGold(int mainID, double value)
    {
        // Mirrors GetMainlandGold so that reads and writes hit the same store. A negative value
        // spends gold.
        if (mainID == GameTools.GetNowMainland.Data.ID)
        {
            Singletons<Playerinfo>.Instance.Gold += value;
        }
        else
        {
            Singletons<Playerinfo>.Instance.SetGoldByMainID(mainID, Singletons<Playerinfo>.Instance.GetGoldByMainID(mainID) + value);
        }
    }

    /// <summary>
    /// An unlocked mine is switched to; a locked one is bought with the current gold (or
    /// diamonds) and saved.
    /// </summary>
    private void OnBtnMineClick(int mineID)
    {
        PlaySoundManager.PlayButtonSound();
        MineDataItem mine = GameTools.GetMineByID(mineID);
        // Unlocked mines need no payment; the switch happens in GameManager and this view is not
        // refreshed here.
        if (mine.IsUnlock)
        {
            GameManager.Instance.ChangeMine(mineID);
            return;
        }
        double spend = GetUnlockSpend(mine);
        if (mine.UnlockCurrency == CurrencyType.Diamond)
        {
            if (Singletons<Playerinfo>.Instance.Diamond < spend)
            {
                TipsView.ShowTips(GameConfigs.Tip_LackOfDiamonds);
                return;
            }
            // Diamonds are an int, so the spend is truncated toward zero before it is subtracted.
            Singletons<Playerinfo>.Instance.Diamond -= (int)spend;
        }
        else
        {
            if (Singletons<Playerinfo>.Instance.Gold < spend)
            {
                TipsView.ShowTips(GameConfigs.Tip_NoGold);
                return;
            }
            // Gold for an unlock is taken from Playerinfo.Gold, the current mainland's gold,
            // whichever mainland the mine is on.
            Singletons<Playerinfo>.Instance.Gold -= spend;
        }
        mine.IsUnlock = true;
        // Unlocking any mine also unlocks its mainland, which removes the mainland price from
        // later GetUnlockSpend results for its other mines.
        Singletons<DataModuleManger>.Instance.GetDataModule<MainlandDataModule>().GetDataByID(mine.MainlandId).IsUnlock = true;
        // Persists the unlock flags of the mine and the mainland before the view is redrawn.
        Singletons<DataModuleManger>.Instance.SaveData(-1);
        RefreshView();
    }

    private void OnBtnResetClick(int mineID)
    {
        PlaySoundManager.PlayButtonSound();
        resetMineID = mineID;
        // The cost is shown as computed at click time; OnBtnYesClick computes it again rather than
        // reusing this text.
        lblPrompt.text = "Reset " + GameTools.GetMineByID(mineID).Data.Name + " for a higher income?\nCost: $" + GameTools.GoldToString(GetResetSpend(mineID));
        groupPrompt.SetActive(true);
    }

    /// <summary>
    /// Pays the reset from the mine's mainland gold, counts it (the next income multiple) and
    /// starts the mine over.
    /// </summary>
    private void OnBtnYesClick()
    {
        PlaySoundManager.PlayButtonSound();
        // The prompt closes before the gold check, so a refused reset also dismisses it.
        groupPrompt.SetActive(false);
        int mainID = GameTools.GetMineByID(resetMineID).MainlandId;
        double spend = GetResetSpend(resetMineID);
        // The check uses the reset mine's own mainland gold, which is not necessarily the current
        // mainland's.
        if (GetMainlandGold(mainID) < spend)
        {
            TipsView.ShowTips(GameConfigs.Tip_NoGold);
            return;
        }
        AddMainlandGold(mainID, -spend);
        // Counting the reset before GameManager.ResetGame makes GetResetSpend price the next reset
        // from the next table row.
        Singletons<Playerinfo>.Instance.SetResetGameCount(resetMineID, Singletons<Playerinfo>.Instance.GetResetGameCount(resetMineID) + 1);
        GameManager.Instance.ResetGame(resetMineID);
    }

    private void OnBtnPromptCloseClick()
    {
        PlaySoundManager.PlayButtonSound();
        groupPrompt.SetActive(false);
    }

    private void OnBtnCollectClick()
    {
        // Only requests the rewarded ad for the map-collect trigger; no gold changes in this
        // handler.
        SDKManager.Instance.ShowRewardAd(XALPoints.ADTrigger.MapCollect, btnCollect);
    }

    private void OnBtnUpAllClick()
    {
        SDKManager.Instance.ShowRewardAd(XALPoints.ADTrigger.MapDoubleUp, btnUpAll);
    }

    /// <summary>
    /// Pays every other unlocked mine's offline gold to its mainland and restarts its away time.
    /// </summary>
    public void DoRewardCollect()
    {
        foreach (KeyValuePair<int, CollectItem> kv in dicCollectItem)
        {
            MineDataItem mine = GameTools.GetMineByID(kv.Key);
            if (mine.IsNow || !mine.IsUnlock)
            {
                continue;
            }
            // Refreshing first recomputes goldValue, so the amount paid is current rather than the
            // last value shown.
            kv.Value.RefreshItem(kv.Key);
            AddMainlandGold(mine.MainlandId, kv.Value.goldValue);
            // Storing the current time as the mine's offline start restarts its away time, so the
            // same gold is not paid again.
            PlayerPrefsTools.SetData(PlayerPrefsTools.GetMineOffLine(kv.Key), GameTools.GetTime(true, false).ToString());
        }
        RefreshView();
        // Plays the gold coin animation after RefreshView has redrawn the new values.
        Singletons<ViewManager>.Instance.OpenView<MoneyAnimationView>(CurrencyType.Gold);
    }

    /// <summary>
    /// Adds double-income time (to every mine of the mainland once all are unlocked).
    /// </summary>
    public void DoRewardUpAll()
    {
        // Double income is added for the current mainland only, whichever mine the player is
        // looking at.
        Singletons<Playerinfo>.Instance.AddDoubleIncomeTime(GameTools.GetNowMainland.Data.ID);
        foreach (CollectItem item in dicCollectItem.Values)
        {
            // Only unlocked mines' items are active, so locked mines are skipped.
            if (item.gameObject.activeSelf)
            {
                item.RefreshUpState();
            }
        }
    }
}
