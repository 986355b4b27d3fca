using System.Collections;
using UnityEngine;

/// <summary>
/// Top panel of the elevator: level button, manager and skill. The elevator worker itself is the
/// sibling "ElevatorItem"; it works by itself while a manager is assigned.
/// </summary>
public class GroupElevator : GroupTopBase<ElevatorWorker>
{
    private ElevatorItem elevatorItem;

    private Coroutine yieldPlayAdmin;

    protected override void Awake()
    {
        actotType = ActorType.ElevatorWorker;
        base.Awake();
    }

    protected override void InitView()
    {
        base.InitView();
        elevatorItem = GameTools.FindComponent<ElevatorItem>(transform.parent, "ElevatorItem");
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        EventDispatcher.Instance.AddListenerTrigger("OnNowAdminChange", OnNowAdminChange);
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
        EventDispatcher.Instance.RemoveListenerTrigger("OnNowAdminChange", OnNowAdminChange);
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
    }

    protected override void RefeshView()
    {
        base.RefeshView();
        OnNowAdminChange(null);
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

    /// <summary>
    /// A null payload is a local refresh. Otherwise only { ElevatorWorker, 1 } applies: it sets
    /// the manager look and skill state, and the elevator works by itself while a manager is
    /// assigned.
    /// </summary>
    private void OnNowAdminChange(object value)
    {
        if (value != null)
        {
            object[] values = (object[])value;
            if ((ActorType)values[0] != ActorType.ElevatorWorker || (int)values[1] != 1)
            {
                return;
            }
        }

        bool isNowAdmin = Data.NowWorkAdmin != null;
        RefreshAdminColor(isNowAdmin);
        adminSpine.gameObject.SetActive(isNowAdmin);
        if (isNowAdmin)
        {
            picSkillIcon.sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[Data.NowWorkAdmin.AdministratorsTemp.SkillType]);
            adminSpine.OnChangeSkin(Data.NowWorkAdmin.AdministratorsTemp.Data.SpineSkin);
        }
        btnUseSkill.gameObject.SetActive(isNowAdmin && Data.NowWorkAdmin.IsCanUseSkill);
        lblSkillTime.gameObject.SetActive(isNowAdmin && (Data.NowWorkAdmin.IsUseSkill || Data.NowWorkAdmin.IsCD));
        elevatorItem.IsAutoWork = isNowAdmin;
    }

    /// <summary>
    /// While the skill runs the remaining time shows in white with the effect on; during the
    /// cooldown "CD:" and the time show in grey; otherwise the label is hidden.
    /// </summary>
    private void OnGameTimer(object value)
    {
        bool isNowAdmin = Data.NowWorkAdmin != null;
        bool isUseSkill = isNowAdmin && Data.NowWorkAdmin.IsUseSkill;
        bool isCD = isNowAdmin && Data.NowWorkAdmin.IsCD;

        if (lblSkillTime.gameObject.activeSelf != (isUseSkill || isCD))
        {
            lblSkillTime.gameObject.SetActive(isUseSkill || isCD);
            btnUseSkill.gameObject.SetActive(isNowAdmin && Data.NowWorkAdmin.IsCanUseSkill);
        }
        if (isUseSkill)
        {
            lblSkillTime.text = GameTools.TimeToString(out _, out _, out _, Data.NowWorkAdmin.SkillTime);
            lblSkillTime.color = GameTools.HexToColor("FFFFFFFF");
        }
        else if (isCD)
        {
            lblSkillTime.text = "CD:" + GameTools.TimeToString(out _, out _, out _, Data.NowWorkAdmin.SkillCD);
            lblSkillTime.color = GameTools.HexToColor("969696FF");
        }
        if (objAdminEffect.activeSelf != isUseSkill)
        {
            objAdminEffect.SetActive(isUseSkill);
        }
        RefreshAdminColor(isNowAdmin);
    }

    private void RefreshAdminColor(bool isNowAdmin)
    {
        // The grey background shows only while the admin slot is unlocked and no admin is
        // assigned; the portrait is dimmed during cooldown and half-transparent with no admin.
        picAdminBg.gameObject.SetActive(!isNowAdmin && PlayerPrefsTools.GetBool(GuideGameState.IsMinerLevelFive));
        if (!isNowAdmin)
        {
            picAdmin.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else if (Data.NowWorkAdmin.IsCD)
        {
            picAdmin.color = new Color(0.33333334f, 0.33333334f, 0.33333334f, 1f);
        }
        else
        {
            picAdmin.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// The manager's one-second cheer after each unload; ignored while one is playing.
    /// </summary>
    public void PlayAdmin()
    {
        if (yieldPlayAdmin == null && Data.NowWorkAdmin != null)
        {
            yieldPlayAdmin = StartCoroutine(YieldPlayAdmin());
        }
    }

    IEnumerator YieldPlayAdmin()
    {
        // The "leader4" skin uses animation names with a "b" suffix.
        string suffix = adminSpine.GetSkinName == "leader4" ? "b" : string.Empty;
        adminSpine.OnPlay("01DJ3" + suffix, 1f);
        yield return new WaitForSeconds(1f);
        if (Data.NowWorkAdmin != null)
        {
            adminSpine.OnPlay("01DJ1" + suffix, 1f);
            adminSpine.SetPlayLoop(false);
        }
        yieldPlayAdmin = null;
    }

    /// <summary>
    /// Shows or hides the elevator's ore effect.
    /// </summary>
    public void PlayEffectAni(bool isShow)
    {
        elevatorItem.PlayEffectAni(isShow);
    }

    /// <summary>
    /// Stops the elevator, by hand or by manager.
    /// </summary>
    public void StopWork()
    {
        elevatorItem.IsAutoWork = false;
        elevatorItem.IsWork = false;
    }
}
