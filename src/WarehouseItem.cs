/*
 * Animates one warehouse worker figure that shuttles between a start point and an end point,
 * taking the load held by a WarehouseWorker record and turning it into player gold. Update runs a
 * four-state cycle while IsWorker or IsAutoWorker is true: it walks Forward to the end point,
 * loads for a time derived from the load size, walks back in Reverse, then unloads for the same
 * time before AddGold credits the gold. Start must run before SetData, because SetData uses the
 * slider and Spine components that Start looks up. SetData must run before IsWorker is set to
 * true. A manual worker stops after one cycle, while an auto worker starts the next trip at once.
 */
using UnityEngine;
using UnityEngine.UI;
using static JSLXYSPineEditor;

/// <summary>
/// 仓库工人预制体
/// </summary>
public class WarehouseItem : MonoBehaviour
{
    #region 变量
    private bool isAutoWorker;
    private bool isWorker;
    private Vector2 startPoint;
    private Vector2 endPoint;
    /// <summary>
    /// Length of one leg. Update scales each frame's step by it, so how long a leg takes depends
    /// only on the speed quotient and not on how far apart the points are.
    /// </summary>
    private float moveDistance;
    private WorkerState workerState;

    private WarehouseWorker data;

    private Slider sldValue;
    private Text lblGoldValue;
    private SpineOrderInView spine;
    private RoleCard roleData;

    private Image picBoxImage;
    [HideInInspector]
    public GameObject PicLight;
    /// <summary>
    /// Elapsed and total seconds of the loading phase at the end point. The total is the load size
    /// divided by the transport speed.
    /// </summary>
    private double loadWorkingTime;
    private double loadAllTime;
    /// <summary>
    /// One-shot flag raised on arrival at the end point, so the load and speed figures are read
    /// once per visit instead of every frame.
    /// </summary>
    private bool isGetData;
    //卸货时间
    private double unloadWorkingTime;
    /// <summary>
    /// Set equal to loadAllTime when loading ends, so unloading at the start point takes exactly as
    /// long as loading did.
    /// </summary>
    private double unloadAllTime;
    private double workerAbility;
    private double workerSpeed;
    //电梯累计
    private double elevatorCumulativeLoadValue;
    private ElevatorWorker elevatorWorker;
    /// <summary>
    /// Amount taken from data.OnPreLoad. It sizes the loading time, is passed to data.UnPreLoad
    /// when loading ends, and is converted to gold and cleared by AddGold.
    /// </summary>
    private double nowLoadVlaue;
    /// <summary>
    /// Return value of data.OnPreLoad. The amount is shown on the label and passed to UnPreLoad
    /// only when this is true.
    /// </summary>
    private bool isLoad;

    /// <summary>
    /// The three card slots AddGold reads from the selected-card dictionary when it sums research
    /// bonuses.
    /// </summary>
    private ActorType[] actorTypeArray =
        new ActorType[] { ActorType.MiningArea, ActorType.ElevatorWorker, ActorType.WarehouseWorker };
    #endregion

    #region 属性
    /// <summary>
    /// 是否是自动工人
    /// </summary>
    public bool IsAutoWorker
    {
        get
        {
            return isAutoWorker;
        }
        set
        {
            isAutoWorker = value;
            // Turning auto on also turns IsWorker on, which starts the cycle. Turning it off
            // leaves IsWorker unchanged, so Update keeps running until the current trip's unload
            // step sets IsWorker to false.
            if (isAutoWorker)
            {
                IsWorker = true;
            }
        }
    }

    /// <summary>
    /// 是否是工人
    /// </summary>
    public bool IsWorker
    {
        get
        {
            return isWorker;
        }
        set
        {
            isWorker = value;
            // Starting work in the Forward state replays the walk animation, sped up by the
            // manager's MoveSpeed skill value when that skill is active. This reads data, spine
            // and roleData, so SetData must already have run.
            if (isWorker)
            {
                if (workerState == WorkerState.Forward)
                {
                    float playTime = 1;
                    if (data.NowWorkAdmin != null && data.NowWorkAdmin.IsUseSkill
                      && data.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
                    {
                        //运输速度加倍
                        playTime = data.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
                    }
                    // The sign of the x scale sets which way the figure faces: -26 while heading
                    // to the end point and +26 while heading back.
                    spine.transform.localScale = new Vector2(-1 * 26, 26);
                    spine.OnPlay(roleData.DataTemp.Data.SpineWalkForward, playTime);
                }
                transform.localScale = new Vector2(1, 1);
            }

            // PicLight is looked up in Start, so it can still be null if this is set earlier. It
            // is hidden whether the flag is set to true or false.
            if (PicLight != null)
            {
                PicLight.SetActive(false);
            }
        }
    }
    #endregion

    #region 生命周期


    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // SetData needs these references, so it can only be called after Start has run.
        spine = transform.FindComponent<SpineOrderInView>("Spine");
        spine.canvas = Singletons<ViewManager>.Instance.GetView<MainView>().Canvas;
        sldValue = transform.FindComponent<Slider>("Slider");
        lblGoldValue = transform.FindComponent<Text>("lblGoldValue");
        picBoxImage = spine.transform.FindComponent<Image>("picBoxImage");
        PicLight = spine.transform.Find("PicLight").gameObject;
        EventDispatcher.Instance.AddListenerTrigger("OnSelectRoleCard", OnSelectRoleCard);
    }
    /// <summary>
    /// 当选择角色卡
    /// </summary>
    /// <param name="value"></param>
    void OnSelectRoleCard(object value)
    {
        // The event payload must be a RoleCard or the cast throws. Cards for other actor types are
        // ignored, so they do not change this figure's skin.
        RoleCard roleCardTemp = (RoleCard)value;
        //是仓库工人
        if (roleCardTemp.DataTemp.ActorType == ActorType.WarehouseWorker)
        {
            roleData = roleCardTemp;
            spine.OnChangeSkin(roleData.DataTemp.Data.SpineSkin);
        }
    }
    #endregion

    #region 数据方法

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(WarehouseWorker data, Vector2 startPoint, Vector2 endPoint)
    {
        this.data = data;
        this.startPoint = startPoint;
        this.endPoint = endPoint;
        transform.localPosition =startPoint;
        // Fixed here and reused for both legs of every trip.
        moveDistance = Vector2.Distance(startPoint, endPoint);
        sldValue.gameObject.SetActive(false);
        // Cached once here. The loading phase reads its CumulativeLoadValue to decide whether to
        // play the elevator effect.
        elevatorWorker = GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker);
        // When any cards are selected, the warehouse-worker slot is used. When none are, card 1021
        // is the fallback.
        if (Singletons<Playerinfo>.Instance.DicNowSelectCard.Count > 0)
        {
            roleData = Singletons<Playerinfo>.Instance.DicNowSelectCard[ActorType.WarehouseWorker];
        }
        else
        {
            roleData = Singletons<Playerinfo>.Instance.GetRoleCard(1021);
        }
        spine.OnChangeSkin(roleData.DataTemp.Data.SpineSkin);
    }
    // Update is called once per frame
    void Update()
    {
        //如果是工人了
        if (IsWorker || IsAutoWorker)
        {
            //移动速度
            var toSpeedValue = data.GetNowLevelDataTemp.GetMoveSpeed(data.NowWorkAdmin)/10;
            // Each frame moves moveDistance × deltaTime × the speed quotient. A quotient of 0.5
            // covers half the leg per second, so a leg takes about 2 s at any frame rate.
            float speed = moveDistance * Time.deltaTime;
            speed *= toSpeedValue;
            switch (workerState)
            {
                case WorkerState.Forward:
                    if (sldValue.gameObject.activeSelf)
                    {
                        sldValue.gameObject.SetActive(false);
                    }
                    if (lblGoldValue.gameObject.activeSelf)
                    {
                        lblGoldValue.gameObject.SetActive(false);
                    }
                    transform.localPosition = Vector2.MoveTowards(transform.localPosition, endPoint, speed);
                    // Arrival is accepted within 3 units of the end point.
                    float distance = Vector3.Distance(transform.localPosition, endPoint);
                    if (distance <= 3f)
                    {
                        spine.OnPlay(roleData.DataTemp.Data.SpineIdle, 1);
                        spine.transform.localScale = new Vector2(-1 * 26, 26);
                        // Loading starts on the next frame, and isGetData makes that frame fetch
                        // the load figures.
                        workerState = WorkerState.Working;
                        loadWorkingTime = 0;
                        isGetData = true;
                    }
                    break;
                case WorkerState.Working:
                    if (!sldValue.gameObject.activeSelf)
                    {
                        sldValue.gameObject.SetActive(true);
                    }
                    //工作时间递增
                    loadWorkingTime += Time.deltaTime;
                    if (isGetData)
                    {
                        isGetData = false;
                        //仓库工人运送能力
                        workerAbility = NumericalFormula.GetWorkerAbility(ActorType.WarehouseWorker, 1, data.Level);

                        //运输速度
                        workerSpeed = NumericalFormula.GetWorkSpeed(ActorType.WarehouseWorker, 1, data.Level, false);
                        //电梯工人累计搬运值
                        elevatorCumulativeLoadValue = elevatorWorker.CumulativeLoadValue;
                        //取出电梯累计的待机值
                        isLoad = data.OnPreLoad(out nowLoadVlaue);
                        // A load of 120 at a speed of 40 gives 3 s of loading. A load of 0 gives 0
                        // s, so loading ends on its first frame.
                        loadAllTime = nowLoadVlaue / workerSpeed;
                        //如果电梯有东西了，播放电梯获得缓存动画。
                        if (elevatorCumulativeLoadValue > 0)
                        {
                            Singletons<ViewManager>.Instance.GetView<MainView>().groupElevator.PlayEffectAni(true);
                        }
                    }
                    sldValue.value = (float)loadWorkingTime / (float)loadAllTime;
                    if (loadWorkingTime >= loadAllTime)
                    {
                        // The gold label and the box image appear only when something was actually
                        // taken.
                        lblGoldValue.gameObject.SetActive(isLoad && nowLoadVlaue > 0);
                        //是否有缓存可以获取
                        if (isLoad)
                        {
                            lblGoldValue.text = GameTools.GoldToString(nowLoadVlaue);
                            data.UnPreLoad(nowLoadVlaue);
                        }
                        //电梯停止动画
                        Singletons<ViewManager>.Instance.GetView<MainView>().groupElevator.PlayEffectAni(false);
                        picBoxImage.gameObject.SetActive(isLoad && nowLoadVlaue > 0);
                        unloadAllTime = loadAllTime;
                        float playTime = 1;
                        if (data.NowWorkAdmin != null && data.NowWorkAdmin.IsUseSkill
                          && data.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
                        {
                            //运输速度加倍
                            playTime = data.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
                        }
                        // Turn to face the start point and walk back, using the same skill-scaled
                        // playback speed as the forward walk.
                        spine.transform.localScale = new Vector2(1 * 26, 26);
                        spine.OnPlay(roleData.DataTemp.Data.SpineWalkForward, playTime);
                        workerState = WorkerState.Reverse;
                    }
                    break;
                case WorkerState.Reverse:
                    if (sldValue.gameObject.activeSelf)
                    {
                        sldValue.gameObject.SetActive(false);
                    }
                    transform.localPosition = Vector2.MoveTowards(transform.localPosition, startPoint, speed);
                    // Uses the same 3-unit arrival tolerance as the forward leg. Unloading then
                    // runs for unloadAllTime.
                    if (Vector3.Distance(transform.localPosition, startPoint) <= 3f)
                    {
                        unloadWorkingTime = 0;
                        spine.OnPlay(roleData.DataTemp.Data.SpineIdle, 1);
                        workerState = WorkerState.UnWorking;
                    }
                    break;
                case WorkerState.UnWorking:
                    if (!sldValue.gameObject.activeSelf)
                    {
                        sldValue.gameObject.SetActive(true);
                    }
                    unloadWorkingTime += Time.deltaTime;
                    sldValue.value = (float)(unloadWorkingTime / unloadAllTime);
                    if (unloadWorkingTime >= unloadAllTime)
                    {
                        // Unloading is done: credit the gold, clear the label and box, and return
                        // to Forward.
                        Singletons<ViewManager>.Instance.GetView<MainView>().groupWarehouse.PlayAdmin();
                        sldValue.gameObject.SetActive(false);
                        AddGold();
                        lblGoldValue.gameObject.SetActive(false);
                        picBoxImage.gameObject.SetActive(false);
                        workerState = WorkerState.Forward;
                        // A manual worker goes idle at the start point until IsWorker is set
                        // again. An auto worker turns and starts the next trip on this same frame.
                        if (!IsAutoWorker)
                        {
                            IsWorker = false;
                            lblGoldValue.gameObject.SetActive(false);
                        }
                        else
                        {
                            float playTime = 1;
                            if (data.NowWorkAdmin != null && data.NowWorkAdmin.IsUseSkill
                              && data.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
                            {
                                //运输速度加倍
                                playTime = data.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
                            }
                            spine.OnPlay(roleData.DataTemp.Data.SpineWalkForward, playTime);
                            spine.transform.localScale = new Vector2(-1 * 26, 26);
                        }
                        GuideManager.instance.StartGuide(5, true);
                    }
                    break;
            }

        }
    }

    /// <summary>
    /// Gold = load × AllMultiple × a research multiplier. For example, a load of 100, AllMultiple
    /// 2, no qualifying card bonus and a mine income bonus of 0.2 give 100 × 2 × (1 + 0.2) = 240.
    /// </summary>
    private void AddGold()
    {
        var nowGold = nowLoadVlaue;
        //正对所有倍数
        nowGold *= Singletons<Playerinfo>.Instance.AllMultiple;
        //额外科研倍数
        float nowAdditionalMultiple = 0;
        // Card bonuses are read only when at least three cards are selected. The lookup then
        // indexes all three slots in actorTypeArray.
        if (Singletons<Playerinfo>.Instance.DicNowSelectCard.Count >= 3)
        {
            for (int i = 0; i < actorTypeArray.Length; i++)
            {
                var card = Singletons<Playerinfo>.Instance.DicNowSelectCard[actorTypeArray[i]];
                //判断是否是额外科研区域
                if (card.LevelDataTemp.IsAdditional)
                {
                    //角色卡额外科研对象类型
                    int roleResearchType = card.LevelDataTemp.Data.AdditionalRound;
                    // AdditionalRound 0 applies everywhere. Any other value applies only when it
                    // matches the current mainland ID.
                    if (roleResearchType == 0)
                    {
                        //全局加成
                        nowAdditionalMultiple += card.LevelDataTemp.Data.AdditionalAdditionalValue;
                    }
                    else
                    {
                        //该工人在对应矿场才加成
                        if (roleResearchType == GameTools.GetNowMainland.Data.ID)
                        {
                            nowAdditionalMultiple += card.LevelDataTemp.Data.AdditionalAdditionalValue;
                        }
                    }
                }
            }
        }
        // With no card bonus the base is 1. A non-zero card sum replaces that base instead of
        // adding to it, so a sum of 0.5 plus an income bonus of 0.2 gives 0.7.
        if (nowAdditionalMultiple == 0)
        {
            nowAdditionalMultiple = 1;
        }
        //额外科研倍数
        nowAdditionalMultiple += Singletons<Playerinfo>.Instance.ScienceCoinAttribute.DicMineIncome[GameTools.GetNowMine.Data.ID];
        //仓库工人运送的金币
        nowGold *= nowAdditionalMultiple;
        Singletons<Playerinfo>.Instance.Gold += nowGold;
        if (nowGold > 0)
        {
            Singletons<ViewManager>.Instance.GetView<MainView>().groupWarehouse.PlayGoldTween(nowGold);
        }
        // Cleared so that a repeat call credits nothing until the next load.
        nowLoadVlaue = 0;
    }

    private void OnDestroy()
    {
        // Matches the listener added in Start, so a destroyed item stops receiving card changes.
        EventDispatcher.Instance.RemoveListenerTrigger("OnSelectRoleCard", OnSelectRoleCard);
    }

    #endregion
}
