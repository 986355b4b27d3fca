/*
 * Runs a level-up panel for one of three actor kinds (ElevatorWorker, MiningArea,
 * WarehouseWorker). It shows each stat at the current level beside its value at the target level,
 * plus a progress bar toward the next boost level, a diamond reward and a gold cost, and it
 * applies the upgrade on request. OnOpen reads the actor type and layer, subscribes to gold-change
 * and timer events, and calls RefreshSelectLevelUp. That method fixes the step size in
 * selectLeveUp and then calls RefreshInfo to rebuild every displayed value. OnLevelUp relies on
 * the selectLeveUp and levelUpSpend left by the last refresh, so a refresh must have run since the
 * state last changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpView : ViewBase
{
    /// <summary>
    /// Step choices for one upgrade. One, Ten and Fifty map to fixed steps in RefreshSelectLevelUp,
    /// while Max asks NumericalFormula.GetMaxLevelUp for the step.
    /// </summary>
    private enum LevelUpType
    {
        One,
        Ten,
        Fifty,
        Max,
    }

    /// <summary>
    /// The UI references from here through groupHead stay null until InitView resolves them from
    /// hierarchy paths under this transform.
    /// </summary>
    private Text lblTitle = null;
    private Image picHeadIcon = null;
    private Button btnRoleCard = null;
    private Button btnClose = null;
    private Slider sdlHeadLevel = null;
    private Text lblSdlHeadLevelValue = null;
    private Text lblHeadLevel = null;
    private Text lblHeadAddValue = null;
    private Slider sldLevel = null;
    private Slider sldAddLevel = null;
    private Text lblAddDiamondValue = null;
    private Text lblLevelUpPrompt = null;
    private Button btnLevel_1 = null;
    private Button btnLevel_10 = null;
    private Button btnLevel_50 = null;
    private Button btnLevel_Max = null;
    private Image picSelect = null;
    private Button btnLevelUp = null;
    private Text lblAddLevel = null;
    private Text lblGoldValue = null;
    private Transform groupInfo = null;
    private Image picHead = null;
    private GameObject groupHead = null;

    /// <summary>
    /// Comes from the first OnOpen argument. It chooses which actor every refresh and upgrade
    /// reads, and it is the lookup key for dicSelectLevelUpType and DicNowSelectCard.
    /// </summary>
    private ActorType actorType;
    /// <summary>
    /// Pooled stat rows parented under groupInfo. This class only adds rows and hides the surplus
    /// ones, so the list can be longer than the row count the current actor needs.
    /// </summary>
    private List<LevelUpItemValue> listLevelUpItem;
    /// <summary>
    /// Per-row display data, index-aligned with listLevelUpItem and reused across refreshes rather
    /// than rebuilt.
    /// </summary>
    private List<LevelUpItemValue.LevelUpItemValueData> listLevelUpItemData;
    /// <summary>
    /// Number of levels the next upgrade adds: 1, 10, 50, the GetMaxLevelUp result, or 0 when the
    /// actor is already at its maximum level.
    /// </summary>
    private int selectLeveUp;
    /// <summary>
    /// Comes from the second OnOpen argument. It selects the Miner for MiningArea and is passed to
    /// every NumericalFormula call.
    /// </summary>
    private int layer;
    /// <summary>
    /// Gold cost for reaching the target level, computed in RefreshInfo. OnLevelUp both checks the
    /// balance against this cached value and subtracts it.
    /// </summary>
    private double levelUpSpend;
    /// <summary>
    /// Diamond amount shown on the panel. It comes from GetLevelUpAddDiamond, or from the reward
    /// dictionary when that returns 0.
    /// </summary>
    private int addDiamondVlaue;

    /// <summary>
    /// Remembered step choice per actor type for the life of this view instance. Only the three
    /// keys added in the constructor exist, so any other actorType makes the indexer throw
    /// KeyNotFoundException in OnOpen, OnGoldChange and OnBtnSelectLevelClick.
    /// </summary>
    Dictionary<ActorType, LevelUpType> dicSelectLevelUpType;

    public LevelUpView()
    {
        listLevelUpItem = new List<LevelUpItemValue>();
        listLevelUpItemData = new List<LevelUpItemValue.LevelUpItemValueData>();
        selectLeveUp = 1;
        layer = 1;
        // Every actor type starts on a step of one level.
        dicSelectLevelUpType = new Dictionary<ActorType, LevelUpType>()
        {
            {ActorType.ElevatorWorker,LevelUpType.One},
            {ActorType.MiningArea,LevelUpType.One},
            {ActorType.WarehouseWorker,LevelUpType.One}
        };
    }

    /// <summary>
    /// The path strings must match the prefab hierarchy exactly. btnRoleCard is the Button on the
    /// same object as the head icon, so clicking the icon opens the role card.
    /// </summary>
    protected override void InitView()
    {
        lblTitle = GameTools.FindComponent<Text>(transform, "GroupBackGround/lblTitle");
        picHeadIcon = GameTools.FindComponent<Image>(transform, "GroupBackGround/GroupTop/GroupHead/picIconBg/picIcon");
        btnRoleCard = picHeadIcon.GetComponent<Button>();
        btnClose = GameTools.FindComponent<Button>(transform, "picMask");
        lblSdlHeadLevelValue = GameTools.FindComponent<Text>(transform, "GroupBackGround/GroupTop/GroupHead/sdlLevel/lblSliderValue");
        sdlHeadLevel = GameTools.FindComponent<Slider>(transform, "GroupBackGround/GroupTop/GroupHead/sdlLevel");
        lblHeadLevel = GameTools.FindComponent<Text>(transform, "GroupBackGround/GroupTop/GroupHead/picLevelBg/lblLevel");
        lblHeadAddValue = GameTools.FindComponent<Text>(transform, "GroupBackGround/GroupTop/GroupHead/picAdd/lblAddValue");
        sldLevel = GameTools.FindComponent<Slider>(transform, "GroupBackGround/GroupTop/GroupLevel/sldLevel");
        sldAddLevel = GameTools.FindComponent<Slider>(transform, "GroupBackGround/GroupTop/GroupLevel/sldAddLevel");
        lblAddDiamondValue = GameTools.FindComponent<Text>(transform, "GroupBackGround/GroupTop/GroupLevel/sldLevel/GroupDiamond/picDiamond/lblDiamondValue");
        lblLevelUpPrompt = GameTools.FindComponent<Text>(transform, "GroupBackGround/GroupTop/GroupLevel/lblPrompt");
        btnLevel_1 = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupBottom/GorupLevel/lblLevel_1");
        btnLevel_10 = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupBottom/GorupLevel/lblLevel_10");
        btnLevel_50 = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupBottom/GorupLevel/lblLevel_50");
        btnLevel_Max = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupBottom/GorupLevel/lblLevel_Max");
        picSelect = GameTools.FindComponent<Image>(transform, "GroupBackGround/GroupBottom/GorupLevel/picSelect");
        btnLevelUp = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupBottom/GroupLevelUp/btnLevel");
        lblAddLevel = GameTools.FindComponent<Text>(transform, "GroupBackGround/GroupBottom/GroupLevelUp/btnLevel/picBg/lblLevelValue");
        lblGoldValue = GameTools.FindComponent<Text>(transform, "GroupBackGround/GroupBottom/GroupLevelUp/LevelGold/lblGoldValue");
        // These two lookups use transform.Find directly. Find returns null when a path is missing,
        // and reading .gameObject on that null throws.
        groupInfo = transform.Find("GroupBackGround/GroupInfo");
        picHead = GameTools.FindComponent<Image>(transform, "GroupBackGround/GroupTop/picHead");
        groupHead = transform.Find("GroupBackGround/GroupTop/GroupHead").gameObject;
    }

    /// <summary>
    /// Each step button's lambda captures its own LevelUpType, so all four share one handler.
    /// </summary>
    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
        btnLevel_1.onClick.AddListener(() => { OnBtnSelectLevelClick(LevelUpType.One); });
        btnLevel_10.onClick.AddListener(() => { OnBtnSelectLevelClick(LevelUpType.Ten); });
        btnLevel_50.onClick.AddListener(() => { OnBtnSelectLevelClick(LevelUpType.Fifty); });
        btnLevel_Max.onClick.AddListener(() => { OnBtnSelectLevelClick(LevelUpType.Max); });
        btnLevelUp.onClick.AddListener(OnBtnLevelUpClick);
        btnRoleCard.onClick.AddListener(OnBtnRoleCardClick);
    }

    /// <summary>
    /// RemoveAllListeners clears every non-persistent listener on these buttons, including any
    /// added outside RegisterEvent.
    /// </summary>
    protected override void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        btnLevel_1.onClick.RemoveAllListeners();
        btnLevel_10.onClick.RemoveAllListeners();
        btnLevel_50.onClick.RemoveAllListeners();
        btnLevel_Max.onClick.RemoveAllListeners();
        btnLevelUp.onClick.RemoveAllListeners();
        btnRoleCard.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// value[0] must be a boxed ActorType and value[1] a boxed int. Wrong types throw
    /// InvalidCastException, and fewer than two elements throws IndexOutOfRangeException. The
    /// refresh reuses the step last chosen for this actor type.
    /// </summary>
    public override void OnOpen(object[] value)
    {
        base.OnOpen(value);
        //消息监听
        EventDispatcher.Instance.AddListenerTrigger("OnGoldChange", OnGoldChange);
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
        actorType = (ActorType)value[0];
        layer = (int)value[1];
        RefreshSelectLevelUp(dicSelectLevelUpType[actorType]);
        RefreshRoleCard();
    }
    //金币值改变
    private void OnGoldChange(object value)
    {
        // Rebuilds the whole panel, so the affordability color and the button state follow the
        // gold balance. A Max step is recomputed at the same time.
        RefreshSelectLevelUp(dicSelectLevelUpType[actorType]);
    }
    //刷新标题信息
    private void RefreshRoleCard()
    {
        // With at least three selected cards, the card group is shown and this actor's card is
        // read from the dictionary, whose indexer throws if actorType is not a key. With fewer
        // cards, only the plain actor icon is shown.
        picHead.gameObject.SetActive(Singletons<Playerinfo>.Instance.DicNowSelectCard.Count < 3);
        groupHead.gameObject.SetActive(Singletons<Playerinfo>.Instance.DicNowSelectCard.Count >= 3);
        if (Singletons<Playerinfo>.Instance.DicNowSelectCard.Count >= 3)
        {
            RoleCard temp = Singletons<Playerinfo>.Instance.DicNowSelectCard[actorType];
            picHeadIcon.sprite = ResourceManager.LoadTexture(temp.DataTemp.Data.Icon);
            lblSdlHeadLevelValue.text = temp.NowNum + "/" + temp.MaxNum;
            // The float cast avoids integer division. NowNum 3 and MaxNum 10 give the label "3/10"
            // and a slider value of 0.3, where plain int division would give 0.
            sdlHeadLevel.value = (float)temp.NowNum / temp.MaxNum;
            lblHeadLevel.text = "Level " + temp.Level;
            lblHeadAddValue.text = "x" + temp.LevelDataTemp.Data.AdditionValue;
        }
        else
        {
            picHead.sprite = GameTools.GetActorIconSprite(actorType);
        }
    }
    //更新属性信息
    private void RefreshInfo()
    {
        // The elevator panel has four stat rows and the mining and warehouse panels have five. Any
        // other actor type leaves count at 0, so every row stays hidden.
        int count = 0;
        switch (actorType)
        {
            case ActorType.ElevatorWorker:
                count = 4;
                break;
            case ActorType.MiningArea:
                count = 5;
                break;
            case ActorType.WarehouseWorker:
                count = 5;
                break;
        }
        // Grows the data list so that indexes 0 to count-1 exist before the switch below writes to
        // them. Entries from earlier refreshes are reused.
        for (int i = 0; i < count; i++)
        {
            LevelUpItemValue.LevelUpItemValueData temp;
            if (i >= listLevelUpItemData.Count)
            {
                temp = new LevelUpItemValue.LevelUpItemValueData();
                listLevelUpItemData.Add(temp);
            }
            else
            {
                temp = listLevelUpItemData[i];
            }

        }
        int nowLevel = 1;
        int nextLevel = 1;
        switch (actorType)
        {
            //筒仓升级面板
            case ActorType.ElevatorWorker:
                nowLevel = GameTools.GetNowActor<ElevatorWorker>(actorType).Level;
                // The target level is capped at MaxLevel: level 95 with a step of 10 and a maximum
                // of 100 gives nextLevel 100. When selectLeveUp is 0, nextLevel equals nowLevel,
                // so each current and projected value match.
                nextLevel = nowLevel + selectLeveUp;
                ElevatorWorker elevatorWorker = GameTools.GetNowActor<ElevatorWorker>(actorType);
                if (nextLevel > elevatorWorker.DataTemp.MaxLevel)
                {
                    nextLevel = elevatorWorker.DataTemp.MaxLevel;
                }
                // In every row, value is computed at nowLevel and addValue at nextLevel. The panel
                // shows them side by side as the gain from the upgrade.
                listLevelUpItemData[0].iconName = "UI_Icon_Skill16";
                listLevelUpItemData[0].name = "Total Transportation";
                listLevelUpItemData[0].value = GameTools.GoldToString(NumericalFormula.GetAllWorkerAbility(actorType, layer, nowLevel)) + "/s";
                listLevelUpItemData[0].goldIconName = "1";
                listLevelUpItemData[0].addValue = GameTools.GoldToString(NumericalFormula.GetAllWorkerAbility(actorType, layer, nextLevel)) + "/s";
                listLevelUpItemData[0].skillType = SkillType.WorkerAbility;

                listLevelUpItemData[1].iconName = "UI_Icon_Skill07";
                listLevelUpItemData[1].name = "Load";
                listLevelUpItemData[1].value = GameTools.GoldToString(NumericalFormula.GetWorkerAbility(actorType, layer, nowLevel));
                listLevelUpItemData[1].goldIconName = "1";
                listLevelUpItemData[1].addValue = GameTools.GoldToString(NumericalFormula.GetWorkerAbility(actorType, layer, nextLevel));
                listLevelUpItemData[1].skillType = SkillType.WorkerAbility;

                listLevelUpItemData[2].iconName = "UI_Icon_Skill08";
                listLevelUpItemData[2].name = "Movement Speed";
                listLevelUpItemData[2].value = elevatorWorker.GetNowLevelDataTemp.GetMoveSpeed(elevatorWorker.NowWorkAdmin).ToString("0.0");
                listLevelUpItemData[2].goldIconName = "0";
                listLevelUpItemData[2].addValue = elevatorWorker.GetDataTempByLevel(nextLevel).GetMoveSpeed(elevatorWorker.NowWorkAdmin).ToString("0.0");
                listLevelUpItemData[2].skillType = SkillType.MoveSpeed;

                listLevelUpItemData[3].iconName = "UI_Icon_Skill09";
                listLevelUpItemData[3].name = "Loading Speed";
                listLevelUpItemData[3].value = GameTools.GoldToString(NumericalFormula.GetWorkSpeed(actorType, layer, nowLevel, true)) + "/s";
                listLevelUpItemData[3].goldIconName = "1";
                listLevelUpItemData[3].addValue = GameTools.GoldToString(NumericalFormula.GetWorkSpeed(actorType, layer, nextLevel, true)) + "/s";
                listLevelUpItemData[3].skillType = SkillType.WorkSpeed;
                break;
            //矿井面板
            case ActorType.MiningArea:
                // For MiningArea, levels belong to the Miner of the current layer rather than to
                // the area as a whole.
                nowLevel = GameTools.GetNowActor<MiningArea>(actorType).GetMinerByLayer(layer).Level;
                nextLevel = nowLevel + selectLeveUp;
                Miner miner = GameTools.GetNowActor<MiningArea>(actorType).GetMinerByLayer(layer);
                if (nextLevel > miner.DataTemp.MaxLevel)
                {
                    nextLevel = miner.DataTemp.MaxLevel;
                }
                listLevelUpItemData[0].iconName = "UI_Icon_Skill06";
                listLevelUpItemData[0].name = "Total Collection";
                listLevelUpItemData[0].value = (GameTools.GoldToString(NumericalFormula.GetAllWorkerAbility(actorType, layer, nowLevel)) + "/s");
                listLevelUpItemData[0].goldIconName = "1";
                listLevelUpItemData[0].addValue = GameTools.GoldToString(NumericalFormula.GetAllWorkerAbility(actorType, layer, nextLevel)) + "/s";
                listLevelUpItemData[0].skillType = SkillType.WorkerAbility;

                listLevelUpItemData[1].iconName = "UI_Icon_Skill14";
                listLevelUpItemData[1].name = "Farmers";
                listLevelUpItemData[1].value = miner.GetNowLevelDataTemp.Data.WorkerCount.ToString();
                listLevelUpItemData[1].goldIconName = "0";
                listLevelUpItemData[1].addValue = miner.GetDataTempByLevel(nextLevel).Data.WorkerCount.ToString();
                listLevelUpItemData[1].skillType = SkillType.LevelUpCost;

                listLevelUpItemData[2].iconName = "UI_Icon_Skill12";
                listLevelUpItemData[2].name = "Walking Speed";
                listLevelUpItemData[2].value = miner.GetNowLevelDataTemp.GetMoveSpeed(miner.NowWorkAdmin).ToString("0.0");
                listLevelUpItemData[2].goldIconName = "0";
                listLevelUpItemData[2].addValue = miner.GetDataTempByLevel(nextLevel).GetMoveSpeed(miner.NowWorkAdmin).ToString("0.0");
                listLevelUpItemData[2].skillType = SkillType.MoveSpeed;

                listLevelUpItemData[3].iconName = "UI_Icon_Skill10";
                listLevelUpItemData[3].name = "Collection Speed";
                listLevelUpItemData[3].value = GameTools.GoldToString(NumericalFormula.GetWorkSpeed(actorType, layer, nowLevel, true)) + "/s";
                listLevelUpItemData[3].goldIconName = "1";
                listLevelUpItemData[3].addValue = GameTools.GoldToString(NumericalFormula.GetWorkSpeed(actorType, layer, nextLevel, true)) + "/s";
                listLevelUpItemData[3].skillType = SkillType.WorkSpeed;

                listLevelUpItemData[4].iconName = "UI_Icon_Skill13";
                listLevelUpItemData[4].name = "Worker Capacity";
                listLevelUpItemData[4].value = GameTools.GoldToString(NumericalFormula.GetWorkerAbility(actorType, layer, nowLevel));
                listLevelUpItemData[4].goldIconName = "1";
                listLevelUpItemData[4].addValue = GameTools.GoldToString(NumericalFormula.GetWorkerAbility(actorType, layer, nextLevel));
                listLevelUpItemData[4].skillType = SkillType.WorkerAbility;
                break;
            //仓库管理面板
            case ActorType.WarehouseWorker:
                nowLevel = GameTools.GetNowActor<WarehouseWorker>(actorType).Level;
                nextLevel = nowLevel + selectLeveUp;
                WarehouseWorker warehouse = GameTools.GetNowActor<WarehouseWorker>(actorType);
                if (nextLevel > warehouse.DataTemp.MaxLevel)
                {
                    nextLevel = warehouse.DataTemp.MaxLevel;
                }
                listLevelUpItemData[0].iconName = "UI_Icon_Skill16";
                listLevelUpItemData[0].name = "Total Transportation";
                listLevelUpItemData[0].value = (GameTools.GoldToString(NumericalFormula.GetAllWorkerAbility(actorType, layer, nowLevel)) + "/s");
                listLevelUpItemData[0].goldIconName = "1";
                listLevelUpItemData[0].addValue = GameTools.GoldToString(NumericalFormula.GetAllWorkerAbility(actorType, layer, nextLevel)) + "/s";
                listLevelUpItemData[0].skillType = SkillType.WorkerAbility;

                listLevelUpItemData[1].iconName = "UI_Icon_Skill11";
                listLevelUpItemData[1].name = "Transporters";
                listLevelUpItemData[1].value = warehouse.GetNowLevelDataTemp.Data.WorkerCount.ToString();
                listLevelUpItemData[1].goldIconName = "0";
                listLevelUpItemData[1].addValue = warehouse.GetDataTempByLevel(nextLevel).Data.WorkerCount.ToString();
                listLevelUpItemData[1].skillType = SkillType.LevelUpCost;

                listLevelUpItemData[2].iconName = "UI_Icon_Skill15";
                listLevelUpItemData[2].name = "Load per Transporters";
                listLevelUpItemData[2].value = GameTools.GoldToString(NumericalFormula.GetWorkerAbility(actorType, layer, nowLevel));
                listLevelUpItemData[2].goldIconName = "1";
                listLevelUpItemData[2].addValue = GameTools.GoldToString(NumericalFormula.GetWorkerAbility(actorType, layer, nextLevel));
                listLevelUpItemData[2].skillType = SkillType.WorkerAbility;

                listLevelUpItemData[3].iconName = "UI_Icon_Skill17";
                listLevelUpItemData[3].name = "Loading Speed";
                listLevelUpItemData[3].value = GameTools.GoldToString(NumericalFormula.GetWorkSpeed(actorType, layer, nowLevel, true)) + "/s";
                listLevelUpItemData[3].goldIconName = "1";
                listLevelUpItemData[3].addValue = GameTools.GoldToString(NumericalFormula.GetWorkSpeed(actorType, layer, nextLevel, true)) + "/s";
                listLevelUpItemData[3].skillType = SkillType.WorkSpeed;

                listLevelUpItemData[4].iconName = "UI_Icon_Skill18";
                listLevelUpItemData[4].name = "Walking Speed";
                listLevelUpItemData[4].value = warehouse.GetNowLevelDataTemp.GetMoveSpeed(warehouse.NowWorkAdmin).ToString("0.0");
                listLevelUpItemData[4].goldIconName = "0";
                listLevelUpItemData[4].addValue = warehouse.GetDataTempByLevel(nextLevel).GetMoveSpeed(warehouse.NowWorkAdmin).ToString("0.0");
                listLevelUpItemData[4].skillType = SkillType.MoveSpeed;
                break;
        }

        // Hides every pooled row first so that rows left over from a panel with more rows do not
        // remain visible. The loop below reactivates only the first count rows.
        for (int i = 0; i < listLevelUpItem.Count; i++)
        {
            listLevelUpItem[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < count; i++)
        {
            if (i >= listLevelUpItem.Count)
            {
                // A new row is instantiated from the loaded LevelUpItemValue prefab. Assigning
                // transform.parent keeps the row's world transform, so local scale and position
                // are reset afterwards to seat it inside groupInfo.
                LevelUpItemValue temp = LevelUpItemValue.Instantiate(ResourceManager.LoadItem<LevelUpItemValue>("LevelUpItemValue"));
                temp.transform.parent = groupInfo;
                temp.transform.localScale = Vector3.one;
                temp.transform.localPosition = Vector3.zero;
                temp.RefreshItem(listLevelUpItemData[i], layer);
                temp.OnGameTimer(actorType, layer);
                listLevelUpItem.Add(temp);
            }
            else
            {
                listLevelUpItem[i].gameObject.SetActive(true);
                listLevelUpItem[i].RefreshItem(listLevelUpItemData[i], layer);
                listLevelUpItem[i].OnGameTimer(actorType, layer);
            }
        }
        KeyValuePair<int, int[]> temps;
        float nowProgress = 0;
        float NextProgress = 0f;
        // Returns the bar fill for nowLevel and fills temps. temps.Value[1] is read as the next
        // boost level, and temps.Key is later used as the key into the reward-diamond dictionary.
        nowProgress = NumericalFormula.GetLevelProgress(nowLevel, out temps, layer, actorType);
        int nextBoostLevel = temps.Value[1];
        lblLevelUpPrompt.text = "Next boost at level " + nextBoostLevel + ".";
        // If the target reaches the boost level, the add bar is drawn full. At level 20 with a
        // boost at 25 and a step of 10, nextLevel is 30, so NextProgress is 1. GetLevelProgress is
        // still called so that temps describes nextLevel for the diamond lookup below.
        if (nextLevel >= nextBoostLevel)
        {
            NextProgress = 1;
            NumericalFormula.GetLevelProgress(nextLevel, out temps, layer, actorType);
        }
        else
        {
            NextProgress = NumericalFormula.GetLevelProgress(nextLevel, out temps, layer, actorType);
        }
        sldAddLevel.value = NextProgress;
        sldLevel.value = nowProgress;
        // When the formula yields 0, the amount is read from the actor's DicRewardDiamondValue
        // using temps.Key from the nextLevel call. That indexer throws if the key is missing.
        addDiamondVlaue = NumericalFormula.GetLevelUpAddDiamond(nowLevel, nextLevel, layer, actorType);

        if (addDiamondVlaue == 0)
        {
            switch (actorType)
            {
                case ActorType.ElevatorWorker:
                    ElevatorWorkerDataModule temp = GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).DataTemp;
                    addDiamondVlaue = temp.DicRewardDiamondValue[temps.Key];
                    break;
                case ActorType.MiningArea:
                    MineWorkerDataModule mineTemp = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(layer).DataTemp;
                    addDiamondVlaue = mineTemp.DicRewardDiamondValue[temps.Key];
                    break;
                case ActorType.WarehouseWorker:
                    WarehouseWorkerDataModule warehouseTemp = GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).DataTemp;
                    addDiamondVlaue = warehouseTemp.DicRewardDiamondValue[temps.Key];
                    break;
            }
        }
        switch (actorType)
        {
            case ActorType.ElevatorWorker:
                lblTitle.text = "Haulier Level" + nowLevel.ToString();
                break;
            case ActorType.MiningArea:
                // Only the mining title includes the layer number, since each layer has its own
                // Miner and level.
                lblTitle.text = "Farmer Shaft" + layer + " Level" + nowLevel.ToString();
                break;
            case ActorType.WarehouseWorker:
                lblTitle.text = "Warehouse Level" + nowLevel.ToString();
                break;
        }
        lblAddDiamondValue.text = addDiamondVlaue.ToString();
        // The cost is computed from the capped nextLevel, so a large step near the maximum is
        // priced only up to MaxLevel.
        levelUpSpend = NumericalFormula.GetLevelUpSpend(layer, nextLevel, actorType);

        lblGoldValue.text = GameTools.GoldToString(levelUpSpend);
        // The button is enabled only when gold covers the cost and the cost is nonzero. A cost of
        // 0 keeps it disabled even with enough gold, while the gold label turns red only when gold
        // is short.
        var isCanLevelUp = Singletons<Playerinfo>.Instance.Gold >= levelUpSpend;
        btnLevelUp.interactable = isCanLevelUp && levelUpSpend != 0;
        lblGoldValue.color = isCanLevelUp ? Color.white : Color.red;
        sldLevel.value = nowProgress;
        // Shows the active step, which reads "x0" when the actor is at its maximum level.
        lblAddLevel.text = "Level Up x" + selectLeveUp.ToString();
    }
    //设置选择升级
    private void RefreshSelectLevelUp(LevelUpType type)
    {
        //是否满级
        bool isMaxLevel = false;
        int level = 0;
        int maxLevel = 0;
        switch (actorType)
        {
            case ActorType.ElevatorWorker:
                level = GameTools.GetNowActor<ElevatorWorker>(actorType).Level;
                maxLevel = GameTools.GetNowActor<ElevatorWorker>(actorType).DataTemp.MaxLevel;
                break;
            case ActorType.MiningArea:
                level = GameTools.GetNowActor<MiningArea>(actorType).GetMinerByLayer(layer).Level;
                maxLevel = GameTools.GetNowActor<MiningArea>(actorType).GetMinerByLayer(layer).DataTemp.MaxLevel;
                break;
            case ActorType.WarehouseWorker:
                level = GameTools.GetNowActor<WarehouseWorker>(actorType).Level;
                maxLevel = GameTools.GetNowActor<WarehouseWorker>(actorType).DataTemp.MaxLevel;
                break;
        }
        // Maximum level is detected by exact equality with MaxLevel, not by a greater-or-equal
        // test.
        isMaxLevel = level == maxLevel;
        switch (type)
        {
            case LevelUpType.One:
                selectLeveUp = 1;
                SetSelectPos(btnLevel_1.transform.localPosition);
                break;
            case LevelUpType.Ten:
                selectLeveUp = 10;
                SetSelectPos(btnLevel_10.transform.localPosition);
                break;
            case LevelUpType.Fifty:
                selectLeveUp = 50;
                SetSelectPos(btnLevel_50.transform.localPosition);
                break;
            case LevelUpType.Max:
                // The Max step comes from GetMaxLevelUp, which is given only the layer and actor
                // type.
                selectLeveUp = NumericalFormula.GetMaxLevelUp(layer, actorType);
                SetSelectPos(btnLevel_Max.transform.localPosition);
                break;
        }
        // At maximum level the step is forced to 0 after the highlight has moved. The chosen
        // button stays marked, but the upgrade adds no levels.
        if (isMaxLevel)
        {
            selectLeveUp = 0;
        }
        RefreshInfo();
    }
    //按钮使用选择框更新
    private void SetSelectPos(Vector3 pos)
    {
        // picSelect and the step buttons share the GorupLevel parent, so copying a button's
        // localPosition places the highlight directly on it.
        picSelect.transform.localPosition = pos;
    }
    //选择等级按钮点击事件
    private void OnBtnSelectLevelClick(LevelUpType type)
    {
        // Clicking the step that is already active does nothing, with no sound and no refresh.
        // Otherwise the choice is stored for this actor type and the panel is rebuilt.
        if (dicSelectLevelUpType[actorType] == type)
        {
            return;
        }
        PlaySoundManager.PlayButtonSound();
        dicSelectLevelUpType[actorType] = type;
        RefreshSelectLevelUp(type);
    }
    private void OnBtnLevelUpClick()
    {
        // The level-up button is interactable only when the last refresh found the cost affordable
        // and nonzero.
        PlaySoundManager.PlayButtonSound();
        OnLevelUp();
    }
    //升级操作
    public void OnLevelUp()
    {
        // Guards only against the levelUpSpend cached by the last RefreshInfo. The target level is
        // recalculated below from selectLeveUp and MaxLevel.
        if (Singletons<Playerinfo>.Instance.Gold < levelUpSpend)
        {
            return;
        }
        int targetLevel = 0;
        switch (actorType)
        {
            case ActorType.ElevatorWorker:
                ElevatorWorker actor = GameTools.GetNowActor<ElevatorWorker>(actorType);
                int nowLevel = actor.Level;
                // nowLevel and diamond are declared in this first case section, but all switch
                // sections share one scope, so the later cases assign them without redeclaring.
                int diamond = 0;
                // Diamonds are summed over levels nowLevel+1 through targetLevel inclusive, capped
                // at MaxLevel. Level 8 with a step of 10 and max 15 sums levels 9..15.
                targetLevel = nowLevel + selectLeveUp;
                if (targetLevel > actor.DataTemp.MaxLevel)
                {
                    targetLevel = actor.DataTemp.MaxLevel;
                }
                for (int i = nowLevel + 1; i <= targetLevel; i++)
                {
                    diamond += actor.GetDataTempByLevel(i).Data.Diamond;
                }
                if (diamond > 0)
                {
                    Singletons<Playerinfo>.Instance.Diamond += diamond;
                    // The diamond animation view opens only when the summed reward is positive.
                    Singletons<ViewManager>.Instance.OpenView<MoneyAnimationView>(CurrencyType.Diamond);
                }
                // The level is written only after the diamond loop, because that loop starts from
                // the old level plus one.
                actor.Level = targetLevel;
                PlaySoundManager.Instance.PlayAudio("ElevatorLevelUp", -1);
                break;
            case ActorType.WarehouseWorker:
                WarehouseWorker warehouseWorker = GameTools.GetNowActor<WarehouseWorker>(actorType);
                nowLevel = warehouseWorker.Level;
                diamond = 0;
                targetLevel = nowLevel + selectLeveUp;
                if (targetLevel > warehouseWorker.DataTemp.MaxLevel)
                {
                    targetLevel = warehouseWorker.DataTemp.MaxLevel;
                }
                for (int i = nowLevel + 1; i <= targetLevel; i++)
                {
                    diamond += warehouseWorker.GetDataTempByLevel(i).Data.Diamond;
                }
                if (diamond > 0)
                {
                    Singletons<Playerinfo>.Instance.Diamond += diamond;
                    Singletons<ViewManager>.Instance.OpenView<MoneyAnimationView>(CurrencyType.Diamond);
                }
                warehouseWorker.Level = targetLevel;
                PlaySoundManager.Instance.PlayAudio("WarehouseLevelUp", -1);
                break;
            case ActorType.MiningArea:
                MiningArea miningArea = GameTools.GetNowActor<MiningArea>(actorType);
                nowLevel = miningArea.GetMinerByLayer(layer).Level;
                diamond = 0;
                targetLevel = nowLevel + selectLeveUp;
                if (targetLevel > miningArea.GetMinerByLayer(layer).DataTemp.MaxLevel)
                {
                    targetLevel = miningArea.GetMinerByLayer(layer).DataTemp.MaxLevel;
                }
                for (int i = nowLevel + 1; i <= targetLevel; i++)
                {
                    diamond += miningArea.GetMinerByLayer(layer).GetDataTempByLevel(i).Data.Diamond;
                }
                if (diamond > 0)
                {
                    Singletons<Playerinfo>.Instance.Diamond += diamond;
                    Singletons<ViewManager>.Instance.OpenView<MoneyAnimationView>(CurrencyType.Diamond);
                }
                // The Miner is looked up again by layer for each access, so the level written here
                // belongs to the same layer whose data was summed.
                miningArea.GetMinerByLayer(layer).Level = targetLevel;
                PlaySoundManager.Instance.PlayAudio("FarmerLevelUp", -1);
                break;
        }
        // Gold is subtracted after the level change, using the cached cost rather than one
        // recomputed for targetLevel. No panel refresh is called directly here.
        Singletons<Playerinfo>.Instance.Gold -= levelUpSpend;
        // Calls GuideManager.CloseGuide with its fixed arguments once every upgrade has been
        // applied.
        GuideManager.instance.CloseGuide(5, true);
    }
    //角色卡点击事件
    private void OnBtnRoleCardClick()
    {
        PlaySoundManager.PlayButtonSound();
        // Opens the role card view for this actor type, then closes this panel.
        Singletons<ViewManager>.Instance.OpenView<RoleCardView>(actorType);
        Singletons<ViewManager>.Instance.CloseView<LevelUpView>();
    }
    //定时器时间执行方法
    private void OnGameTimer(object value)
    {
        // Only active rows receive the tick, so hidden rows left in the pool are skipped.
        for (var i = 0; i < listLevelUpItem.Count; i++)
        {
            //更新属性信息
            if (listLevelUpItem[i].gameObject.activeSelf)
            {
                listLevelUpItem[i].OnGameTimer(actorType, layer);
            }
        }
    }
    //关闭面板
    public override void OnClose()
    {
        // Both event names must match the strings used in OnOpen exactly, or the listeners stay
        // registered after the panel closes.
        base.OnClose();
        //移除消息监听
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
        EventDispatcher.Instance.RemoveListenerTrigger("OnGoldChange", OnGoldChange);
    }
}
