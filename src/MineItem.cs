/*
 * Drives the UI row for one mine layer. It binds a Miner, spawns worker items up to the level's
 * worker count, and shows the accumulated mine gold, the level-up arrows, a treasure box sprite
 * picked by level, and the admin portrait with its skill timer. InitView resolves children by
 * path, and RegisterEvent and CancelEvent add and remove the matching button and dispatcher
 * listeners. Most dispatcher events reach every row and are filtered by layer. The handlers read
 * miner, so RefreshItem has to bind it before any of them run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MineItem : ItemBase {
    //升级按钮
    private Button btnLevelUp;
    //升级文本
    private Text lblLevelUpText;
    //楼层文本
    private Text lblLayer;
    //工人起始点
    private Transform startPoint;
    //工人结束点
    private Transform minePoint;
    //工人根组
    private Transform GroupPoint;
    //折页组
    private Transform groupCumulativeMine;
    //文本
    private Text lblGoldValue;
    //图标
    private Image picGoldIcon;
    //使用技能按钮
    private Button btnUseSkill;
    //自动挖矿
    private Button btnWork;
    //设置按钮
    private Button btnAdmin;
    //技能剩余时间
    private Text lblSkillTime;
    //管理员头像
    private Image picAdmin;
    //管理员Spine动画
    private SpineOrderInView adminSpine;
    //农场点
    private Transform famePoint;
    //技能图标
    private Image picSkillIcon;
    //电梯尽头图片
    [HideInInspector]
    public GameObject picElevatorEnd;
    //管理员背景按钮
    private Image picAdminbg;
    //升级箭头
    protected GameObject objArrow;
    //箭头
    protected Image[] picArrowArray = new Image[3];
    //旋转效果
    private TweenRotation twnRotation;
    //宝箱图片
    private Image picBoxImage;
    private Image picBox;
    //管理员技能生效特效
    private GameObject objAdminEffect;
    //宝箱收获特效
    private ParticleSystem effectCumulative;
    //工头数据集合
    [HideInInspector]
    public List<WorkerItem> listWorker = new List<WorkerItem>();

    /// <summary>
    /// Layer data bound by RefreshItem; every event handler and coroutine reads it.
    /// </summary>
    private Miner miner;
    /// <summary>
    /// Farm scenery created on the first RefreshItem from the prefab "GroupFarm" plus the layer
    /// number, then reused.
    /// </summary>
    private GameObject objFarm;
    /// <summary>
    /// Running x offset for new workers; it grows by 10 per worker and is reset only in InitView,
    /// so the first worker sits 10 units right of the points, the second 20.
    /// </summary>
    private int nowAddPos;
    /// <summary>
    /// Handle of the running admin animation; while it is set, PlayAdmin starts nothing new, and
    /// PlayNormal clears it.
    /// </summary>
    private Coroutine yieldPlayAdmin;
    /// <summary>
    /// Each path must match the prefab hierarchy, and the lookups that end in .gameObject throw if
    /// Find returns null.
    /// </summary>
    protected override void InitView() {
        btnLevelUp = GameTools.FindComponent<Button>(this.transform, "btnLevelUp");
        lblLevelUpText = GameTools.FindComponent<Text>(this.transform, "btnLevelUp/lbllevel");
        lblLayer = GameTools.FindComponent<Text>(this.transform, "GroupElevator/GroupLayer/picBg/lblLayer");
        startPoint = this.transform.Find("GroupPoint/StartPoint");
        minePoint = this.transform.Find("GroupPoint/MinePoint");
        GroupPoint = this.transform.Find("GroupPoint");
        groupCumulativeMine = this.transform.Find("GroupCumulativeMine");
        lblGoldValue = GameTools.FindComponent<Text>(transform, "GroupCumulativeMine/lblGoldValue");
        picGoldIcon = GameTools.FindComponent<Image>(transform, "GroupCumulativeMine/lblGoldValue/picGoldIcon");
        btnUseSkill = GameTools.FindComponent<Button>(transform, "GroupAdmin/btnUseSkill");
        picSkillIcon = GameTools.FindComponent<Image>(transform, "GroupAdmin/btnUseSkill/picSkillIcon");
        btnWork = GameTools.FindComponent<Button>(transform, "GroupPoint/btnWork");
        btnAdmin = GameTools.FindComponent<Button>(transform, "GroupAdmin/btnAdmin");
        lblSkillTime = GameTools.FindComponent<Text>(transform, "GroupAdmin/lblSkillTime");
        picAdmin = GameTools.FindComponent<Image>(transform, "GroupAdmin/btnAdmin");
        adminSpine = GameTools.FindComponent<SpineOrderInView>(transform, "GroupAdmin/btnAdmin/Spine");
        famePoint = this.transform.Find("FarmPoint");
        picAdminbg = GameTools.FindComponent<Image>(this.transform, "GroupAdmin/btnAdmin/btnAdminbg");
        picElevatorEnd = this.transform.Find("GroupElevator/picElevatorEnd").gameObject;
        objArrow = this.transform.Find("btnLevelUp/GroupArrow").gameObject;
        twnRotation = GameTools.FindComponent<TweenRotation>(this.transform, "GroupCumulativeMine/picBox");
        picBoxImage = GameTools.FindComponent<Image>(this.transform, "GroupCumulativeMine/picBox/picBoxImage");
        picBox = GameTools.FindComponent<Image>(this.transform, "GroupCumulativeMine/picBox");
        objAdminEffect = this.transform.Find("GroupAdmin/objAdminEffect").gameObject;
        //遍历图片层级
        for (int i = 0; i < picArrowArray.Length; i++) {
            picArrowArray[i] = GameTools.FindComponent<Image>(objArrow.transform, "picArrow" + (i + 1));
        }
        //注册管理员Spine动画canvas
        adminSpine.canvas = Singletons<ViewManager>.Instance.GetView<MainView>().Canvas;
        effectCumulative = GameTools.FindComponent<ParticleSystem>(this.transform, "GroupCumulativeMine/picBox/EF_SG_01");

        nowAddPos = 0;
    }
    //注册事件
    protected override void RegisterEvent() {
        // Each dispatcher key added here is removed in CancelEvent with the same handler.
        btnUseSkill.onClick.AddListener(OnBtnUseSkillClick);
        btnLevelUp.onClick.AddListener(OnBtnLevelUpClick);
        btnWork.onClick.AddListener(OnBtnWorkClick);
        btnAdmin.onClick.AddListener(OnBtnAdminClick);
        EventDispatcher.Instance.AddListenerTrigger("MinerWorkComplete", OnMinerWorkComplete);
        EventDispatcher.Instance.AddListenerTrigger("OnNowAdminChange", OnNowAdminChange);
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
        EventDispatcher.Instance.AddListenerTrigger("OnMineLevelUp", OnMineLevelUp);
        EventDispatcher.Instance.AddListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
        EventDispatcher.Instance.AddListenerTrigger("OnGoldChange", OnGoldChange);
        EventDispatcher.Instance.AddListenerTrigger("OnPlayFarmTween", OnPlayFarmTween);

    }
    //取消事件
    protected override void CancelEvent() {
        // RemoveAllListeners clears every listener on these buttons, not only the ones added in
        // RegisterEvent.
        btnUseSkill.onClick.RemoveAllListeners();
        btnLevelUp.onClick.RemoveAllListeners();
        btnWork.onClick.RemoveAllListeners();
        btnAdmin.onClick.RemoveAllListeners();
        EventDispatcher.Instance.RemoveListenerTrigger("MinerWorkComplete", OnMinerWorkComplete);
        EventDispatcher.Instance.RemoveListenerTrigger("OnNowAdminChange", OnNowAdminChange);
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
        EventDispatcher.Instance.RemoveListenerTrigger("OnMineLevelUp", OnMineLevelUp);
        EventDispatcher.Instance.RemoveListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
        EventDispatcher.Instance.RemoveListenerTrigger("OnGoldChange", OnGoldChange);
        EventDispatcher.Instance.RemoveListenerTrigger("OnPlayFarmTween", OnPlayFarmTween);

    }

    public Miner Miner { get { return miner; } }


    #region 事件方法
    //矿坑升级更新数据
    private void OnMineLevelUp(object value) {
        //刷新等级显示
        lblLevelUpText.text = miner.Level.ToString();
        //刷新宝箱等级
        OnLevelUp();
        //添加工人
        StartCoroutine(AddWorker(miner.GetNowLevelDataTemp.Data.WorkerCount));
    }

    /// <summary>
    /// The payload is a saved-flag key string, and only the level-five key reacts. It reveals the
    /// admin button and starts guide 6, and the admin background shows only when no admin is set
    /// and the flag reads true.
    /// </summary>
    private void OnSaveData_Bool(object value) {
        string key = (string)value;
        if (key == GuideGameState.IsMinerLevelFive) {
            btnAdmin.gameObject.SetActive(true);
            //指引-任命管理员 开始
            GuideManager.instance.StartGuide(6,true);
            bool isAdmin = miner.NowWorkAdmin != null;
            //设置指引
            picAdminbg.gameObject.SetActive(!isAdmin&& PlayerPrefsTools.GetBool(GuideGameState.IsMinerLevelFive,false));
        }
    }

    //刷新信息
    public void RefreshItemMine() {
        //获取当前矿层等级
        int nowLevel = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(miner.Layer).Level;
        int nowMaxLevel = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(miner.Layer).DataTemp.MaxLevel;
        //是否满级
        if (nowLevel == nowMaxLevel) {
            objArrow.SetActive(false);
        } else {
            //默认升级倍数
            int levelOne = nowLevel + 1;
            int levelTen = nowLevel + 10;
            int levelFifty = nowLevel + 50;
            //花费
            double spendOne = NumericalFormula.GetLevelUpSpend(miner.Layer, levelOne, ActorType.MiningArea);
            double spendTen = NumericalFormula.GetLevelUpSpend(miner.Layer, levelTen, ActorType.MiningArea);
            double spendFifty = NumericalFormula.GetLevelUpSpend(miner.Layer, levelFifty, ActorType.MiningArea);
            //三级显示,一级显示,二级显示三级隐藏
            if (Singletons<Playerinfo>.Instance.Gold >= spendFifty) {
                objArrow.SetActive(true);
                picArrowArray[0].gameObject.SetActive(true);
                picArrowArray[1].gameObject.SetActive(true);
                picArrowArray[2].gameObject.SetActive(true);
            } else if (Singletons<Playerinfo>.Instance.Gold >= spendTen) {
                objArrow.SetActive(true);
                picArrowArray[0].gameObject.SetActive(true);
                picArrowArray[1].gameObject.SetActive(true);
                picArrowArray[2].gameObject.SetActive(false);
            } else if (Singletons<Playerinfo>.Instance.Gold >= spendOne) {
                objArrow.SetActive(true);
                picArrowArray[0].gameObject.SetActive(true);
                picArrowArray[1].gameObject.SetActive(false);
                picArrowArray[2].gameObject.SetActive(false);
            } else {
                objArrow.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Any gold change recomputes the affordability arrows.
    /// </summary>
    private void OnGoldChange(object value) {
        RefreshItemMine();
    }


    //刷新数据显示
    public void RefreshItem(Miner miner) {
        this.miner = miner;
        btnAdmin.gameObject.SetActive(PlayerPrefsTools.GetBool(GuideGameState.IsMinerLevelFive, false));
        lblLayer.text = miner.Layer.ToString();
        lblGoldValue.text = GameTools.GoldToString(miner.CumulativeMine);
        lblLevelUpText.text = miner.Level.ToString();
        //执行工人添加,
        StartCoroutine(AddWorker(miner.GetNowLevelDataTemp.Data.WorkerCount));
        // Only the first call creates the farm; later calls keep the existing one.
        if (objFarm == null) {
            objFarm = Instantiate(ResourceManager.LoadItemByMine<GameObject>(("GroupFarm" + this.Miner.Layer)));
            objFarm.transform.parent = famePoint;
            // After reparenting, the farm is pinned to the FarmPoint anchor with unit scale.
            objFarm.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            objFarm.transform.localScale = Vector2.one;
        }
        // A null payload makes OnNowAdminChange use this row's own layer; OnGoldChange(null) then
        // sets the arrows.
        OnNowAdminChange(null);
        OnGoldChange(null);
        // The box image shows only while gold has accumulated, that is, CumulativeMine > 0.
        picBoxImage.gameObject.SetActive(this.Miner.CumulativeMine > 0);
        //刷新宝箱等级
        OnLevelUp();


    }

    /// <summary>
    /// Thresholds are checked from highest to lowest, and the first match wins: level 120 gets
    /// CJ1_XIANGZ04 and level 600 or more gets CJ1_XIANGZ08. A level below 1 matches no branch and
    /// leaves the sprite unchanged.
    /// </summary>
    private void OnLevelUp() {
        if (miner.Level >= 600) {
            picBox.sprite = ResourceManager.LoadTexture("CJ1_XIANGZ08");
        } else if (miner.Level >= 400) {
            picBox.sprite = ResourceManager.LoadTexture("CJ1_XIANGZ07");
        } else if (miner.Level >= 200) {
            picBox.sprite = ResourceManager.LoadTexture("CJ1_XIANGZ06");
        } else if (miner.Level >= 150) {
            picBox.sprite = ResourceManager.LoadTexture("CJ1_XIANGZ05");
        } else if (miner.Level >= 100) {
            picBox.sprite = ResourceManager.LoadTexture("CJ1_XIANGZ04");
        } else if (miner.Level >= 50) {
            picBox.sprite = ResourceManager.LoadTexture("CJ1_XIANGZ03");
        } else if (miner.Level >= 10) {
            picBox.sprite = ResourceManager.LoadTexture("CJ1_XIANGZ02");
        } else if (miner.Level >= 1) {
            picBox.sprite = ResourceManager.LoadTexture("CJ1_XIANGZ01");
        }
    }

    //播放地上动画
    private void OnPlayFarmTween(object value) {
        // The payload is object[] { int layer, bool play }. Only the item on that layer
        // toggles its farm tweens, and objFarm must already exist.
        object[] obj = (object[])value;
        int layer = (int)obj[0];
        bool isPlay = (bool)obj[1];
        if (layer == this.Miner.Layer) {
            UITweener[] play = objFarm.GetComponentsInChildren<UITweener>();
            for (int i = 0; i < play.Length; i++) {
                play[i].enabled = isPlay;
            }
        }
    }
    //延迟创建员工
    public IEnumerator AddWorker(int count) {
        //补偿到目标数量
        // The list is checked again before each worker, so a second call (a level-up while this one
        // runs) adds only what is still missing. At or above the target nothing is added or removed.
        while (listWorker.Count < count) {

            // Each worker joins the list before any yield, so the loop condition, and any other
            // running AddWorker, sees it at once.
            WorkerItem workItem = Instantiate(ResourceManager.LoadItem<WorkerItem>("WorkerItem"));
            workItem.transform.SetParent(GroupPoint);
            workItem.transform.localScale = Vector3.one;
            listWorker.Add(workItem);
            //起始位置
            nowAddPos += 10;
            yield return null;
            // Positions use the offset after its increment: if nowAddPos was 20, this worker
            // starts at startPoint.x + 30 and walks to minePoint.x + 30.
            Vector2 startPos = new Vector2((startPoint.localPosition.x + nowAddPos), startPoint.localPosition.y);

            //结束位置
            Vector2 endPos = new Vector2((minePoint.localPosition.x + nowAddPos), minePoint.localPosition.y);
            //初始工人
            workItem.SetData(Miner, startPos, endPos);
            yield return new WaitForSeconds(0.1f);//间隔秒
            // Checked after the wait, so the worker auto-works only if an admin is present at that
            // moment.
            workItem.IsAutoWorker = miner.NowWorkAdmin != null;
        }
    }
    //使用技能按钮点击
    private void OnBtnUseSkillClick() {
        //判断是否有管理员
        if (Miner.NowWorkAdmin != null && Miner.NowWorkAdmin.OnUseSkill()) {
            //播放音效
            PlaySoundManager.Instance.PlayAudio("UseAdminSkill");
        }
    }

    //升级按钮点击
    private void OnBtnLevelUpClick() {
        //播放按钮音效
        PlaySoundManager.PlayButtonSound();
        //打开升级页面
        Singletons<ViewManager>.Instance.OpenView<LevelUpView>(new object[] { ActorType.MiningArea, Miner.Layer });

        //指引-点击第一个矿坑升级按钮 结束
        GuideManager.instance.StartGuide(5,false);
    }



    //自动工作按钮点击
    private void OnBtnWorkClick() {
        //播放音效
        bool isactive = false;
        for (int i = 0; i < listWorker.Count; i++) {
            if (listWorker[i].IsWorker == true) {
                isactive = true;
                break;
            }
        }
        if (isactive == false)
            PlaySoundManager.Instance.PlayAudio("SettingButton");
        //开启工作
        StartCoroutine(OnWork(false, false));

        //指引-自动开采  结束
        GuideManager.instance.CloseGuide(2,true);
    }
    //开启工作
    IEnumerator OnWork(bool isAuto, bool autoValue) {
        if (isAuto) {
            //遍历列表
            for (int i = 0; i < listWorker.Count; i++) {
                //每个协程间隔0.1秒
                yield return new WaitForSeconds(0.1f);
                listWorker[i].IsAutoWorker = autoValue;
            }
        } else {
            //遍历列表
            for (int i = 0; i < listWorker.Count; i++) {
                //每个协程间隔0.1秒
                yield return new WaitForSeconds(0.1f);
                listWorker[i].IsWorker = true;
            }
        }
    }
    //工人完成工作
    private void OnMinerWorkComplete(object value) {
        // The payload is a layer int; only the row for that layer updates its gold label and box
        // image.
        int layer = (int)value;
        if (Miner.Layer == layer) {
            lblGoldValue.text = GameTools.GoldToString(Miner.CumulativeMine);
            picBoxImage.gameObject.SetActive(this.Miner.CumulativeMine > 0);
        }
    }

    //设置管理员
    private void OnBtnAdminClick() {
        //播放按钮音效
        PlaySoundManager.PlayButtonSound();
        //打开设置管理员界面
        Singletons<ViewManager>.Instance.OpenView<AdministratorsView>(new object[] { ActorType.MiningArea, miner.Layer });

        //指引-点击第一个矿坑管理员按钮 结束
        GuideManager.instance.StartGuide(6,false);
    }


    //管理员切换
    private void OnNowAdminChange(object value) {
        ActorType actorType;
        int layer;
        if (value == null) {
            actorType = ActorType.MiningArea;
            layer = Miner.Layer;
        } else {
            object[] array = (object[])value;

            actorType = (ActorType)array[0];
            layer = (int)array[1];
        }
        bool isAdmin = miner.NowWorkAdmin != null;
        if (actorType == ActorType.MiningArea && layer == Miner.Layer) {
            //设置管理员背景颜色
            RefreshAdminColor(isAdmin);
            if (isAdmin) {
                adminSpine.OnChangeSkin(miner.NowWorkAdmin.AdministratorsTemp.Data.SpineSkin);
            }
            //背景
            picAdminbg.gameObject.SetActive(!isAdmin && PlayerPrefsTools.GetBool(GuideGameState.IsMinerLevelFive, false));
            //管理员形象
            adminSpine.gameObject.SetActive(isAdmin);
            //技能按钮
            btnUseSkill.gameObject.SetActive(isAdmin && miner.NowWorkAdmin.IsCanUseSkill);
            //技能时间
            lblSkillTime.gameObject.SetActive((isAdmin && miner.NowWorkAdmin.IsUseSkill) || (isAdmin && miner.NowWorkAdmin.IsCD));
            //有管理员
            StartCoroutine(OnWork(true, isAdmin));
        }
    }
    //计时器
    private void OnGameTimer(object value) {
        bool isAdmin = miner.NowWorkAdmin != null;
        if ((isAdmin && miner.NowWorkAdmin.IsUseSkill)) {
            if (!lblSkillTime.gameObject.activeSelf) {
                lblSkillTime.gameObject.SetActive(true);
                btnUseSkill.gameObject.SetActive(isAdmin && miner.NowWorkAdmin.IsCanUseSkill);
            }
            string temp_strHour, temp_strMinutes, temp_strSeconds;
            lblSkillTime.text = GameTools.TimeToString(out temp_strHour,out temp_strMinutes,out temp_strSeconds, miner.NowWorkAdmin.SkillTime);
            lblSkillTime.color = GameTools.HexToColor("FFFFFFFF");
            if (!objAdminEffect.activeSelf) {
                objAdminEffect.SetActive(true);
            }
        } else if ((isAdmin && miner.NowWorkAdmin.IsCD)) {
            if (!lblSkillTime.gameObject.activeSelf) {
                lblSkillTime.gameObject.SetActive(true);
                btnUseSkill.gameObject.SetActive(isAdmin && miner.NowWorkAdmin.IsCanUseSkill);
            }
            string temp_strHour, temp_strMinutes, temp_strSeconds;
            lblSkillTime.text = "CD:" + GameTools.TimeToString(out temp_strHour, out temp_strMinutes, out temp_strSeconds, miner.NowWorkAdmin.SkillCD);
            lblSkillTime.color = GameTools.HexToColor("969696FF");
            if (objAdminEffect.activeSelf) {
                objAdminEffect.SetActive(false);
            }
        } else {
            if (lblSkillTime.gameObject.activeSelf) {
                lblSkillTime.gameObject.SetActive(false);
                btnUseSkill.gameObject.SetActive(isAdmin && miner.NowWorkAdmin.IsCanUseSkill);
            }
            if (objAdminEffect.activeSelf) {
                objAdminEffect.SetActive(false);
            }
        }
        //设置管理员背景颜色
        RefreshAdminColor(isAdmin);
    }

    //改变管理员颜色
    private void RefreshAdminColor(bool isNowAdmin) {
        //如果有管理员
        if (isNowAdmin) {
            //技能图片
            if (miner.NowWorkAdmin.AdministratorsTemp.SkillType == SkillType.WorkSpeed) {
                picSkillIcon.sprite = ResourceManager.LoadTexture("UI_Icon_Skill02");
            } else {
                picSkillIcon.sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[miner.NowWorkAdmin.AdministratorsTemp.SkillType]);
            }
            //管理员头像
            if (miner.NowWorkAdmin.IsCD) {
                picAdmin.color = new Color(0.33333334f, 0.33333334f, 0.33333334f, 1f);
            } else {
                picAdmin.color = new Color(1f, 1f, 1f, 1f);
            }

        } else {
            picAdmin.color = new Color(1f, 1f, 1f, 0.5f);
        }
    }

    //停止挖矿
    public void StopWork() {
        for (int i = 0; i < listWorker.Count; i++) {
            listWorker[i].IsWorker = false;
            listWorker[i].IsAutoWorker = false;
        }
    }

    //宝箱旋转
    public void PlayBoxRotationAni(bool isForward) {
        if (isForward) {
            twnRotation.PlayForward();  // 按预设的方向和时间开始动画
            effectCumulative.textureSheetAnimation.SetSprite(0,ResourceManager.LoadTextureByMine("EF_SG",GameTools.GetNowMine.Data.ID));
        } else {
            twnRotation.PlayReverse();
        }
        effectCumulative.gameObject.SetActive(isForward);
    }
    //播放管理员动画
    public void PlayAdmin() {
        if (yieldPlayAdmin == null && miner.NowWorkAdmin != null) yieldPlayAdmin = StartCoroutine(YieldPlayAdmin());
    }

    /// <summary>
    /// Plays a one-shot action, using the "b"-suffixed clip for the "leader4" skin, then returns to
    /// idle through PlayNormal after 1 s.
    /// </summary>
    private IEnumerator YieldPlayAdmin() {
        if (miner.NowWorkAdmin != null) {
            // 根据 引导随机动作
            int index = GameTools.GetRandomForInt(0, 2);
            string aniName = index == 0 ? "01DJ3" : "01DJ3";
            if (adminSpine.GetSkinName == "leader4")
                adminSpine.OnPlay(aniName + "b", 1);
            else
                adminSpine.OnPlay(aniName, 1);
            yield return new WaitForSeconds(1);
            PlayNormal();
        }
    }

    /// <summary>
    /// Clears the handle even when no admin is set, so a later PlayAdmin can start again.
    /// </summary>
    private void PlayNormal() {
        if (miner.NowWorkAdmin != null) {
            if (adminSpine.GetSkinName == "leader4")
                adminSpine.OnPlay("01DJ1b", 1);
            else
                adminSpine.OnPlay("01DJ1", 1);
            adminSpine.SetPlayLoop(false);
        }
        yieldPlayAdmin = null;
    }
    #endregion
}
