/*
 * Popup for selling an administrator. OnOpen fills in the icon, name, level, skill description,
 * effect time and sell price. Two buttons remove the administrator from its actor. The full-sell
 * button only requests a rewarded ad; the public DoReward performs that removal, passing false.
 * The half-sell button removes at once, passing true. isSell records that a removal happened, so
 * closing can raise OnInitAdminData.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupSellView : MonoBehaviour
{
    private Button btnClose;
    private Image picIcon;
    private Text lblName;
    private Text lblLevel;
    private Image picSkillIcon;
    private Text lblSkillTime;
    private Text lblSkillValue;
    private Text lblGoldValue;
    private Image picGoldIcon;
    private Button btnAllSell;
    private Button btnHalfSell;

    private Administrators data;
    /// <summary>
    /// Reset on each OnOpen; when true, OnClose raises OnInitAdminData.
    /// </summary>
    private bool isSell;

    private void Awake()
    {
        InitView();
        RegisterEvent();
    }

    private void InitView()
    {
        // The close listener sits on the mask behind the panel, so tapping outside the panel
        // closes it.
        btnClose = GameTools.FindComponent<Button>(transform, "picMask");
        picIcon = GameTools.FindComponent<Image>(transform, "picBg/AdministratorsItem/picIconBg/picIcon");
        lblName = GameTools.FindComponent<Text>(transform, "picBg/AdministratorsItem/lblName");
        lblLevel = GameTools.FindComponent<Text>(transform, "picBg/AdministratorsItem/lblLevel");
        picSkillIcon = GameTools.FindComponent<Image>(transform, "picBg/AdministratorsItem/picSkillBg/picSkillIcon");
        lblSkillTime = GameTools.FindComponent<Text>(transform, "picBg/AdministratorsItem/GroupInfo/lblSkillTime");
        lblSkillValue = GameTools.FindComponent<Text>(transform, "picBg/AdministratorsItem/GroupInfo/lblSKillValue");
        lblGoldValue = GameTools.FindComponent<Text>(transform, "picBg/GroupGold/lblGoldValue");
        picGoldIcon = GameTools.FindComponent<Image>(transform, "picBg/GroupGold/lblGoldValue/picGoldIcon");
        btnAllSell = GameTools.FindComponent<Button>(transform, "picBg/GroupButton/btnAllSell");
        btnHalfSell = GameTools.FindComponent<Button>(transform, "picBg/GroupButton/btnHalfSell");
    }

    private void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
        btnAllSell.onClick.AddListener(OnBtnAllSellClick);
        btnHalfSell.onClick.AddListener(OnBtnHalfSellClick);
    }

    private void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        btnAllSell.onClick.RemoveAllListeners();
        btnHalfSell.onClick.RemoveAllListeners();
    }

    public Administrators Data
    {
        get { return data; }
    }

    public void OnOpen(Administrators data)
    {
        gameObject.SetActive(true);
        this.data = data;
        this.isSell = false;
        picIcon.sprite = ResourceManager.LoadTexture(data.AdministratorsTemp.Data.Icon);
        lblName.text = data.AdministratorsTemp.Data.Name;
        lblLevel.text = GameConfigs.DicAdminLevelName[data.AdministratorsTemp.AdminLevel];
        // Mining-area administrators with a WorkSpeed skill use a fixed icon; all others look up
        // their skill type in DicAdminSkillIcon.
        if (data.AdministratorsTemp.ActorType == ActorType.MiningArea && data.AdministratorsTemp.SkillType == SkillType.WorkSpeed)
        {
            picSkillIcon.sprite = ResourceManager.LoadTexture("UI_Icon_Skill02");
        }
        else
        {
            picSkillIcon.sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[data.AdministratorsTemp.SkillType]);
        }
        string skillDesc = string.Empty;
        // Replaces the ### placeholder in SkillDes with the skill value. LevelUpCost values are
        // scaled by 100 first, so 0.25 shows as 25.
        if (data.AdministratorsTemp.SkillType == SkillType.LevelUpCost)
        {
            float skillValue = data.AdministratorsTemp.GetSkillValue() * 100;
            skillDesc = data.AdministratorsTemp.Data.SkillDes.Replace("###", skillValue.ToString());
        }
        else
        {
            skillDesc = data.AdministratorsTemp.Data.SkillDes.Replace("###", data.AdministratorsTemp.GetSkillValue().ToString());
        }
        lblSkillValue.text = skillDesc;
        lblSkillTime.text = "Effect：" + GameTools.TimeToString(out _, out _, out _, data.SkillTime);
        lblGoldValue.text = GameTools.GoldToString(data.SellPrice);
    }

    /// <summary>
    /// Hides the popup and notifies listeners only if a sale happened since the last OnOpen.
    /// </summary>
    private void OnClose()
    {
        gameObject.SetActive(false);
        if (isSell)
            EventDispatcher.Instance.InvokeTrigger("OnInitAdminData", null);
    }

    private void OnBtnCloseClick()
    {
        PlaySoundManager.PlayButtonSound();
        OnClose();
    }

    private void OnBtnAllSellClick()
    {
        PlaySoundManager.PlayButtonSound();
        SDKManager.Instance.ShowRewardAd(XALPoints.ADTrigger.SellAdmin, btnAllSell);
    }

    /// <summary>
    /// Performs the full sell, passing false to RemoveAdministrators, then closes the popup.
    /// </summary>
    public void DoReward()
    {
        isSell = true;
        GameTools.GetNowActor<Actor>(data.AdministratorsTemp.ActorType).RemoveAdministrators(data, false);
        OnClose();
    }

    /// <summary>
    /// Half sell needs no ad and passes true to RemoveAdministrators.
    /// </summary>
    private void OnBtnHalfSellClick()
    {
        PlaySoundManager.PlayButtonSound();
        isSell = true;
        GameTools.GetNowActor<Actor>(data.AdministratorsTemp.ActorType).RemoveAdministrators(data, true);
        OnClose();
    }

    private void OnDestroy()
    {
        CancelEvent();
    }
}
