/*
 * Drives a top panel for one actor type. The panel shows the actor's level, an admin button, a
 * skill button, and up to three arrows that tell how far current gold can raise the level. A
 * subclass sets actotType first; Awake then fetches the actor's data, finds the child controls,
 * wires button and dispatcher listeners, and paints the initial state. Dispatcher events for
 * level-ups, saved guide flags and gold changes keep the panel current. OnDestroy removes the same
 * listeners, and the skill click is left for subclasses to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class GroupTopBase<T> : MonoBehaviour where T : Actor
{
    protected Button btnLevelUp;
    protected Button btnUseSkill;
    protected Button btnAdmin;
    protected Image picAdmin;
    protected Text lblLevel;
    protected Image picSkillIcon;
    protected Text lblSkillTime;
    protected SpineOrderInView adminSpine;
    protected Image picAdminBg;
    /// <summary>
    /// The three level-up arrows, filled from the children picArrow1 to picArrow3 under GroupArrow.
    /// OnGoldChange shows the first one, two or three of them.
    /// </summary>
    protected Image[] picArrowArray = new Image[3];
    protected GameObject objArrow;
    protected GameObject objAdminEffect;

    protected T data;
    /// <summary>
    /// A subclass must set this before base Awake runs, because Awake uses it to fetch data and
    /// every handler compares incoming actor types against it.
    /// </summary>
    protected ActorType actotType;


    public T Data { get { return data; } }

    protected virtual void Awake()
    {
        // The data is fetched before the controls are found, so RefeshView can read its level
        // straight away.
        data = GameTools.GetNowActor<T>(this.actotType);

        // Order matters: controls must be found before listeners are attached to them, and both
        // must happen before RefeshView reads them. All three methods are virtual, so a subclass's
        // overrides run here as part of base Awake.
        InitView();
        RegisterEvent();
        RefeshView();
    }


    protected virtual void InitView()
    {
        btnLevelUp = GameTools.FindComponent<Button>(transform, "btnLevelUp");
        btnUseSkill = GameTools.FindComponent<Button>(transform, "btnUseSkill");
        btnAdmin= GameTools.FindComponent<Button>(transform, "btnAdmin");

        // This is the Image on the same object as btnAdmin, so tinting it changes the admin button
        // itself.
        picAdmin = GameTools.FindComponent<Image>(transform, "btnAdmin");
        lblLevel = GameTools.FindComponent<Text>(transform, "btnLevelUp/lbllevel");
        picSkillIcon = GameTools.FindComponent<Image>(transform, "btnUseSkill/picSkillIcon");
        lblSkillTime = GameTools.FindComponent<Text>(transform, "lblSkillTime");
        adminSpine= GameTools.FindComponent<SpineOrderInView>(transform, "btnAdmin/Spine");
        picAdminBg = GameTools.FindComponent<Image>(transform, "btnAdmin/picAdminBg");
        objArrow = transform.Find("btnLevelUp/GroupArrow").gameObject;
        objAdminEffect= transform.Find("objAdminEffect").gameObject;

        for (int i = 0; i < picArrowArray.Length; i++)
        {
            picArrowArray[i] = GameTools.FindComponent<Image>(objArrow.transform, "picArrow" + (i + 1));
        }
    }


    protected virtual void RegisterEvent()
    {
        // Each listener added here has a matching removal in CancelEvent, and a subclass that adds
        // more listeners removes them in its own CancelEvent override.
        btnAdmin.onClick.AddListener(OnBtnAdminClick);
        btnUseSkill.onClick.AddListener(OnBtnUseSkillClick);
        btnLevelUp.onClick.AddListener(OnBtnLevelUpClick);

        EventDispatcher.Instance.AddListenerTrigger("OnLevelUp", OnLevelUp);
        EventDispatcher.Instance.AddListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
        EventDispatcher.Instance.AddListenerTrigger("OnGoldChange", OnGoldChange);
    }


    protected virtual void CancelEvent()
    {
        btnAdmin.onClick.RemoveAllListeners();
        btnUseSkill.onClick.RemoveAllListeners();
        btnLevelUp.onClick.RemoveAllListeners();

        EventDispatcher.Instance.RemoveListenerTrigger("OnLevelUp", OnLevelUp);
        EventDispatcher.Instance.RemoveListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
        EventDispatcher.Instance.RemoveListenerTrigger("OnGoldChange", OnGoldChange);
    }

    //左上角升级
    protected void OnBtnLevelUpClick()
    {
        PlaySoundManager.PlayButtonSound();

        Singletons<ViewManager>.Instance.OpenView<LevelUpView>(actotType, 1);
    }



    protected virtual void RefeshView()
    {
        // Visibility follows saved guide flags: the admin button and its background appear after
        // IsMinerLevelFive, and the level-up button after IsMinerLevelTen.
        btnAdmin.gameObject.SetActive(PlayerPrefsTools.GetBool(GuideGameState.IsMinerLevelFive));
        picAdminBg.gameObject.SetActive(PlayerPrefsTools.GetBool(GuideGameState.IsMinerLevelFive));
        btnLevelUp.gameObject.SetActive(PlayerPrefsTools.GetBool(GuideGameState.IsMinerLevelTen));

        lblLevel.text = Data.Level.ToString();
        // Runs the gold handler once so the arrows match current gold before any gold event
        // arrives; its argument is ignored.
        OnGoldChange(null);
    }

    //左上角管理员解锁
    private void OnSaveData_Bool(object value)
    {
        // The payload is the key of the flag just saved. This handler only switches controls on
        // and never hides them.
        string str = (string)value;
        if (str == GuideGameState.IsMinerLevelTen)
        {
            btnLevelUp.gameObject.SetActive(true);
        }
        else if(str== GuideGameState.IsMinerLevelFive)
        {
            btnAdmin.gameObject.SetActive(true);
            picAdminBg.gameObject.SetActive(true);
        }
    }


    //左上角金币而变化回调
    void OnGoldChange(object value)
    {
        int level = GameTools.GetNowActor<Actor>(actotType).Level;
        int maxLevel = 0;
        // Any actor type other than ElevatorWorker reads its max level from WarehouseWorker data.
        if (actotType == ActorType.ElevatorWorker)
        {
            maxLevel = GameTools.GetNowActor<ElevatorWorker>(actotType).DataTemp.MaxLevel;
        }else
        {
            maxLevel = GameTools.GetNowActor<WarehouseWorker>(actotType).DataTemp.MaxLevel;
        }
        // At max level no arrows show, whatever the gold.
        if (level == maxLevel)
        {
            objArrow.SetActive(false);
        }
        else
        {
            // The arrows count how many of three targets the player can afford: the next level,
            // ten levels up and fifty levels up, checked from the dearest down. For example, at
            // level 20 with gold covering the cost to 30 but not to 70, the second branch runs and
            // two arrows show.
            int addLevel0 = level + 1;
            int addLevel1 = level + 10;
            int addLevel2 = level + 50;

            double spend0 = NumericalFormula.GetLevelUpSpend(1, addLevel0, actotType);
            double spend1 = NumericalFormula.GetLevelUpSpend(1, addLevel1, actotType);
            double spend2 = NumericalFormula.GetLevelUpSpend(1, addLevel2, actotType);


            if (Singletons<Playerinfo>.Instance.Gold >= spend2)
            {
                objArrow.SetActive(true);
                picArrowArray[0].gameObject.SetActive(true);
                picArrowArray[1].gameObject.SetActive(true);
                picArrowArray[2].gameObject.SetActive(true);
            }
            else if (Singletons<Playerinfo>.Instance.Gold >= spend1)
            {
                objArrow.SetActive(true);
                picArrowArray[0].gameObject.SetActive(true);
                picArrowArray[1].gameObject.SetActive(true);
                picArrowArray[2].gameObject.SetActive(false);
            }
            else if (Singletons<Playerinfo>.Instance.Gold >= spend0)
            {
                objArrow.SetActive(true);
                picArrowArray[0].gameObject.SetActive(true);
                picArrowArray[1].gameObject.SetActive(false);
                picArrowArray[2].gameObject.SetActive(false);
            }
            else
            {
                objArrow.SetActive(false);
            }
        }
    }



    /// <summary>
    /// Empty in the base; a subclass overrides it to trigger its admin's skill.
    /// </summary>
    protected virtual void OnBtnUseSkillClick()
    {
        
    }

    //打开管理员界面
    protected void OnBtnAdminClick()
    {
        Singletons<ViewManager>.Instance.OpenView<AdministratorsView>(actotType, 1);
    }

    /// <summary>
    /// The payload is the ActorType that levelled, so level-ups of other actor types are ignored.
    /// The label is reread from the actor, not from data.
    /// </summary>
    protected virtual void OnLevelUp(object value)
    {
        ActorType actorType = (ActorType)value;
        if (actorType == actotType)
        {
            lblLevel.text = GameTools.GetNowActor<Actor>(actotType).Level.ToString();
        }
    }


    protected virtual void OnDestroy()
    {
        // Removes every button and dispatcher listener added in RegisterEvent, so the dispatcher
        // keeps no callbacks into a destroyed panel.
        CancelEvent();
    }
}
