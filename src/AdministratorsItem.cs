/*
 * A list row for one administrator that shows portrait, name, level, skill icon, skill text and
 * timers, and turns its three buttons into skill use, assignment and sale. InitView caches the
 * child widgets and RegisterEvent wires the buttons, so both must run before RefreshItem binds an
 * Administrators and its index. OnGameTime re-runs RefreshInfo so the effect and cooldown bars
 * follow the admin's timers without a full rebind. Assigning keeps one admin per elevator,
 * warehouse or mining layer slot by unassigning whoever held it, then raises "OnInitAdminData".
 */
using UnityEngine;
using UnityEngine.UI;

public class AdministratorsItem : ItemBase
{
    private Image picIcon;
    private Text lblName;
    private Text lblLevel;
    private Button btnUseSkill;
    private Image picSkillIcon;
    private Text lblSkillTime;
    private Text lblSkillValue;
    private Button btnWorkState;
    private Text lblWorkState;
    private Slider sldTime;
    private Slider sldCD;
    private Button btnSell;

    /// <summary>
    /// Bound only by RefreshItem; every handler and RefreshInfo read it, so none of them can run
    /// before the first bind.
    /// </summary>
    private Administrators data;
    public Administrators Data
    {
        get
        {
            return data;
        }
    }

    /// <summary>
    /// Set only by RefreshItem and exposed through Index.
    /// </summary>
    private int index;
    public int Index
    {
        get
        {
            return index;
        }
    }

    #region Init

    /// <summary>
    /// Paths are relative to this row's transform, so renaming a child in the prefab breaks the
    /// matching lookup.
    /// </summary>
    protected override void InitView()
    {
        picIcon = GameTools.FindComponent<Image>(transform, "picIconBg/picIcon");
        lblName = GameTools.FindComponent<Text>(transform, "lblName");
        lblLevel = GameTools.FindComponent<Text>(transform, "lblLevel");
        btnUseSkill = GameTools.FindComponent<Button>(transform, "btnSkill");
        picSkillIcon = GameTools.FindComponent<Image>(transform, "btnSkill/picSkillIcon");
        lblSkillTime = GameTools.FindComponent<Text>(transform, "GroupInfo/lblSkillTime");
        lblSkillValue = GameTools.FindComponent<Text>(transform, "GroupInfo/lblSKillValue");
        btnWorkState = GameTools.FindComponent<Button>(transform, "btnWorkState");
        lblWorkState = GameTools.FindComponent<Text>(transform, "btnWorkState/lblText");
        sldTime = GameTools.FindComponent<Slider>(transform, "GroupInfo/SliderTime");
        sldCD = GameTools.FindComponent<Slider>(transform, "GroupInfo/SliderCd");
        btnSell = GameTools.FindComponent<Button>(transform, "btnSell");
    }
    protected override void RegisterEvent()
    {
        btnUseSkill.onClick.AddListener(OnBtnUseSkillClick);
        btnWorkState.onClick.AddListener(OnBtnWorkStateClick);
        btnSell.onClick.AddListener(OnBtnSellClick);
    }

    /// <summary>
    /// RemoveAllListeners also drops any listener that other code added to these buttons.
    /// </summary>
    protected override void CancelEvent()
    {
        btnUseSkill.onClick.RemoveAllListeners();
        btnWorkState.onClick.RemoveAllListeners();
        btnSell.onClick.RemoveAllListeners();
    }

    #endregion

    /// <summary>
    /// Stores the binding first, because RefreshInfo and the handlers read the fields and not the
    /// arguments.
    /// </summary>
    public void RefreshItem(Administrators data, int index)
    {
        this.data = data;
        this.index = index;

        RefreshInfo();

        // Selling is offered only while the admin is unassigned.
        btnSell.gameObject.SetActive(!data.IsWork);

        picIcon.sprite = ResourceManager.LoadTexture(data.AdministratorsTemp.Data.Icon);

        lblName.text = data.AdministratorsTemp.Data.Name;

        // Level name and colour both come from config tables keyed by AdminLevel; the colour is
        // stored as a hex string.
        lblLevel.text = GameConfigs.DicAdminLevelName[data.AdministratorsTemp.AdminLevel];
        lblLevel.color = GameTools.HexToColor(GameConfigs.DicAdminLevelColor[data.AdministratorsTemp.AdminLevel]);

        // An elevator admin with the WorkSpeed skill gets its own icon instead of the table entry
        // for WorkSpeed.
        if (data.AdministratorsTemp.ActorType == ActorType.ElevatorWorker && data.AdministratorsTemp.SkillType == SkillType.WorkSpeed)
        {
            picSkillIcon.sprite = ResourceManager.LoadTexture("UI_Icon_Skill02");
        }
        else
        {
            picSkillIcon.sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[data.AdministratorsTemp.SkillType]);
        }
        string skillDes = string.Empty;
        // LevelUpCost is a fraction, so it is shown as a percentage: 0.15 becomes "15" in place of
        // "###".
        if (data.AdministratorsTemp.SkillType == SkillType.LevelUpCost)
        {
            float value = data.AdministratorsTemp.GetSkillValue() * 100;
            skillDes = data.AdministratorsTemp.Data.SkillDes.Replace("###", value.ToString());
        }
        else
        {
            // MoveSpeed, WorkerAbility and WorkSpeed show the raw skill value; any other skill
            // type shows 0.
            float value = 0;
            switch (data.AdministratorsTemp.SkillType)
            {
                case SkillType.MoveSpeed:
                    value = data.AdministratorsTemp.GetSkillValue();
                    break;
                case SkillType.WorkerAbility:
                    value = data.AdministratorsTemp.GetSkillValue();
                    break;
                case SkillType.WorkSpeed:
                    value = data.AdministratorsTemp.GetSkillValue();
                    break;
            }
            skillDes = data.AdministratorsTemp.Data.SkillDes.Replace("###", value.ToString());
        }
        lblSkillValue.text = skillDes;
        // The label names the action the button will perform, not the current state.
        lblWorkState.text = data.IsWork ? "Unassign" : "Assign";
    }

    /// <summary>
    /// Picks between the active-effect, cooldown and idle displays and sets the skill button's
    /// enabled state.
    /// </summary>
    private void RefreshInfo()
    {
        sldCD.gameObject.SetActive(data.IsCD);
        sldTime.gameObject.SetActive(data.IsUseSkill);
        string hours, minutes, seconds;
        // && binds tighter than ||, so this branch covers an idle admin with both timers at zero
        // or any admin whose skill is running.
        if (data.SkillTime == 0 && data.SkillCD == 0 || data.IsUseSkill)
        {
            if (data.IsUseSkill)
            {
                // Remaining share of the effect, e.g. 30 of a 120 s effect gives 0.25.
                sldTime.value = (float)data.SkillTime / data.AdministratorsTemp.SkillTime;
                lblSkillTime.text = "Effect：" + GameTools.TimeToString(out hours, out minutes, out seconds, data.SkillTime);
            }
            else
            {
                // Idle: shows the full effect length the skill would grant.
                lblSkillTime.text = "Effect：" + GameTools.TimeToString(out hours, out minutes, out seconds, data.AdministratorsTemp.SkillTime);
            }
        }
        else if (data.IsCD)
        {
            // Remaining share of the cooldown, e.g. 45 of 180 gives 0.25.
            sldCD.value = (float)data.SkillCD / data.AdministratorsTemp.SkillCD;
            lblSkillTime.text = "Ready in：" + GameTools.TimeToString(out hours, out minutes, out seconds, data.SkillCD);
        }
        else
        {
            // Neither running, idle nor in cooldown: shows the full cooldown length.
            lblSkillTime.text = "Ready in：" + GameTools.TimeToString(out hours, out minutes, out seconds, data.AdministratorsTemp.SkillCD);
        }
        btnUseSkill.interactable = data.IsCanUseSkill;
    }

    /// <summary>
    /// Called from outside on each game-time tick to refresh the timers only.
    /// </summary>
    public void OnGameTime()
    {
        RefreshInfo();
    }

    /// <summary>
    /// The row itself does not change here; its timers and button state update on the next
    /// RefreshInfo call.
    /// </summary>
    private void OnBtnUseSkillClick()
    {
        PlaySoundManager.Instance.PlayAudio("UseAdminSkill");
        Data.OnUseSkill();
    }

    private void OnBtnWorkStateClick()
    {
        PlaySoundManager.Instance.PlayAudio("AppointmentAdmin");
        // The flag flips first, so the branches below read the new state.
        data.IsWork = !data.IsWork;
        Administrators oldAdmin = null;
        switch (data.AdministratorsTemp.ActorType)
        {
            case ActorType.ElevatorWorker:
                if (data.IsWork)
                {
                    // The slot's previous admin is marked not working before this one replaces it,
                    // so only one admin is assigned per slot.
                    oldAdmin = GameTools.GetNowActor<ElevatorWorker>(data.AdministratorsTemp.ActorType).NowWorkAdmin;
                    if (oldAdmin != null)
                    {
                        oldAdmin.IsWork = false;
                    }
                    GameTools.GetNowActor<ElevatorWorker>(data.AdministratorsTemp.ActorType).NowWorkAdmin = data;
                }
                else
                {
                    GameTools.GetNowActor<ElevatorWorker>(data.AdministratorsTemp.ActorType).NowWorkAdmin = null;
                }
                break;
            case ActorType.MiningArea:
                // The mining slot is the layer the AdministratorsView currently has open.
                int layer = Singletons<ViewManager>.Instance.GetView<AdministratorsView>().layer;
                if (data.IsWork)
                {
                    oldAdmin = GameTools.GetNowActor<MiningArea>(data.AdministratorsTemp.ActorType).GetMinerByLayer(layer).NowWorkAdmin;
                    if (oldAdmin != null)
                    {
                        oldAdmin.IsWork = false;
                    }
                    GameTools.GetNowActor<MiningArea>(data.AdministratorsTemp.ActorType).GetMinerByLayer(layer).NowWorkAdmin = data;
                }
                else
                {
                    // Unassigning clears the slot.
                    GameTools.GetNowActor<MiningArea>(data.AdministratorsTemp.ActorType).GetMinerByLayer(layer).NowWorkAdmin = null;
                }
                break;
            case ActorType.WarehouseWorker:
                if (data.IsWork)
                {
                    oldAdmin = GameTools.GetNowActor<WarehouseWorker>(data.AdministratorsTemp.ActorType).NowWorkAdmin;
                    if (oldAdmin != null)
                    {
                        oldAdmin.IsWork = false;
                    }
                    GameTools.GetNowActor<WarehouseWorker>(data.AdministratorsTemp.ActorType).NowWorkAdmin = data;
                }
                else
                {
                    GameTools.GetNowActor<WarehouseWorker>(data.AdministratorsTemp.ActorType).NowWorkAdmin = null;
                }
                break;
        }

        // Raised after every toggle, with a null argument.
        EventDispatcher.Instance.InvokeTrigger("OnInitAdminData", null);
    }

    private void OnBtnSellClick()
    {
        PlaySoundManager.PlayButtonSound();
        // Selling goes through the view's sell group, which receives this admin.
        Singletons<ViewManager>.Instance.GetView<AdministratorsView>().OpenGroupSell(data);
    }
}
