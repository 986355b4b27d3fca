/*
 * Drives the elevator worker that rides down through the mine layers, loads ore from each layer's
 * miner, returns to the top and adds the load to the elevator's running total. While IsWork or
 * IsAutoWork is true, Update steps through four states in a fixed cycle: Forward, Working,
 * Reverse, UnWorking, then Forward again. A button click sets IsWork for one trip, while
 * IsAutoWork makes the cycle repeat. nowLayer, the two timers and a per-layer snapshot taken while
 * isGetData is true carry state between frames. The Spine skin and animation follow the state:
 * suffix "a" for going down and loading, "b" for coming back and unloading.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ElevatorItem :MonoBehaviour
{
    private Button btnWork;
    private Image picIcon;
    private Slider sldWork;
    private Image picImage;
    private ElevatorWorker data;
    private GameObject PicLight;
    private ParticleSystem effect;
    private Text lblNowLoadGold;
    private SpineOrderInView spine;
    private RoleCard roleData;
   


    /// <summary>
    /// Fetches the current ElevatorWorker on first read and caches it. Later reads skip the lookup.
    /// </summary>
    public ElevatorWorker Data
    {
        get
        {
            if (data == null)
            {
                data = GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker);
            }
            return data;
        }
    }
   public RoleCard RoleData
    {
        get
        {
            // The card is cached after first read. If any card is selected, the elevator entry of
            // DicNowSelectCard is used; otherwise card 1011 from the player's cards is used.
            // OnSelectRoleCard replaces the cache.
            if (roleData == null)
            {
              
                if (Singletons<Playerinfo>.Instance.DicNowSelectCard.Count > 0)
                {
                  roleData= Singletons<Playerinfo>.Instance.DicNowSelectCard[ActorType.ElevatorWorker];
                }
                else
                {
                    roleData = Singletons<Playerinfo>.Instance.GetRoleCard(1011);
                }
              
            }
            return roleData;
        }
    }

   /// <summary>
   /// Finds the SpineOrderInView on the "Spine" child on first use and caches it.
   /// </summary>
   public SpineOrderInView Spine
    {
        get
        {
            if(spine==null)
            {
                spine = GameTools.FindComponent<SpineOrderInView>(transform, "Spine");

            }


            return spine;
        }
    }

    public ParticleSystem Effect
    {
        get
        {
            if (effect == null)
            {
                // The particle system on child "EF_SG_02" is looked up once and cached for
                // PlayEffectAni.
                effect = GameTools.FindComponent<ParticleSystem>(transform, "EF_SG_02");
            }
            return effect;
        }
    }

    private bool isWork;
    private bool isAutoWork = false;

    /// <summary>
    /// Starts at Forward, so the first time IsWork is set the worker heads down.
    /// </summary>
    private WorkerState workerState = WorkerState.Forward;

    /// <summary>
    /// Set to 300 every frame in Update. It is the base distance per second before the speed
    /// factor.
    /// </summary>
    private float moveDistance;

    /// <summary>
    /// Layers are numbered from 1. The stop height for layer n is n * -300 - 80, so layer 1 is at
    /// -380 and layer 2 at -680.
    /// </summary>
    private int nowLayer = 1;

    /// <summary>
    /// Seconds spent loading at the current layer. It is reset when the worker arrives at a layer.
    /// </summary>
    private double loadWorkingTime =0;
    private double UnloadWorkingTime=0;

    /// <summary>
    /// Seconds needed to load at the current layer: the amount taken divided by workerSpeed.
    /// </summary>
    private double loadAllTime;

    /// <summary>
    /// Seconds needed to unload: the whole load divided by the workerSpeed of the last layer
    /// loaded.
    /// </summary>
    private double UnloadAllTime;

    private double mineCumulativeMine;
    private double workerSpeed;
    private double workerAbility;
    private bool isAllLoad;
    private double surplusLoadValue;
    /// <summary>
    /// While true, the next Working frame reads the layer's ore, speed and capacity once. It is
    /// cleared after the read and set again when loading ends, so each stop gets one fresh
    /// snapshot.
    /// </summary>
    private bool isGetData = true;

    private void Awake()
    {
        // The controls must be found before listeners are added to them. The progress slider stays
        // hidden until the first load.
        InitView();
        RegisterEvent();
        sldWork.gameObject.SetActive(false);
    }

    private void InitView()
    {
        btnWork = GameTools.FindComponent<Button>(transform, "btnWork");
        picIcon = GameTools.FindComponent<Image>(transform, "picIcon");
        sldWork = GameTools.FindComponent<Slider>(transform, "Slider");
        lblNowLoadGold = GameTools.FindComponent<Text>(transform, "lblGoldValue");
        picImage = GameTools.FindComponent<Image>(transform, "Spine/picImage");
        PicLight = transform.Find("Spine/PicLight").gameObject;

        // The worker starts in the descending skin, walking forward at speed 1. Initialize applies
        // the skin and animation.
        Spine.OnChangeSkin(RoleData.DataTemp.Data.SpineSkin+"a");
        Spine.OnPlay(RoleData.DataTemp.Data.SpineWalkForward,1);
        Spine.Initialize();


    }

    private void RegisterEvent()
    {
        btnWork.onClick.AddListener(OnBtnWorkClick);
        // Removed again in OnDestroy through CancelEvent.
        EventDispatcher.Instance.AddListenerTrigger("OnSelectRoleCard", OnSelectRoleCard);
    }

    private void CancelEvent()
    {
        btnWork.onClick.RemoveAllListeners();
        EventDispatcher.Instance.RemoveListenerTrigger("OnSelectRoleCard", OnSelectRoleCard);
    }

    private void OnSelectRoleCard(object value)
    {
        RoleCard roleCard = (RoleCard)value;
        // Only cards for the elevator worker apply. The new skin is shown at once in the animation
        // that matches the current state, so the worker swaps look mid-trip without changing
        // state.
        if (roleCard.DataTemp.ActorType == ActorType.ElevatorWorker)
        {
            float speed = 1;
            // While the admin's MoveSpeed skill is active, its skill value becomes the animation
            // speed; otherwise the speed stays 1.
            if (Data.NowWorkAdmin != null && Data.NowWorkAdmin.IsUseSkill && Data.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
            {
                speed = Data.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
            }
            // Overwrites the cache directly, so RoleData returns the new card from here on.
            roleData = roleCard;
            switch (workerState)
            {
                case WorkerState.Forward:
                    Spine.OnChangeSkin(RoleData.DataTemp.Data.SpineSkin + "a");
                    Spine.OnPlay(RoleData.DataTemp.Data.SpineWalkForward, speed);
                    break;
                case WorkerState.Reverse:
                    Spine.OnChangeSkin(RoleData.DataTemp.Data.SpineSkin + "b");
                    Spine.OnPlay(RoleData.DataTemp.Data.SpineWalkReverse, speed);
                    break;
                case WorkerState.UnWorking:
                    Spine.OnChangeSkin(RoleData.DataTemp.Data.SpineSkin + "b");
                    Spine.OnPlay(RoleData.DataTemp.Data.SpineWork + "b", speed);
                    break;
                case WorkerState.Working:
                    Spine.OnChangeSkin(RoleData.DataTemp.Data.SpineSkin + "a");
                    Spine.OnPlay(RoleData.DataTemp.Data.SpineWork + "a", speed);
                    break;

            }
            Spine.Initialize();
        }
    }

    private void OnBtnWorkClick()
    {
        // The sound plays only when the worker was idle, so clicks during a trip make no sound.
        // Closing guide step 3 happens on every click.
        if(!IsWork)
        {
            PlaySoundManager.Instance.PlayAudio("SettingButton");
        }
        IsWork = true;
        GuideManager.instance.CloseGuide(3,true);
    }

    public bool IsWork
    {
        get { return isWork; }
        set
        {
            isWork = value;
            // Setting true while in Forward restarts the walk animation at the admin-adjusted
            // speed. In any other state the worker simply resumes where it was.
            if (isWork )
            {
                if (workerState == WorkerState.Forward)
                {
                    float speed = 1;
                    if (Data.NowWorkAdmin != null && Data.NowWorkAdmin.IsUseSkill && Data.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
                    {
                        speed = Data.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
                    }
                    Spine.OnChangeSkin(RoleData.DataTemp.Data.SpineSkin + "a");
                    Spine.OnPlay(RoleData.DataTemp.Data.SpineWalkForward, speed);
                    Spine.Initialize();
                }
                spine.transform.localScale = new Vector2(26, 26);
            }
            // Any assignment, true or false, hides PicLight.
            if (PicLight != null)
            {
                PicLight.SetActive(false);
            }
        }
    }

    public bool IsAutoWork
    {
        get { return isAutoWork; }
        set
        {
            isAutoWork = value;
            // Turning auto on also starts a trip. Turning it off leaves IsWork alone, so the
            // current trip finishes and UnWorking then stops the worker.
            if (isAutoWork)
            {
                IsWork = true;
            }
        }
    }

    private void Update()
    {
        if (IsWork || IsAutoWork)
        {
            moveDistance = 300;
            // Move speed comes from the worker's level data, adjusted by the current admin. For
            // example, speed 2 at 60 frames per second gives 300 * 1/60 * 2 = 10 units per frame.
            float speed = (Data.GetNowLevelDataTemp.GetMoveSpeed(Data.NowWorkAdmin) / 1);
            float moveDis = moveDistance * Time.deltaTime * speed;
            //前往
            if (workerState == WorkerState.Forward)
            {
                sldWork.gameObject.SetActive(false);
                Vector2 targetPositon = new Vector2(transform.localPosition.x, nowLayer * -300 - 80);
                transform.localPosition = Vector2.MoveTowards(transform.localPosition, targetPositon, moveDis);
                float distance = Vector3.Distance(transform.localPosition, targetPositon);
                // Arriving within 3 units of the stop starts loading. The timer is reset and
                // isGetData is still true, so the next frame takes a snapshot.
                if (distance <= 3)
                {
                    Spine.OnPlay(RoleData.DataTemp.Data.SpineIdle + "a", 1f);
                    Spine.Initialize();
                    workerState = WorkerState.Working;
                    loadWorkingTime = 0;

                }
            }
            else if (workerState == WorkerState.Working)
            {
                sldWork.gameObject.SetActive(true);
                loadWorkingTime += Time.deltaTime;
                if (isGetData)
                {
                    mineCumulativeMine = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(nowLayer).CumulativeMine;

                    workerSpeed = NumericalFormula.GetWorkSpeed(ActorType.ElevatorWorker, nowLayer, Data.Level);

                    workerAbility = NumericalFormula.GetWorkerAbility(ActorType.ElevatorWorker, nowLayer, Data.Level);

                    // Spare capacity is the worker's ability minus what it already carries.
                    // isAllLoad is true when that capacity covers all the ore waiting at this
                    // layer.
                    surplusLoadValue = workerAbility - Data.NowLoadVlaue;

                    isAllLoad = surplusLoadValue >= mineCumulativeMine;

                    // The layer's box animation runs only if there is ore to take. It is stopped
                    // with the same check when loading ends.
                    if(mineCumulativeMine>0)
                    {
                        Singletons<ViewManager>.Instance.GetView<MainView>().GetMineItemByLayer(nowLayer).PlayBoxRotationAni(true);
                    }

                    // Example with workerSpeed 10 and 200 spare capacity: 50 ore waiting gives 50
                    // / 10 = 5 seconds and clears the layer, while 500 waiting takes 200 in 20
                    // seconds.
                    if (isAllLoad)
                    {
                        loadAllTime = mineCumulativeMine / workerSpeed;
                    }
                    else
                    {
                        loadAllTime = surplusLoadValue / workerSpeed;
                    }

                    isGetData = false;
                }
                // The slider shows the loaded fraction, from 0 to 1 over loadAllTime.
                sldWork.value =(float)( loadWorkingTime / loadAllTime);
                if (loadWorkingTime >= loadAllTime)
                {
                    if (mineCumulativeMine > 0)
                    {
                        Singletons<ViewManager>.Instance.GetView<MainView>().GetMineItemByLayer(nowLayer).PlayBoxRotationAni(false);
                    }

                    // The same amount is added to the worker and removed from the layer's miner,
                    // so ore is moved, not created. When capacity runs out, the load is capped at
                    // workerAbility.
                    if (isAllLoad)
                    {
                        Data.NowLoadVlaue += mineCumulativeMine;
                        GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(nowLayer).CumulativeMine -= mineCumulativeMine;
                    }
                    else
                    {
                        Data.NowLoadVlaue =workerAbility;
                        GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(nowLayer).CumulativeMine -= surplusLoadValue;
                    }


                    // Recomputed after each layer, so it reflects the total load and the
                    // workerSpeed of the deepest layer visited.
                    UnloadAllTime = Data.NowLoadVlaue / workerSpeed;

                    lblNowLoadGold.text = GameTools.GoldToString(Data.NowLoadVlaue);
                    // The worker keeps going down only while more unlocked layers remain and it
                    // still has room. Otherwise it turns back.
                    if (nowLayer < GameTools.GetNowMine.NowLayerCount&& Data.NowLoadVlaue< workerAbility)
                    {
                        nowLayer++;
                        speed = 1;
                        if (Data.NowWorkAdmin != null && Data.NowWorkAdmin.IsUseSkill && Data.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
                        {
                            speed = Data.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
                        }
                        Spine.OnChangeSkin(RoleData.DataTemp.Data.SpineSkin + "a");
                        Spine.OnPlay(RoleData.DataTemp.Data.SpineWalkForward, speed);
                        Spine.Initialize();
                        workerState = WorkerState.Forward;
                    }
                    else
                    {
                        speed = 1;
                        if (Data.NowWorkAdmin != null && Data.NowWorkAdmin.IsUseSkill && Data.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
                        {
                            speed = Data.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
                        }
                        Spine.OnChangeSkin(RoleData.DataTemp.Data.SpineSkin + "b");
                        Spine.OnPlay(RoleData.DataTemp.Data.SpineWalkReverse, speed);
                        Spine.Initialize();
                        workerState = WorkerState.Reverse;

                        // The cart image depends on how full the worker is: at least 1 shows the
                        // full sprite, up to 0.3 and up to 0.5 show their own sprites, and ratios
                        // between 0.5 and 1 keep the current sprite.
                        double value =data.NowLoadVlaue/ workerAbility;
                        if (value>= 1)
                        {
                            picImage.sprite = ResourceManager.LoadTextureByMine( "huilermage");
                        }
                        else if (value <= 0.3d)
                        {
                           picImage.sprite = ResourceManager.LoadTextureByMine( "huilermage1");
                        }
                        else if (value<= 0.5d)
                        {
                            picImage.sprite = ResourceManager.LoadTextureByMine( "huilermage2");
                        }

                        // The cart image shows only while the worker carries something.
                        picImage.gameObject.SetActive(data.NowLoadVlaue > 0);
                     
                      
                    }
                    // Re-enables the snapshot for the next layer or the next trip.
                    isGetData = true;
                }
            }
            //返回
            else if (workerState == WorkerState.Reverse)
            {
                sldWork.gameObject.SetActive(false);
                Vector2 targetPositon = new Vector2(transform.localPosition.x, 0);
                transform.localPosition = Vector2.MoveTowards(transform.localPosition, targetPositon, moveDis);
                float distance = Vector3.Distance(transform.localPosition, targetPositon);
                // At the top, the unload timer is reset and the unload effect starts with the
                // current mine's sprite.
                if (distance <= 3)
                {
                    UnloadWorkingTime = 0;                  
                    Spine.OnPlay(RoleData.DataTemp.Data.SpineIdle + "b", 1f);
                    Spine.Initialize();
                    workerState = WorkerState.UnWorking;
                    PlayEffectAni(true);
                }
            }
            else if (workerState == WorkerState.UnWorking)
            {
                UnloadWorkingTime += Time.deltaTime;
                if (!sldWork.gameObject.activeSelf)
                {
                    sldWork.gameObject.SetActive(true);
                }
                // The slider shows the unloaded fraction, from 0 to 1 over UnloadAllTime.
                sldWork.value = (float)(UnloadWorkingTime / UnloadAllTime);
                if (UnloadWorkingTime >= UnloadAllTime)
                {
                    // When unloading finishes, the effect and slider are hidden, the elevator
                    // admin plays, the trip restarts from layer 1 and the load is banked by
                    // AddGold.
                    PlayEffectAni(false);
                    Singletons<ViewManager>.Instance.GetView<MainView>().groupElevator.PlayAdmin();
                    picImage.gameObject.SetActive(false);
                    sldWork.gameObject.SetActive(false);
                    nowLayer = 1;
                    AddGold();
                    // Records the first completed elevator trip once, in player prefs.
                    if (!PlayerPrefsTools.GetBool(GuideGameState.IsElevatorFirstWork))
                    {
                        PlayerPrefsTools.SetData(GuideGameState.IsElevatorFirstWork, true);
                    }
                    workerState = WorkerState.Forward;
                    // A manual trip stops here. With auto work on, the next frame begins a new
                    // descent.
                    if (!IsAutoWork)
                    {
                        IsWork = false;
                    }
                    speed = 1;
                    if (Data.NowWorkAdmin != null && Data.NowWorkAdmin.IsUseSkill && Data.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.MoveSpeed)
                    {
                        speed = Data.NowWorkAdmin.AdministratorsTemp.GetSkillValue();
                    }
                    // The descending skin and walk are set now, so the animation is ready when the
                    // next trip starts.
                    Spine.OnChangeSkin(RoleData.DataTemp.Data.SpineSkin + "a");
                     Spine.OnPlay(RoleData.DataTemp.Data.SpineWalkForward,speed);
                }
            }
        }
    }

    private void AddGold()
    {
        
        // Moves the carried load into the elevator's cumulative total, empties the worker and its
        // label, then starts guide step 4.
        Data.CumulativeLoadValue += Data.NowLoadVlaue;
        Data.NowLoadVlaue = 0;
        lblNowLoadGold.text = GameTools.GoldToString(Data.NowLoadVlaue);
        GuideManager.instance.StartGuide(4);
    }

    private void OnDestroy()
    {
        CancelEvent();
    }
    public void PlayEffectAni(bool isShow)
    {
        if (isShow)
        {
            // Showing the effect swaps its first sheet sprite for the current mine's. Hiding it
            // only deactivates the object.
            Effect.textureSheetAnimation.SetSprite(0, ResourceManager.LoadTextureByMine("EF_SG",GameTools.GetNowMine.Data.ID));
        }
     
        Effect.gameObject.SetActive(isShow);
    }

}
