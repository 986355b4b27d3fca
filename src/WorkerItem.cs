/*
 * Animates one miner figure that walks from a start point to a mine point and digs for a time set
 * by its level's ability and work speed. It then walks back and adds the dug amount to its Miner
 * record. Update runs the Forward, Working and Reverse states while IsWorker or IsAutoWorker is
 * true, after a one-time delay of about 0.1 s. Awake finds the Spine child and Start finds the
 * slider, and SetData must come after both; Update does nothing until SetData has run. Manager
 * skills on the Miner scale the walk and dig animation speeds, and a role-card event swaps the
 * skin.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static JSLXYSPineEditor;
using Random = UnityEngine.Random;

/// <summary>
/// 工人预制体
/// </summary>
public class WorkerItem : MonoBehaviour
{
    #region 变量
    private bool isAutoWorker;
    private bool isWorker;
    private Vector2 startPoint;
    private Vector2 minePoint;
    private float moveDistance;
    private WorkerState workerState;
    private Miner miner;
    private Slider sldValue;
    private SpineOrderInView spine;
    [HideInInspector]
    public GameObject PicLight;
    /// <summary>
    /// Guards Update, so the cycle never starts before SetData has supplied the miner and the
    /// points.
    /// </summary>
    private bool isSetData;

    /// <summary>
    /// 工作时间
    /// </summary>
    private float workingTime;
    private RoleCard roleData;
    /// <summary>
    /// Reset when a trip ends, so the next Forward frame re-reads the skill scale and the speed.
    /// </summary>
    private bool isForwardGetData;
    /// <summary>
    /// Speed quotient: the fraction of the leg covered per second, shared by both legs of one trip.
    /// </summary>
    private float speedValue;
    private float speed;
    /// <summary>
    /// One-shot flag, so the dig duration is computed on the first Working frame only.
    /// </summary>
    private bool isWorkingData;
    /// <summary>
    /// Dig duration in seconds: ability divided by work speed.
    /// </summary>
    private float allTime;
    /// <summary>
    /// Delays the very first activation by just over 0.1 s of frame time. Once cleared it is never
    /// set again, so later trips start at once.
    /// </summary>
    private bool isFirst = true;

    private float firstTime;
    /// <summary>
    /// 移动速度比例
    /// </summary>
    private float timeMoveScale = 1;
    /// <summary>
    /// 工作速度比例
    /// </summary>
    private float timeWorkScale = 1;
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
            // Turning auto on also starts work. Turning it off lets the current trip finish, after
            // which IsWorker is cleared.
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
            if (isWorker)
            {
                if (workerState == WorkerState.Forward)
                {
                    // The MoveSpeed skill value becomes the walk animation's playback scale.
                    // Without the skill, the previous scale is kept here, and the next Forward
                    // frame sets it again.
                    if (miner.NowWorkAdmin != null
                    && miner.NowWorkAdmin.IsUseSkill
                    && miner.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
                    {
                        //移动速度提升
                        timeMoveScale = miner.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
                    }

                    spine.OnPlay(roleData.DataTemp.Data.SpineWalkForward, timeMoveScale);
                }
                transform.localScale = Vector3.one;
            }
            if (PicLight != null)
            {
                // PicLight is shown while the figure is idle and hidden while it works.
                PicLight.SetActive(!isWorker);
            }
        }
    }
    #endregion
    #region 生命周期

    private void Awake()
    {
        // Spine and PicLight are found in Awake, so the IsWorker setter can use them as soon as
        // the object is awake.
        spine = transform.FindComponent<SpineOrderInView>("Spine");
        spine.canvas = Singletons<ViewManager>.Instance.GetView<MainView>().Canvas;
        PicLight = spine.transform.Find("PicLight").gameObject;
    }
    // Start is called before the first frame update
    private void Start()
    {
        // SetData hides this slider, so SetData must run after Start.
        sldValue = transform.FindComponent<Slider>("Slider");
        EventDispatcher.Instance.AddListenerTrigger("OnSelectRoleCard", OnSelectRoleCard);
    }

    #endregion
    #region 数据方法
    public void SetData(Miner miner, Vector2 startPoint, Vector2 minePoint)
    {
        this.miner = miner;
        this.startPoint = startPoint;

        this.minePoint = minePoint;
        transform.localPosition = startPoint;
        isSetData = true;
        moveDistance = Vector2.Distance(startPoint, minePoint);
        if (Singletons<Playerinfo>.Instance.DicNowSelectCard.Count > 0)
        {
            // When any cards are selected, the mining slot is used. When none are, card 1001 is
            // the fallback.
            roleData = Singletons<Playerinfo>.Instance.DicNowSelectCard[ActorType.MiningArea];
        }
        else
        {
            roleData = Singletons<Playerinfo>.Instance.GetRoleCard(1001);
        }
        sldValue.gameObject.SetActive(false);
        spine.OnChangeSkin(roleData.DataTemp.Data.SpineSkin);
        spine.OnPlay(roleData.DataTemp.Data.SpineIdle, 1);

    }
    /// <summary>
    /// 当选择角色卡
    /// </summary>
    /// <param name="value"></param>
    void OnSelectRoleCard(object value)
    {
        // The payload must be a RoleCard. Only mining cards change this skin.
        RoleCard roleCardTemp = (RoleCard)value;
        //是挖矿工人
        if (roleCardTemp.DataTemp.ActorType == ActorType.MiningArea)
        {
            roleData = roleCardTemp;
            spine.OnChangeSkin(roleData.DataTemp.Data.SpineSkin);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //如果是工人了
        if (IsWorker || IsAutoWorker)
        {
            if (isFirst)
            {
                firstTime += Time.deltaTime;
                if (firstTime > 0.1f)
                {
                    isFirst = false;
                }
                return;
            }
            if (!isSetData)
                return;
            switch (workerState)
            {
                // 向前走
                case WorkerState.Forward:

                    

                    // The skill scale and speed are fixed once per trip; each frame steps speed ×
                    // its own deltaTime. For example, a quotient of 2 gives moveDistance × 2 per
                    // second, so each leg takes 0.5 s at any frame rate. The return leg uses the
                    // same speed.
                    if (!isForwardGetData)
                    {
                        if (miner.NowWorkAdmin != null
                        && miner.NowWorkAdmin.IsUseSkill
                        && miner.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
                        {
                            //移动速度提升
                            timeMoveScale = miner.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
                        }
                        else
                        {
                            timeMoveScale = 1;
                        }
                        isForwardGetData = true;
                        speedValue = miner.GetNowLevelDataTemp.GetMoveSpeed(miner.NowWorkAdmin) / 2;
                        Debug.Log(speedValue);

                    }
                    speed = moveDistance * Time.deltaTime * speedValue;
                    sldValue.gameObject.SetActive(false);
                    transform.localPosition = Vector2.MoveTowards(transform.localPosition, 
                        minePoint, speed);
                    float distance = Vector3.Distance(transform.localPosition, minePoint);
                    // MoveTowards stops exactly on the target, so arrival can require a distance
                    // of zero.
                    if (distance <= 0f)
                    {
                        // The WorkerAbility skill speeds up only the dig animation. The dig
                        // duration allTime does not depend on it.
                        if (miner.NowWorkAdmin != null && miner.NowWorkAdmin.IsUseSkill
    && miner.NowWorkAdmin.AdministratorsTemp.SkillType ==
    SkillType.WorkerAbility)
                        {
                            //工作速度提升
                            timeWorkScale = miner.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
                        }
                        else
                        {
                            timeWorkScale = 1;
                        }
                        spine.OnPlay(roleData.DataTemp.Data.SpineWork, timeWorkScale);

                        workerState = WorkerState.Working;
                        workingTime = 0;
                        isWorkingData = false;

                        // Raised with true here and with false when digging ends, each time
                        // carrying the miner's layer.
                        EventDispatcher.Instance.InvokeTrigger("OnPlayFarmTween",
                            new object[] { miner.Layer, true });
                    }
                    break;
                //工作
                case WorkerState.Working:
                    // The progress slider is hidden when more than one worker is listed on this
                    // mine layer, so only a lone worker shows it.
                    if(Singletons<ViewManager>.Instance.GetView<MainView>()
                        .GetMineItemByLayer(miner.Layer).listWorker.Count>1)
                    {
                        sldValue.gameObject.SetActive(false);
                    }
                    else
                    {
                        sldValue.gameObject.SetActive(true);
                    }
                    //工作时间递增
                    workingTime += Time.deltaTime;
                    if (!isWorkingData)
                    {
                        isWorkingData = true;
                        //挖矿工人能力
                        double workerAbility = NumericalFormula.GetWorkerAbility(ActorType.MiningArea, miner.Layer, miner.Level);
                        //工作速度
                        double workerSpeed = NumericalFormula.GetWorkSpeed(ActorType.MiningArea, miner.Layer, miner.Level, false);
                        // For example, an ability of 30 at a work speed of 10 gives 3 s of
                        // digging.
                        allTime = (float)(workerAbility / workerSpeed);
                    }
                    sldValue.value = workingTime / allTime;

                    if (workingTime >= allTime)
                    {
                        // Digging is done: switch to the reverse walk at the trip's move scale,
                        // face back, and head for the start point.
                        spine.OnPlay(roleData.DataTemp.Data.SpineWalkReverse, timeMoveScale);
                       spine.transform.localScale = new Vector3(-26,26,1);
                            workerState = WorkerState.Reverse;
                        EventDispatcher.Instance.InvokeTrigger("OnPlayFarmTween",
                           new object[] { miner.Layer, false });
                    }
                    break;
                //向后退
                case WorkerState.Reverse:
                    sldValue.gameObject.SetActive(false);
                    speed = moveDistance * Time.deltaTime * speedValue;
                    transform.localPosition = Vector2.MoveTowards(transform.localPosition, startPoint, speed);
                    if (Vector3.Distance(transform.localPosition, startPoint) <= 0f)
                    {
                        // Clearing this makes the next Forward frame re-read the skill scale and
                        // the speed.
                        isForwardGetData = false;
                        Singletons<ViewManager>.Instance.GetView<MainView>().GetMineItemByLayer(miner.Layer).PlayAdmin();
                        spine.transform.localScale = new Vector3(26, 26, 1);
                        workerState = WorkerState.Forward;
                        // Records the miner's first completed trip for the guide.
                        if (!PlayerPrefsTools.GetBool(GuideGameState.IsMinerFirstWork))
                        {
                            //第一次工作
                            PlayerPrefsTools.SetData(GuideGameState.IsMinerFirstWork, true);
                        }
                        // The dug amount is credited before deciding whether to loop.
                        AddGold();
                        // A manual worker idles at the start point. An auto worker begins the next
                        // trip.
                        if (!IsAutoWorker)
                        {
                            spine.OnPlay(roleData.DataTemp.Data.SpineIdle, 1);
                            IsWorker = false;
                        }
                        else
                        {
                            spine.OnPlay(roleData.DataTemp.Data.SpineWalkForward, timeMoveScale);
                        }
                    }
                    break;
            }
        }
    }

    private void AddGold()
    {
        // Adds one ability's worth, computed from the current layer and level, to the miner's
        // cumulative total. It is not converted to gold here.
        miner.CumulativeMine += NumericalFormula.GetWorkerAbility(ActorType.MiningArea, miner.Layer, miner.Level);
        GuideManager.instance.StartGuide(3,false);
    }

    private void OnDestroy()
    {
        // Matches the listener added in Start.
        EventDispatcher.Instance.RemoveListenerTrigger("OnSelectRoleCard", OnSelectRoleCard);
    }
    #endregion
}
