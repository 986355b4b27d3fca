/*
 * Panel for one locked mine layer. A layer without an obstacle can be unlocked at once with gold
 * or diamonds. A layer with an obstacle goes through several steps: pay gold to start a countdown,
 * shorten or skip that countdown, confirm the removal, then unlock. OnOpen binds the layer data
 * and its Miner and draws the view through SetUnlockState, which runs again after every state
 * change and reads minerData.MineLockType to choose the visible sub-group. The countdown is kept
 * in minerData.UnLockTime and only the GameTimer event advances it, and only while isTimer is
 * true. Unlocking marks the Miner, sets one-shot PlayerPrefs flags, closes the panel and refreshes
 * the main view.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupObsItem : MonoBehaviour
{
    private GameObject groupButton;
    private Button btnGoldUnlock;
    private Button btnDiamondUnlock;
    private Text lblUnlockDiamondValue;
    private Text lblUnlockGoldValue;

    private GameObject groupTime;
    private GameObject objRemoveObs;
    private Button btnRemoveObs;
    /// <summary>
    /// Shows the gold cost of removing the obstacle.
    /// </summary>
    private Text lblGoldSpend;//消耗的金币
    private Text lblTime;
    private GameObject objSlider;
    private Slider sldTime;
    private Text lblRemoveObsTime;
    private Button btnVideo;
    private Button btnDiamond;
    private Text lblDiamondValue;
    private GameObject objUnlock;
    private Button btnUnlock;

    private MineLayerInfoDataItem data;
    /// <summary>
    /// Miner for the bound layer; both the lock state and the remaining UnLockTime are read and
    /// written on it, so progress lives on the Miner rather than on this panel.
    /// </summary>
    private Miner minerData;
    private int mainlandId;
    /// <summary>
    /// Gates OnGameTimer. It is set while a countdown runs and cleared when the countdown finishes,
    /// is skipped or the panel closes, so a hidden panel does not keep counting.
    /// </summary>
    private bool isTimer;

    /// <summary>
    /// Lookups and listener registration happen once per object life; OnDestroy undoes them through
    /// CancelEvent.
    /// </summary>
    private void Awake()
    {
        InitView();
        RegisterEvent();
    }

    /// <summary>
    /// Paths must match the prefab hierarchy. btnUnlock is the Button on the picUnlockBg object
    /// itself, so that whole background is the confirm target.
    /// </summary>
    private void InitView()
    {
        groupButton = transform.Find("GroupButton").gameObject;
        btnGoldUnlock = GameTools.FindComponent<Button>(transform, "GroupButton/btnGoldUnlock");
        btnDiamondUnlock = GameTools.FindComponent<Button>(transform, "GroupButton/btnDiamondUnlock");
        lblUnlockDiamondValue = GameTools.FindComponent<Text>(transform, "GroupButton/btnDiamondUnlock/lblDiamondValue");
        lblUnlockGoldValue = GameTools.FindComponent<Text>(transform, "GroupButton/btnGoldUnlock/lblGoldValue");
        groupTime = transform.Find("GroupTime").gameObject;
        objRemoveObs = transform.Find("GroupTime/picRemoveObj").gameObject;
        btnRemoveObs = GameTools.FindComponent<Button>(transform, "GroupTime/picRemoveObj/btnRemoveObs");
        lblGoldSpend = GameTools.FindComponent<Text>(transform, "GroupTime/picRemoveObj/lblGoldValue");
        lblTime = GameTools.FindComponent<Text>(transform, "GroupTime/picRemoveObj/lblGoldValue/picTimeIcon/lblTime");
        objSlider = transform.Find("GroupTime/picTimeSliderBg").gameObject;
        sldTime = GameTools.FindComponent<Slider>(transform, "GroupTime/picTimeSliderBg/sldTime");
        lblRemoveObsTime = GameTools.FindComponent<Text>(transform, "GroupTime/picTimeSliderBg/sldTime/lblTime");
        btnVideo = GameTools.FindComponent<Button>(transform, "GroupTime/picTimeSliderBg/btnVideo");
        btnDiamond = GameTools.FindComponent<Button>(transform, "GroupTime/picTimeSliderBg/btnDiamond");
        lblDiamondValue = GameTools.FindComponent<Text>(transform, "GroupTime/picTimeSliderBg/btnDiamond/lblDiamondValue");
        objUnlock = transform.Find("GroupTime/picUnlockBg").gameObject;
        btnUnlock = GameTools.FindComponent<Button>(transform, "GroupTime/picUnlockBg");
    }

    private void RegisterEvent()
    {
        btnGoldUnlock.onClick.AddListener(OnBtnGoldUnlockClick);
        btnDiamondUnlock.onClick.AddListener(OnBtnDiamondUnlockClick);
        btnRemoveObs.onClick.AddListener(OnBtnRemoveObsClick);
        btnVideo.onClick.AddListener(OnBtnVideoClick);
        btnDiamond.onClick.AddListener(OnBtnDiamondClick);
        btnUnlock.onClick.AddListener(OnBtnUnlockClick);
        // These dispatcher listeners stay registered while the panel is hidden and are removed
        // only in OnDestroy.
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
        EventDispatcher.Instance.AddListenerTrigger("OnGoldChange", OnGoldChange);
    }

    private void CancelEvent()
    {
        btnGoldUnlock.onClick.RemoveAllListeners();
        btnDiamondUnlock.onClick.RemoveAllListeners();
        btnUnlock.onClick.RemoveAllListeners();
        btnVideo.onClick.RemoveAllListeners();
        btnDiamond.onClick.RemoveAllListeners();
        btnRemoveObs.onClick.RemoveAllListeners();
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
        EventDispatcher.Instance.RemoveListenerTrigger("OnGoldChange", OnGoldChange);
    }

    /// <summary>
    /// Sets data, minerData and mainlandId, which every button and dispatcher handler reads.
    /// </summary>
    public void OnOpen(MineLayerInfoDataItem data)
    {
        gameObject.SetActive(true);
        this.data = data;
        MiningArea miningArea = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea);
        minerData = miningArea.GetMinerByLayer(data.Data.Layer);
        mainlandId = GameTools.GetNowMainland.Data.ID;
        // Diamond unlock is offered only when the layer has a positive diamond price.
        btnDiamondUnlock.gameObject.SetActive(data.Data.UnlockDiamond > 0);
        SetUnlockState();
        // Moving to the last sibling draws this panel over the other children of the same parent.
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Checks whether the player can afford both gold costs, removing the obstacle and unlocking.
    /// It enables each button and turns its price red when gold falls short. The event argument is
    /// ignored, which lets SetUnlockState call this with null.
    /// </summary>
    private void OnGoldChange(object value)
    {
        bool isEnough = Playerinfo.Instance.Gold >= data.RemoveObstaclesSpend(mainlandId);
        btnRemoveObs.interactable = isEnough;
        lblGoldSpend.color = isEnough ? Color.white : Color.red;
        isEnough = Playerinfo.Instance.Gold >= data.UnlockSpend(mainlandId);
        btnGoldUnlock.interactable = isEnough;
        lblUnlockGoldValue.color = isEnough ? Color.white : Color.red;
    }

    /// <summary>
    /// Gold is checked here as well as in OnGoldChange, so a click with too little gold does
    /// nothing.
    /// </summary>
    private void OnBtnGoldUnlockClick()
    {
        if (Playerinfo.Instance.Gold >= data.UnlockSpend(mainlandId))
        {
            Playerinfo.Instance.Gold -= data.UnlockSpend(mainlandId);
            OnMineUnlock();
            GuideManager.instance.CloseGuide(1, true);
        }
    }

    /// <summary>
    /// Unlike the gold button, the diamond button stays enabled and shows a shortage tip when the
    /// player has too few diamonds.
    /// </summary>
    private void OnBtnDiamondUnlockClick()
    {
        if (Playerinfo.Instance.Diamond >= data.Data.UnlockDiamond)
        {
            Playerinfo.Instance.Diamond -= data.Data.UnlockDiamond;
            OnMineUnlock();
        }
        else
        {
            TipsView.ShowTips(GameConfigs.Tip_LackOfDiamonds);
        }
    }

    /// <summary>
    /// Both unlock buttons call this after payment. The Miner is set to Unlock before
    /// RefreshMineItem runs at the end, so the main view rebuilds with the new state.
    /// </summary>
    private void OnMineUnlock()
    {
        MainView mainView = Singletons<ViewManager>.Instance.GetView<MainView>();
        mainView.ShowObsEffect();
        minerData.MineLockType = MineLockType.Unlock;
        // The else-if chain sets at most one flag per unlock: the first one, in this order, whose
        // layer threshold is met and whose flag is unset. For example, unlocking layer 5 with only
        // OpenSecondMiner already set records OpenThirdMiner.
        if (minerData.Layer >= 2 && !PlayerPrefsTools.GetBool(GuideGameState.OpenSecondMiner))
        {
            PlayerPrefsTools.SetData(GuideGameState.OpenSecondMiner, true);
        }
        else if (minerData.Layer >= 3 && !PlayerPrefsTools.GetBool(GuideGameState.OpenThirdMiner))
        {
            PlayerPrefsTools.SetData(GuideGameState.OpenThirdMiner, true);
        }
        else if (minerData.Layer >= 4 && !PlayerPrefsTools.GetBool(GuideGameState.OpenFourthMiner))
        {
            PlayerPrefsTools.SetData(GuideGameState.OpenFourthMiner, true);
        }
        else if (minerData.Layer >= 5 && !PlayerPrefsTools.GetBool(GuideGameState.OpenFiveMiner))
        {
            PlayerPrefsTools.SetData(GuideGameState.OpenFiveMiner, true);
        }
        else if (minerData.Layer >= 6 && !PlayerPrefsTools.GetBool(GuideGameState.OpenSixMiner))
        {
            PlayerPrefsTools.SetData(GuideGameState.OpenSixMiner, true);
        }
        else if (minerData.Layer >= 10 && !PlayerPrefsTools.GetBool(GuideGameState.OpenTenMiner))
        {
            PlayerPrefsTools.SetData(GuideGameState.OpenTenMiner, true);
            Playerinfo.Instance.AddRoleCard(1001, 1);
            Playerinfo.Instance.AddRoleCard(1011, 1);
            Playerinfo.Instance.AddRoleCard(1021, 1);
            Playerinfo.Instance.OnSelectRoleCard(ActorType.MiningArea, GradeType.Normal, 1001);
            Playerinfo.Instance.OnSelectRoleCard(ActorType.ElevatorWorker, GradeType.Normal, 1011);
            Playerinfo.Instance.OnSelectRoleCard(ActorType.WarehouseWorker, GradeType.Normal, 1021);
        }
        else if (minerData.Layer == 11)
        {
            // Each analytics event is logged at most once. Its PlayerPrefs flag is set together
            // with the Facebook and Branch calls, and only when GetFirstLoginTime returns 24 or
            // less.
            if (!PlayerPrefsTools.GetBool(FBPoint.fb_mobile_level_achieved))
            {
                int time = GameTools.GetFirstLoginTime();
                if (time <= 24)
                {
                    PlayerPrefsTools.SetData(FBPoint.fb_mobile_level_achieved, true);
                    FBMessage.LogEvent(FBPoint.fb_mobile_level_achieved);
                    SDKManager.LogEventBranch(BranchPoint.ACHIEVE_LEVEL, string.Empty);
                }
            }
        }
        else if (minerData.Layer == 16)
        {
            if (!PlayerPrefsTools.GetBool(FBPoint.fb_mobile_add_to_cart))
            {
                int time = GameTools.GetFirstLoginTime();
                if (time <= 24)
                {
                    PlayerPrefsTools.SetData(FBPoint.fb_mobile_add_to_cart, true);
                    FBMessage.LogEvent(FBPoint.fb_mobile_add_to_cart);
                    SDKManager.LogEventBranch(BranchPoint.ADD_TO_CART, string.Empty);
                    // Reaching layer 16 within the 24 limit also logs payment info if it has not
                    // been logged yet.
                    if (!PlayerPrefsTools.GetBool(FBPoint.fb_mobile_add_payment_info))
                    {
                        PlayerPrefsTools.SetData(FBPoint.fb_mobile_add_payment_info, true);
                        FBMessage.LogEvent(FBPoint.fb_mobile_add_payment_info);
                        SDKManager.LogEventBranch(BranchPoint.ADD_PAYMENT_INFO, string.Empty);
                    }
                }
            }
            else if (!PlayerPrefsTools.GetBool(FBPoint.fb_mobile_add_payment_info))
            {
                int time = GameTools.GetFirstLoginTime();
                if (time <= 72)
                {
                    PlayerPrefsTools.SetData(FBPoint.fb_mobile_add_payment_info, true);
                    FBMessage.LogEvent(FBPoint.fb_mobile_add_payment_info);
                    SDKManager.LogEventBranch(BranchPoint.ADD_PAYMENT_INFO, string.Empty);
                }
            }
        }

        OnClose();
        mainView.RefreshMineItem();
        PlaySoundManager.Instance.PlayAudio("OpenLayer", -1);
        CameraShake.instance.Shake();
    }

    /// <summary>
    /// Pays the gold cost, moves the Miner to OnTime and lets OnGameTimer count down from the
    /// Miner's current UnLockTime.
    /// </summary>
    private void OnBtnRemoveObsClick()
    {
        if (Playerinfo.Instance.Gold >= data.RemoveObstaclesSpend(mainlandId))
        {
            PlaySoundManager.PlayButtonSound();
            Playerinfo.Instance.Gold -= data.RemoveObstaclesSpend(mainlandId);
            minerData.MineLockType = MineLockType.OnTime;
            isTimer = true;
            SetUnlockState();
        }
    }

    /// <summary>
    /// Only requests the reward ad; nothing on the Miner changes here.
    /// </summary>
    private void OnBtnVideoClick()
    {
        SDKManager.Instance.ShowRewardAd(XALPoints.ADTrigger.UnlockMineLayer, btnVideo);
    }

    /// <summary>
    /// Cuts 30 * 60 = 1800 from the remaining time. For example, 2500 leaves 700 and the countdown
    /// continues. From 1500 the time drops to -300, is clamped to 0 and the wait ends as OnTimeEnd.
    /// </summary>
    public void DoReward()
    {
        minerData.UnLockTime -= 30 * 60;
        if (minerData.UnLockTime <= 0)
        {
            minerData.UnLockTime = 0;
            PlaySoundManager.PlayButtonSound();
            isTimer = false;
            minerData.MineLockType = MineLockType.OnTimeEnd;
            SetUnlockState();
        }
    }

    private void OnBtnDiamondClick()
    {
        // Price is the remaining time divided by 60 with integer division, so 125 costs 2 and
        // anything under 60 costs 0. Paying skips straight to OnTimeEnd.
        int value = minerData.UnLockTime / 60;
        if (Playerinfo.Instance.Diamond >= value)
        {
            PlaySoundManager.PlayButtonSound();
            Playerinfo.Instance.Diamond -= value;
            isTimer = false;
            minerData.UnLockTime = 0;
            minerData.MineLockType = MineLockType.OnTimeEnd;
            SetUnlockState();
        }
        else
        {
            TipsView.ShowTips(GameConfigs.Tip_LackOfDiamonds);
        }
    }

    /// <summary>
    /// Confirming after the wait moves the Miner to RemoveObsComplete, where SetUnlockState swaps
    /// back to the unlock buttons.
    /// </summary>
    private void OnBtnUnlockClick()
    {
        //点击解除障碍完成
        PlaySoundManager.Instance.PlayAudio("RemoveObs", -1);
        minerData.MineLockType = MineLockType.RemoveObsComplete;
        SetUnlockState();
    }

    /// <summary>
    /// Each GameTimer event takes one unit from UnLockTime and refreshes the slider, the diamond
    /// price and the time label. The slider shows remaining time over RemoveObstaclesTime, so 300
    /// of 600 gives 0.5. Reaching exactly 0 stops the timer and moves the Miner to OnTimeEnd.
    /// </summary>
    private void OnGameTimer(object value)
    {
        if (isTimer && minerData.UnLockTime >= 0)
        {
            minerData.UnLockTime -= 1;
            sldTime.value = (float)minerData.UnLockTime / data.Data.RemoveObstaclesTime;
            lblDiamondValue.text = (minerData.UnLockTime / 60).ToString();
            lblRemoveObsTime.text = GameTools.TimeToString(out _, out _, out _, minerData.UnLockTime);
            if (minerData.UnLockTime == 0)
            {
                isTimer = false;
                minerData.MineLockType = MineLockType.OnTimeEnd;
                SetUnlockState();
            }
        }
    }

    /// <summary>
    /// Maps state to visibility. Layers without an obstacle show only the unlock buttons; obstacle
    /// layers show the time group and pick a sub-panel by MineLockType. The OnTime case also
    /// re-arms isTimer, so reopening a panel whose Miner is mid-countdown resumes counting. Lock
    /// types with no case leave the sub-panels as they were.
    /// </summary>
    private void SetUnlockState()
    {
        groupButton.SetActive(!data.IsObstacle);
        groupTime.SetActive(data.IsObstacle);
        OnGoldChange(null);
        if (data.IsObstacle)
        {
            switch (minerData.MineLockType)
            {
                case MineLockType.Lock:
                    objRemoveObs.SetActive(true);
                    objSlider.SetActive(false);
                    objUnlock.SetActive(false);
                    lblGoldSpend.text = GameTools.GoldToString(data.RemoveObstaclesSpend(mainlandId));
                    // In Lock, the label shows the full RemoveObstaclesTime that the wait would
                    // take.
                    lblRemoveObsTime.text = GameTools.TimeToString(out _, out _, out _, data.Data.RemoveObstaclesTime);
                    break;
                case MineLockType.OnTime:
                    isTimer = true;
                    objRemoveObs.SetActive(false);
                    objSlider.SetActive(true);
                    objUnlock.SetActive(false);
                    break;
                case MineLockType.OnTimeEnd:
                    objRemoveObs.SetActive(false);
                    objSlider.SetActive(false);
                    objUnlock.SetActive(true);
                    break;
                // Overrides the group visibility set above, so an obstacle layer can now be
                // unlocked like any other.
                case MineLockType.RemoveObsComplete:
                    groupButton.SetActive(true);
                    groupTime.SetActive(false);
                    RefreshUnlockSpend();
                    break;
            }
        }
        else
        {
            RefreshUnlockSpend();
        }
    }

    private void RefreshUnlockSpend()
    {
        //解锁价格
        lblUnlockDiamondValue.text = data.Data.UnlockDiamond.ToString();
        lblUnlockGoldValue.text = GameTools.GoldToString(data.UnlockSpend(mainlandId));
    }

    /// <summary>
    /// Clearing isTimer stops countdown ticks while the panel is hidden; the remaining time stays
    /// on the Miner.
    /// </summary>
    public void OnClose()
    {
        isTimer = false;
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        CancelEvent();
    }
}
