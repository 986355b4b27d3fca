/*
 * Runs the warehouse panel on top of the shared top panel. It spawns the warehouse workers, starts
 * them on a button press, and switches them to automatic work when an admin is assigned. On each
 * game timer tick it updates the admin's skill state and the active boost items. Awake sets the
 * actor type, and base Awake then calls this class's InitView, RegisterEvent and RefeshView
 * overrides in that order. Spawning and the staggered work orders run as coroutines that read
 * listItem as it grows. StopWork, PlayAdmin, PlayGoldTween and CloseTweenText are the public entry
 * points for the workers, the admin animation and the floating gold text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GroupWarehouse : GroupTopBase<WarehouseWorker>
{
    private Transform startPint;
    private Transform endPint;
    private Transform groupWarehouse;
    /// <summary>
    /// Workers whose setup has finished, in spawn order; OnWork and StopWork walk this list by
    /// index.
    /// </summary>
    private List<WarehouseItem> listItem = new List<WarehouseItem>();
    /// <summary>
    /// Number of spawned workers whose setup has not yet finished.
    /// </summary>
    private int loadingCount;
    private Text lblAllMultiple;
    private RectTransform groupStrengthenItem;
    private Image[] picStrengthenItemArray = new Image[4];
    private Image picGroupStrengthenItemBg;
    private Button btnStrengthenItem;
    private Button btnWork;
    private Text lblGoldValueTweeen;
    private Text lblTime;
    private GameObject objTime;

    /// <summary>
    /// Horizontal offset added to the start and end points of the next worker. It grows by 10 per
    /// worker and is never reset, so the fourth worker is shifted 30 units right.
    /// </summary>
    private int nowAddPos;


    /// <summary>
    /// Handle of the running admin animation. While it is non-null, PlayAdmin will not start
    /// another; PlayNormal clears it.
    /// </summary>
    private Coroutine yieldPlayAdmin;

    protected override void Awake()
    {
        // Set before base.Awake, because the base uses it to fetch the WarehouseWorker data.
        actotType = ActorType.WarehouseWorker;
        base.Awake();
    }

    protected override void InitView()
    {
        base.InitView();
        // The worker container is a sibling of this panel under the same parent and holds the
        // StartPoint and EndPoint markers.
        groupWarehouse = transform.parent.Find("GroupWarehouseItem");
        startPint = groupWarehouse.Find("StartPoint");
        endPint = groupWarehouse.Find("EndPoint");
        lblAllMultiple = GameTools.FindComponent<Text>(transform, "GroupStrengthenItem/lblAllMultiple");
        groupStrengthenItem = GameTools.FindComponent<RectTransform>(transform, "GroupStrengthenItem");
        picGroupStrengthenItemBg = GameTools.FindComponent<Image>(transform, "GroupStrengthenItem/picBg");
        // The button and the background Image sit on the same picBg object.
        btnStrengthenItem = GameTools.FindComponent<Button>(transform, "GroupStrengthenItem/picBg");
        btnWork = GameTools.FindComponent<Button>(transform, "btnWork");
        lblGoldValueTweeen = GameTools.FindComponent<Text>(transform, "lblGoldValueTweeen");
        lblTime= GameTools.FindComponent<Text>(transform, "GroupStrengthenItem/picBg2/lblTime");
        objTime = transform.Find("GroupStrengthenItem/picBg2").gameObject;

        for (int i = 0; i < picStrengthenItemArray.Length; i++)
        {
            picStrengthenItemArray[i] = GameTools.FindComponent<Image>(transform, "GroupStrengthenItem/picItem" + (i + 1));
        }
    }


    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        btnStrengthenItem.onClick.AddListener(OnBtnStrengthenItemClick);
        EventDispatcher.Instance.AddListenerTrigger("OnNowAdminChange", OnNowAdminChange);
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
        // This class's own private OnSaveData_Bool is registered alongside the base one, so both
        // run for every saved flag.
        EventDispatcher.Instance.AddListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
        btnWork.onClick.AddListener(OnBtnWorkClick);
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
        btnStrengthenItem.onClick.RemoveAllListeners();
        EventDispatcher.Instance.RemoveListenerTrigger("OnNowAdminChange", OnNowAdminChange);
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
        EventDispatcher.Instance.RemoveListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
        btnWork.onClick.RemoveAllListeners();
    }

    private void OnSaveData_Bool(object value)
    {

        string str = (string)value;

        //开启第一个矿工的自动工作
        if (str == GuideGameState.IsElevatorFirstWork)
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                listItem[i].gameObject.SetActive(true);
            }
        }
        else if (str == GuideGameState.IsMinerLevelFive)
        {
            btnAdmin.gameObject.SetActive(true);
            picAdminBg.gameObject.SetActive(true);
        }


    }

    protected override void RefeshView()
    {
        base.RefeshView();


        // OnNowAdminChange overwrites this right after, and it also requires that the admin can
        // use its skill.
        btnUseSkill.gameObject.SetActive(Data.NowWorkAdmin != null);

     
        // A null payload is handled as warehouse index 1, so this refreshes the admin look, the
        // skill controls and the workers' auto mode for the current state.
        OnNowAdminChange(null);

        // Spawns workers up to the count the current level data asks for.
        StartCoroutine(LoadWarehouseItem(Data.GetNowLevelDataTemp.Data.WorkerCount));
    }


    protected override void OnLevelUp(object value)
    {
        base.OnLevelUp(value);
        // This runs for every level-up event, whatever its actor type. When the worker count is
        // already met, only the visibility pass runs.
        StartCoroutine(LoadWarehouseItem(Data.GetNowLevelDataTemp.Data.WorkerCount));
    }

    //加载仓库工人
    IEnumerator LoadWarehouseItem(int count)
    {
        // Workers still being set up count as spawned, so a second call (a level-up while this one
        // runs) adds only what is still missing. With no gap nothing spawns, but the visibility
        // pass below still runs over all items.
        while (listItem.Count + loadingCount < count)
        {
            loadingCount++;
            WarehouseItem workItem = GameObject.Instantiate(ResourceManager.LoadItem<WarehouseItem>("WarehouseItem"));
            workItem.transform.SetParent(groupWarehouse);
            workItem.transform.localScale = Vector3.one;
            // Waits one frame after instantiating, before positioning the worker and calling
            // SetData.
            yield return null;

            // For example, with nowAddPos at 20 the worker walks from StartPoint.x+20 to
            // EndPoint.x+20, at the markers' own heights.
            Vector2 startPos = new Vector2(startPint.localPosition.x + nowAddPos, startPint.localPosition.y);
            Vector2 endPos = new Vector2(endPint.localPosition.x + nowAddPos, endPint.localPosition.y);
            nowAddPos += 10;

            workItem.SetData(Data, startPos, endPos);

            listItem.Add(workItem);
            loadingCount--;

            yield return new WaitForSeconds(0.1f);

            // Auto mode is applied 0.1 s after setup and follows whether an admin is assigned at
            // that moment.
            workItem.IsAutoWorker = Data.NowWorkAdmin != null;
        }

        // Workers stay hidden until the IsElevatorFirstWork flag is saved; OnSaveData_Bool reveals
        // them when it is.
        var isShow = PlayerPrefsTools.GetBool(GuideGameState.IsElevatorFirstWork);
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(isShow);
        }
    }


    protected override void OnBtnUseSkillClick()
    {
        base.OnBtnUseSkillClick();
        if (Data.NowWorkAdmin != null && Data.OnUseSkill())
        {
            PlaySoundManager.Instance.PlayAudio("UseAdminSkill");
            OnNowAdminChange(null);
        }
    }

    private void OnBtnWorkClick()
    {
        // The click sound plays only when no worker is already working, but the order to work is
        // sent either way.
        var isWork = false;
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].IsWorker)
            {
                isWork = true;
                break;
            }
        }
        if (!isWork)
        {
            PlaySoundManager.Instance.PlayAudio("SettingButton");
        }
        StartCoroutine(OnWork(false, false));
        GuideManager.instance.CloseGuide(4, true);

    }


    //工作
    IEnumerator OnWork(bool isAuto, bool autoValue)
    {
        // Each worker changes 0.1 s after the previous one, so five workers finish after 0.5 s.
        // Count is reread on every pass, so workers added meanwhile are included. The manual
        // branch only sets IsWorker to true and ignores autoValue.
        if (isAuto)
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                yield return new WaitForSeconds(0.1f);
                listItem[i].IsAutoWorker = autoValue;
            }
        }
        else
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                yield return new WaitForSeconds(0.1f);
                listItem[i].IsWorker = true;
            }
        }
    }

    private void OnNowAdminChange(object value)
    {
        ActorType actorType;
        int index;
        if (value == null)
        {
            actorType = ActorType.WarehouseWorker;
            index = 1;
        }
        else
        {
            // A non-null payload is an object array holding an ActorType and an int index. Only
            // the warehouse with index 1 is acted on.
            var values = ((object[])value);
            actorType = (ActorType)values[0];
            index = (int)values[1];
        }

        bool isNowAdmin = Data.NowWorkAdmin!=null;
        if (actorType == ActorType.WarehouseWorker && index == 1)
        {

            RefreshAdminColor(isNowAdmin);

            // The skill button needs an admin that can use its skill. The time label shows while
            // the skill runs or cools down.
            btnUseSkill.gameObject.SetActive(isNowAdmin && (Data.NowWorkAdmin.IsCanUseSkill));
            lblSkillTime.gameObject.SetActive((isNowAdmin && Data.NowWorkAdmin.IsUseSkill) || (isNowAdmin && Data.NowWorkAdmin.IsCD));

            // Puts every worker into auto mode when an admin is present, and takes them out of it
            // when not.
            StartCoroutine(OnWork(true, isNowAdmin));
        }
    }



    //技能时间刷新技能时间
    private void OnGameTimer(object value)
    {
        bool isNowAdmin = Data.NowWorkAdmin != null;

        // There are three states. While the skill runs, the label shows the remaining SkillTime in
        // white and the effect is on. During cooldown, the label shows the CD time in grey and the
        // effect is off. Otherwise the label and effect are hidden. The skill button is refreshed
        // only when the label's visibility flips.
        if (isNowAdmin && Data.NowWorkAdmin.IsUseSkill)
        {
            if (!lblSkillTime.gameObject.activeSelf)
            {
                lblSkillTime.gameObject.SetActive(true);
                btnUseSkill.gameObject.SetActive(isNowAdmin && (Data.NowWorkAdmin.IsCanUseSkill));
            }

            lblSkillTime.text = GameTools.TimeToString(out _, out _, out _, Data.NowWorkAdmin.SkillTime);
            lblSkillTime.color = GameTools.HexToColor("FFFFFFFF");


            if (!objAdminEffect.activeSelf)
            {
                objAdminEffect.SetActive(true);
            }
        }
        else if (isNowAdmin && Data.NowWorkAdmin.IsCD)
        {
            if (!lblSkillTime.gameObject.activeSelf)
            {
                lblSkillTime.gameObject.SetActive(true);
                btnUseSkill.gameObject.SetActive(isNowAdmin && (Data.NowWorkAdmin.IsCanUseSkill));
            }


            lblSkillTime.text = "CD:" + GameTools.TimeToString(out _, out _, out _, Data.NowWorkAdmin.SkillCD);
            lblSkillTime.color = GameTools.HexToColor("969696FF");

            if (objAdminEffect.activeSelf)
            {
                objAdminEffect.SetActive(false);
            }
        }
        else
        {
            if (lblSkillTime.gameObject.activeSelf)
            {
                lblSkillTime.gameObject.SetActive(false);
                // With no admin, the && stops before NowWorkAdmin is read, so the button is simply
                // hidden.
                btnUseSkill.gameObject.SetActive(isNowAdmin && (Data.NowWorkAdmin.IsCanUseSkill));
            }

            if (objAdminEffect.activeSelf)
            {
                objAdminEffect.SetActive(false);
            }
        }


        //节食道具生效
        groupStrengthenItem.gameObject.SetActive( Singletons<Playerinfo>.Instance.AllMultiple > 1);

        if (Singletons<Playerinfo>.Instance.AllMultiple > 1)
        {
            lblAllMultiple.text = "x" + Singletons<Playerinfo>.Instance.AllMultiple;


            int showCount = 0;

            for (int i = 0; i < picStrengthenItemArray.Length; i++)
            {
                picStrengthenItemArray[i].gameObject.SetActive(false);
            }
            int timeCount = 0;
            int timeValue = 0;

            // Entries with a positive value are timed, and timeValue keeps the smallest of them.
            // Entries with a positive value or -10 take the next of the four icon slots. For
            // example, values 300, -10, 120 and 0 give three icons, timeCount 2 and timeValue 120.
            foreach (var item in Singletons<Playerinfo>.Instance.DicUseStrengthenItem)
            {
                if (item.Value > 0)
                {
                    timeCount++;
                    if (timeCount == 1 || item.Value < timeValue)
                    {
                        timeValue = item.Value;
                    }
                }

                if (item.Value>0 || item.Value==-10)
                {
                    picStrengthenItemArray[showCount].gameObject.SetActive(true);
                    picStrengthenItemArray[showCount++].sprite = ResourceManager.LoadTexture(GameConfigs.DicStrengthenItemIcon[item.Key]);
                }
            }

            picGroupStrengthenItemBg.gameObject.SetActive(showCount>0);
            if (showCount >= 0)
            {
                // The background grows 20 units per icon from a base height of 90, so three icons
                // give 88 by 150.
                picGroupStrengthenItemBg.rectTransform.sizeDelta = new Vector2(88, 90+(showCount*20));
            }

            objTime.gameObject.SetActive(timeCount>0);
            if (timeCount>0)
            {
                lblTime.text = GameTools.TimeToString(out _, out _, out _, timeValue);
            }
        }

    }


    private void RefreshAdminColor(bool isNowAdmin)
    {

        // The admin background shows only while no admin is assigned and the IsMinerLevelFive flag
        // is set.
        picAdminBg.gameObject.SetActive(!isNowAdmin && PlayerPrefsTools.GetBool(GuideGameState.IsMinerLevelFive));

        if (isNowAdmin)
        {
            adminSpine.gameObject.SetActive(true);
            // The skill icon is looked up by the admin's skill type, and the spine takes the
            // admin's skin.
            picSkillIcon.sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[Data.NowWorkAdmin.AdministratorsTemp.SkillType]);
            adminSpine.OnChangeSkin(Data.NowWorkAdmin.AdministratorsTemp.Data.SpineSkin);
            // During cooldown the admin button is dimmed to a third of full brightness. Without an
            // admin it is drawn white at half opacity.
            if (Data.NowWorkAdmin.IsCD)
            {
                picAdmin.color = new Color(0.33333334f, 0.33333334f, 0.33333334f, 1f);
            }
            else
            {
                picAdmin.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            adminSpine.gameObject.SetActive(false);
            picAdmin.color = new Color(1f, 1f, 1f, 0.5f);
        }
    }

    //所有人停止工作
    public void StopWork()
    {
        // Clears both auto and manual work on every worker in listItem. Workers still in setup are
        // not in the list yet and are left alone.
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].IsAutoWorker = false;
            listItem[i].IsWorker = false;
        }
    }

    //显示节食道具详情
    private void OnBtnStrengthenItemClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<StrengthenItemView>();
    }

    public void PlayAdmin()
    {
        // Starts the admin animation only if none is running and an admin is assigned.
        if (yieldPlayAdmin == null && Data.NowWorkAdmin != null) yieldPlayAdmin = StartCoroutine(YieldPlayAdmin());
    }


    IEnumerator YieldPlayAdmin()
    {
        if (Data.NowWorkAdmin != null)
        {
            int index = GameTools.GetRandomForInt(0, 2);
            var aniName = index == 0 ? "01DJ3" : ( "01DJ3");


            // The leader4 skin uses animation names with a "b" suffix.
            if (adminSpine.GetSkinName == "leader4")
            {
                adminSpine.OnPlay(aniName + "b", 1f);
            }
            else
            {
                adminSpine.OnPlay(aniName, 1f);
            }


            // After one second the admin returns to its idle animation through PlayNormal.
            yield return new WaitForSeconds(1f);
            PlayNormal();
        }
    }


    private void PlayNormal()
    {
        if (Data.NowWorkAdmin != null)
        {

            if (adminSpine.GetSkinName == "leader4")
            {
                adminSpine.OnPlay("01DJ1b", 1f);
            }
            else
            {
                adminSpine.OnPlay("01DJ1", 1f);
            }


            adminSpine.SetPlayLoop(false);
        }
        // Cleared even when no admin is assigned, so PlayAdmin can start the next animation.
        yieldPlayAdmin = null;
    }


    //播放显示飞上来的金币文字
    public void PlayGoldTween(double nowLoadVlaue)
    {
        lblGoldValueTweeen.text = GameTools.GoldToString(nowLoadVlaue);
        var tween = lblGoldValueTweeen.GetComponent<TweenPosition>();
        // With a boost active the text rises from a higher start point. Both paths move it 100
        // units up.
        if (Singletons<Playerinfo>.Instance.AllMultiple > 1)
        {
            tween.from = new Vector3(-315, 580, 0);
            tween.to = new Vector3(-315, 680, 0);
        }
        else
        {
            tween.from = new Vector3(-120, 120, 0);
            tween.to = new Vector3(-120, 220, 0);
        }

        // Rewinds the tween before the object is shown, so every call plays from the start.
        tween.ResetToBeginning(); 
        lblGoldValueTweeen.gameObject.SetActive(true);
    }

    public void CloseTweenText()
    {
        lblGoldValueTweeen.gameObject.SetActive(false);
    }
}
