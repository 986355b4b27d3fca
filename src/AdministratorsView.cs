/*
 * Lists the managers hired for one actor type (and, for a mining area, one layer): the manager
 * currently at work in its own row, and the idle ones below it, sorted by level, with a button to
 * hire another. OnOpen stores the actor type and layer, subscribes to timer, admin-data and gold
 * events, and calls InitData. InitData rebuilds the idle list and either shows every row or, from
 * ten idle managers up, filters the rows by the chosen skill tab. Rows come from a pool that only
 * grows and is hidden and refilled on each rebuild. A hire sets createAdmin, so the next rebuild
 * opens that manager's tab and scrolls to it, then clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AdministratorsView : ViewBase
{
    private Text lblTitle;
    private Button btnClose;
    /// <summary>
    /// Fixed row for the manager at work. It is refreshed with index 0 and hidden when the actor
    /// has no working manager.
    /// </summary>
    private AdministratorsItem workItem;
    /// <summary>
    /// Holds the four skill tabs and is shown only when ten or more managers are idle.
    /// </summary>
    private GameObject groupButton;
    private Button btnMoveSpeed;
    private Button btnLevelUpSpend;
    private Button btnWorkerAbility;
    private Button btnWorkSpeed;
    private Transform content;
    private RectTransform scroll;
    [HideInInspector]
    public GroupSellView groupSell;
    private Button btnCreateAdmin;
    private Text lblCreateAdminText;
    private Text lblGoldValue;
    private Image picGoldIcon;
    private ActorType actorType;
    [HideInInspector]
    public int layer;
    private Administrators workItemData;
    /// <summary>
    /// Cost of the next hire, recomputed by every InitData. It is zero when CheckGuidePlay(6) is
    /// false.
    /// </summary>
    private double createAdminSpend;
    /// <summary>
    /// Manager hired by the last click. InitData reads it to choose the tab and to scroll, then
    /// clears it, so the scroll happens once per hire.
    /// </summary>
    private Administrators createAdmin;
    /// <summary>
    /// Idle managers (IsWork false) of the actor, sorted by level from high to low.
    /// </summary>
    private List<Administrators> listData = new List<Administrators>();
    /// <summary>
    /// Pool of row views matched to listData by position. Rows past the shown count stay hidden and
    /// are not destroyed.
    /// </summary>
    private List<AdministratorsItem> listItem = new List<AdministratorsItem>();
    /// <summary>
    /// Tab shown when the list is filtered and no hire is pending. It holds the last tab clicked,
    /// and WorkSpeed until a tab is clicked.
    /// </summary>
    private SkillType lastType = SkillType.WorkSpeed;
    protected override void InitView()
    {
        lblTitle = GameTools.FindComponent<Text>(transform, "GroupBackGround/lblTitle");
        btnClose = GameTools.FindComponent<Button>(transform, "picMask");
        workItem = GameTools.FindComponent<AdministratorsItem>(transform, "GroupBackGround/GroupWork/AdministratorsItem");
        groupButton = transform.Find("GroupBackGround/GroupIdle/GroupList/GroupButton").gameObject;
        btnMoveSpeed = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupIdle/GroupList/GroupButton/btnMoveSpeed");
        btnLevelUpSpend = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupIdle/GroupList/GroupButton/btnLevelUpSpend");
        btnWorkerAbility = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupIdle/GroupList/GroupButton/btnWorkerAbility");
        btnWorkSpeed = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupIdle/GroupList/GroupButton/btnWorkSpeed");
        content = transform.Find("GroupBackGround/GroupIdle/GroupList/Scroll View/Viewport/Content");
        scroll = GameTools.FindComponent<RectTransform>(transform, "GroupBackGround/GroupIdle/GroupList/Scroll View");
        groupSell = GameTools.FindComponent<GroupSellView>(transform, "GroupSell");
        // The sell dialog starts hidden; a sell click shows it.
        groupSell.gameObject.SetActive(false);
        btnCreateAdmin = GameTools.FindComponent<Button>(transform, "GroupBackGround/GroupIdle/btnCreateAdmin");
        lblCreateAdminText = GameTools.FindComponent<Text>(transform, "GroupBackGround/GroupIdle/btnCreateAdmin/Text");
        lblGoldValue = GameTools.FindComponent<Text>(transform, "GroupBackGround/GroupIdle/lblGoldValue");
        picGoldIcon = GameTools.FindComponent<Image>(transform, "GroupBackGround/GroupIdle/lblGoldValue/picGoldIcon");
    }

    /// <summary>
    /// Each tab button filters the list by its own skill type, and CancelEvent removes these
    /// listeners again.
    /// </summary>
    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
        this.btnMoveSpeed.onClick.AddListener(delegate
        {
            this.OnGroupButtonClick(SkillType.MoveSpeed);
        });
        this.btnLevelUpSpend.onClick.AddListener(delegate
        {
            this.OnGroupButtonClick(SkillType.LevelUpCost);
        });
        this.btnWorkerAbility.onClick.AddListener(delegate
        {
            this.OnGroupButtonClick(SkillType.WorkerAbility);
        });
        this.btnWorkSpeed.onClick.AddListener(delegate
        {
            this.OnGroupButtonClick(SkillType.WorkSpeed);
        });
        btnCreateAdmin.onClick.AddListener(OnBtnCreateAdminClick);
    }

    protected override void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        this.btnMoveSpeed.onClick.RemoveAllListeners();
        this.btnLevelUpSpend.onClick.RemoveAllListeners();
        this.btnWorkerAbility.onClick.RemoveAllListeners();
        this.btnWorkSpeed.onClick.RemoveAllListeners();
        btnCreateAdmin.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Expects value[0] to be an ActorType and value[1] the int layer; other shapes throw on the
    /// casts. OnClose removes the three event listeners added here, so a closed view stops
    /// rebuilding.
    /// </summary>
    public override void OnOpen(object[] value) { 
        base.OnOpen(value);
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
        EventDispatcher.Instance.AddListenerTrigger("OnInitAdminData", InitData);
        EventDispatcher.Instance.AddListenerTrigger("OnGoldChange", OnGoldChange);
        actorType = (ActorType)value[0];
        layer = (int)value[1];
        // Sets the tab icons per actor: a mining area has no worker-ability tab and uses a fixed
        // icon for the work-speed tab. Any other actor type matches no case and leaves the buttons
        // as they were.
        switch (actorType)
        {
            case ActorType.ElevatorWorker: 
                btnWorkerAbility.gameObject.SetActive(true);
                GameTools.FindComponent<Image>(btnWorkerAbility.transform, "Image").sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[SkillType.WorkerAbility]);
                GameTools.FindComponent<Image>(btnMoveSpeed.transform, "Image").sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[SkillType.MoveSpeed]);
                GameTools.FindComponent<Image>(btnLevelUpSpend.transform, "Image").sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[SkillType.LevelUpCost]);
                GameTools.FindComponent<Image>(btnWorkSpeed.transform, "Image").sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[SkillType.WorkSpeed]);
                break;
            case ActorType.MiningArea:
                btnWorkerAbility.gameObject.SetActive(false);
                GameTools.FindComponent<Image>(btnMoveSpeed.transform, "Image").sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[SkillType.MoveSpeed]);
                GameTools.FindComponent<Image>(btnLevelUpSpend.transform, "Image").sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[SkillType.LevelUpCost]);
                GameTools.FindComponent<Image>(btnWorkSpeed.transform, "Image").sprite = ResourceManager.LoadTexture("UI_Icon_Skill02");
                break;
            case ActorType.WarehouseWorker:
                btnWorkerAbility.gameObject.SetActive(true);
                GameTools.FindComponent<Image>(btnWorkerAbility.transform, "Image").sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[SkillType.WorkerAbility]);
                GameTools.FindComponent<Image>(btnMoveSpeed.transform, "Image").sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[SkillType.MoveSpeed]);
                GameTools.FindComponent<Image>(btnLevelUpSpend.transform, "Image").sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[SkillType.LevelUpCost]);
                GameTools.FindComponent<Image>(btnWorkSpeed.transform, "Image").sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[SkillType.WorkSpeed]);
                break;
        }
        lblTitle.text = GameConfigs.DicActorName[actorType] + "Manager";
        picGoldIcon.sprite = ResourceManager.LoadTextureByMainland("UI_Icon_Cu02");
        InitData(null);
        // Runs after InitData because it compares gold with the createAdminSpend that InitData
        // just set.
        OnGoldChange(null);
    }

    /// <summary>
    /// Re-evaluates only affordability on each gold change. Hiring stays enabled while gold covers
    /// createAdminSpend and the actor has fewer than 100 managers, and the price label turns red
    /// when gold is short.
    /// </summary>
    void OnGoldChange(object value)
    {
        bool isCanBuy = Singletons<Playerinfo>.Instance.Gold >= createAdminSpend;
        btnCreateAdmin.interactable = isCanBuy && GameTools.GetNowActor<Actor>(actorType).ListAdmin.Count < 100;
        lblGoldValue.color = isCanBuy ? Color.white : Color.red;
    }

    /// <summary>
    /// Rebuilds the whole view from the actor's data. It also runs on the OnInitAdminData event and
    /// after every hire.
    /// </summary>
    void InitData(object value)
    {
        //判断是否是引导
        if (GuideManager.instance.CheckGuidePlay(6))
        {
            createAdminSpend = NumericalFormula.GetCreateAdminSpend(actorType);
        }
        else
        {
            // When CheckGuidePlay(6) is false the hire costs nothing, so the gold check below
            // passes for any gold of zero or more.
            createAdminSpend = 0;
        }
        // Cleared first so that repeated calls don't add the same managers twice.
        listData.Clear();
        switch (actorType)
        {
            case ActorType.ElevatorWorker:
                workItemData = GameTools.GetNowActor<ElevatorWorker>(actorType).NowWorkAdmin;
                break;
            case ActorType.MiningArea:
                // For a mining area, the working manager belongs to the miner of the stored layer.
                workItemData = GameTools.GetNowActor<MiningArea>(actorType).GetMinerByLayer(layer).NowWorkAdmin;
                break;
            case ActorType.WarehouseWorker:
                workItemData = GameTools.GetNowActor<WarehouseWorker>(actorType).NowWorkAdmin;
                break;
        }
        // Only managers not at work go into the list; the working one shows in workItem instead.
        List<Administrators> listTemp = GameTools.GetNowActor<Actor>(actorType).ListAdmin;
        for (int i = 0; i < listTemp.Count; i++)
        {
            if(listTemp[i].IsWork == false)
            {
                listData.Add(listTemp[i]);
            }
        }

        workItem.gameObject.SetActive(workItemData != null);
        if (workItemData != null)
        {
            workItem.RefreshItem(workItemData, 0);
        }

        lblGoldValue.text = GameTools.GoldToString(createAdminSpend);
        // Every pooled row is hidden first. The refresh below shows only as many rows as it fills,
        // so leftover rows from a longer list stay hidden.
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }
        // Sorts by AdminLevel descending: when x has the higher level the comparer returns -1, so
        // x comes first. Equal levels return 0, and because List.Sort is not stable, their order
        // may change between rebuilds.
        listData.Sort(delegate (Administrators x, Administrators y)
        {
            int[] level = { (int)x.AdministratorsTemp.AdminLevel, (int)y.AdministratorsTemp.AdminLevel };
            if (level[0] > level[1])
            {
                return -1;
            }
            else if (level[0] < level[1])
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
        // Below ten idle managers, every row is shown, the tabs are hidden and the scroll view
        // grows into their space. From ten up, the list is filtered by one skill and the scroll
        // view is 100 units shorter and 50 lower to make room for the tabs.
        if (listData.Count < 10)
        {
            RefreshAllList();
            groupButton.SetActive(false);
            scroll.sizeDelta = new Vector2(883, 870);
            scroll.anchoredPosition = new Vector2(458, -460);
        }
        else
        {
            // A pending hire wins over lastType, so the new manager's tab opens even if another
            // tab was chosen before.
            if (createAdmin == null)
            {
                RefreshListByType(lastType);
            }
            else
            {
                RefreshListByType(createAdmin.AdministratorsTemp.SkillType);
            }

            groupButton.SetActive(true);
            scroll.sizeDelta = new Vector2(883, 770);
            scroll.anchoredPosition = new Vector2(458, -510);
        }
        // Cleared only after the refresh, because OnGoToCenter inside it reads createAdmin to
        // scroll to the new manager.
        createAdmin = null;

        // 100 is the cap on managers per actor. At the cap, the button shows the limit text and
        // stays disabled.
        bool isCanAdd = GameTools.GetNowActor<Actor>(actorType).ListAdmin.Count < 100;
        btnCreateAdmin.interactable = isCanAdd;
        lblCreateAdminText.text = isCanAdd ? "Hire manager" : "Upper limit";

        bool isCanBuy = Singletons<Playerinfo>.Instance.Gold >= createAdminSpend;
        // Overwrites the value set above, so the button ends enabled only when both the cap and
        // the gold allow a hire.
        btnCreateAdmin.interactable = isCanAdd && isCanBuy;
        lblGoldValue.color = isCanBuy ? Color.white : Color.red;
    }

    /// <summary>
    /// Fills rows with listData in order, reusing pooled rows and creating more when the pool is
    /// short. Row i gets index i.
    /// </summary>
    void RefreshAllList()
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (i >= listItem.Count)
            {
                AdministratorsItem item = CreateItem(listData[i], i);
                listItem.Add(item);
            }
            else
            {
                listItem[i].gameObject.SetActive(true);
                listItem[i].RefreshItem(listData[i], i);
            }
        }
        OnGoToCenter();
    }

    /// <summary>
    /// Highlights the tab for type (it gets one sprite, the other three another) and fills rows
    /// with only the managers of that skill, numbering them 0, 1, 2… among the filtered ones. For
    /// example, idle managers with skills A, B, A and type A fill rows 0 and 1.
    /// </summary>
    void RefreshListByType(SkillType type)
    {
        int activeItem = 0;
        switch (type)
        {
            case SkillType.LevelUpCost:
                btnLevelUpSpend.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_08a");
                btnMoveSpeed.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                btnWorkerAbility.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                btnWorkSpeed.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                break;
            case SkillType.MoveSpeed:
                btnLevelUpSpend.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                btnMoveSpeed.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_08a");
                btnWorkerAbility.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                btnWorkSpeed.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                break;
            case SkillType.WorkerAbility:
                btnLevelUpSpend.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                btnMoveSpeed.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                btnWorkerAbility.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_08a");
                btnWorkSpeed.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                break;
            case SkillType.WorkSpeed:
                btnLevelUpSpend.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                btnMoveSpeed.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                btnWorkerAbility.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_8b");
                btnWorkSpeed.image.sprite = ResourceManager.LoadTexture("UI_jiangogn_08a");
                break;
        }

        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].AdministratorsTemp.SkillType == type)
            {
                if (activeItem >= listItem.Count)
                {
                    // The index passed is the manager's row among the filtered ones, which
                    // OnGoToCenter scrolls to.
                    AdministratorsItem item = CreateItem(listData[i], activeItem);
                    listItem.Add(item);
                }
                else
                {
                    listItem[activeItem].gameObject.SetActive(true);
                    listItem[activeItem].RefreshItem(listData[i], activeItem);
                }
                activeItem++;
            }

        }
        OnGoToCenter();
    }
    /// <summary>
    /// Scrolls the content so the just-hired manager's row is in view, and does nothing without a
    /// pending hire. It scans every pooled row, hidden ones included, and the last match wins; with
    /// no match the index stays 0. Index 3 gives y = (3 − 1) × 260 − 330 = 190, and index 0 gives
    /// −590.
    /// </summary>
    void OnGoToCenter()
    {
        if (createAdmin == null)
            return;
        int index = 0;
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].Data.AdminId == createAdmin.AdminId)
            {
                index = listItem[i].Index;
            }
        }
        float y = (index - 1) * 260 - 330;
        content.localPosition = new Vector2(content.localPosition.x, y);
    }

    /// <summary>
    /// Instantiates a row from the AdministratorsItem resource under content, resets its position
    /// and scale after parenting, and fills it with the data and index.
    /// </summary>
    AdministratorsItem CreateItem(Administrators data, int index)
    {
        AdministratorsItem newItem = UnityEngine.Object.Instantiate(ResourceManager.LoadItem<AdministratorsItem>("AdministratorsItem"));
        newItem.transform.parent = content;
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
        newItem.RefreshItem(data, index);
        return newItem;
    }

    /// <summary>
    /// Remembers the tab so later rebuilds, from events or hires, reopen it. Then it hides all rows
    /// before the filtered refresh shows the matching ones.
    /// </summary>
    void OnGroupButtonClick(SkillType type)
    {
        PlaySoundManager.PlayButtonSound();
        lastType = type;
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }
        RefreshListByType(type);
    }


    /// <summary>
    /// Hands the chosen manager to the sell dialog, which InitView hid at start.
    /// </summary>
    public void OpenGroupSell(Administrators data)
    {
        groupSell.OnOpen(data);
    }

    /// <summary>
    /// Gold is checked again at click time before it is deducted.
    /// </summary>
    void OnBtnCreateAdminClick()
    {
        PlaySoundManager.PlayButtonSound();
        if (Singletons<Playerinfo>.Instance.Gold >= createAdminSpend)
        {
            PlaySoundManager.Instance.PlayAudio("HireAdmin");
            Singletons<Playerinfo>.Instance.Gold -= createAdminSpend;
            // The new manager is kept in createAdmin so the InitData call below switches to its
            // tab and scrolls to it.
            createAdmin = GameTools.GetNowActor<Actor>(actorType).AddAdministrators(createAdminSpend, layer, null);
            //管家新手引导
            GuideManager.instance.CloseGuide(6, true);
            InitData(null);
        }
    }

    /// <summary>
    /// Forwards each game tick only to visible rows and the working row, so hidden pooled rows do
    /// no work.
    /// </summary>
    void OnGameTimer(object value)
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].gameObject.activeSelf)
            {
                listItem[i].OnGameTime();
            }
        }
        if (workItem.gameObject.activeSelf)
        {
            workItem.OnGameTime();
        }
    }

    /// <summary>
    /// Removes the same three listeners OnOpen added, matched by method, so a closed view no longer
    /// reacts to timer, data or gold events.
    /// </summary>
    public override void OnClose()
    { 
        base.OnClose();
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
        EventDispatcher.Instance.RemoveListenerTrigger("OnInitAdminData", InitData);
        EventDispatcher.Instance.RemoveListenerTrigger("OnGoldChange", OnGoldChange);
    }




}
