/*
 * Shows one actor's summary row, for the elevator, a mining layer or the warehouse, together with
 * its admin's icon, name, rank, skill icon, description and timers. RefreshItem binds a
 * MineOverItemData and fills the static parts, OnGameTime refreshes the timers on each call
 * through RefreshInfo, and the skill button forwards to the admin's OnUseSkill. A null data.data
 * means no admin: the info group is hidden, a prompt shows, and a placeholder icon is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class MineOverItem : ItemBase {
    private Text lblActor;
    private Image picIcon;
    private Text lblName;
    private Text lblLevel;
    private Button btnSkill;
    private Image picSkillIcon;
    private Text lblSkillTime;
    private Text lblSkillValue;
    private Slider sldCD;
    private Slider sldTime;
    private Text lblAllWorkerAbility;
    private Text lblProgress;

    private GameObject objPrompt, groupInfo, groupAllWorkerAbility;
    private MineOverItemData data;
    protected override void InitView() {
        lblActor = GameTools.FindComponent<Text>(transform, "lblActor");
        picIcon = GameTools.FindComponent<Image>(transform, "picIconBg/picIcon");
        lblName = GameTools.FindComponent<Text>(transform, "GroupInfo/lblName");
        lblLevel = GameTools.FindComponent<Text>(transform, "GroupInfo/lblLevel");
        btnSkill = GameTools.FindComponent<Button>(transform, "GroupInfo/btnSkill");
        picSkillIcon = GameTools.FindComponent<Image>(transform, "GroupInfo/btnSkill/picSkillIcon");
        lblSkillTime = GameTools.FindComponent<Text>(transform, "GroupInfo/GroupInfo/lblSkillTime");
        lblSkillValue = GameTools.FindComponent<Text>(transform, "GroupInfo/GroupInfo/lblSKillValue");
        sldCD = GameTools.FindComponent<Slider>(transform, "GroupInfo/GroupInfo/SliderCd");
        sldTime = GameTools.FindComponent<Slider>(transform, "GroupInfo/GroupInfo/SliderTime");
        lblAllWorkerAbility = GameTools.FindComponent<Text>(transform, "GroupAllWorkerAbility/picBg/lblValue");
        lblProgress = GameTools.FindComponent<Text>(transform, "GroupAllWorkerAbility/picBg/lblProgress");
        objPrompt = transform.Find("lblPrompt").gameObject;
        groupInfo = transform.Find("GroupInfo").gameObject;
        groupAllWorkerAbility = transform.Find("GroupAllWorkerAbility").gameObject;
    }
    //注册监听
    protected override void RegisterEvent() {
        btnSkill.onClick.AddListener(OnBtnUseSkillClick);
    }
    //取消监听
    protected override void CancelEvent() {
        btnSkill.onClick.RemoveAllListeners();
    }

    public MineOverItemData Data { get { return data; } }

    /// <summary>
    /// Passing -1 hides the percentage; a value above -1 is shown with two decimals, so 0.1234
    /// becomes "12.34%".
    /// </summary>
    public void RefreshProgress(float value) {
        lblProgress.gameObject.SetActive(value != -1);
        if (value > -1) {
            lblProgress.text = (value * 100).ToString("0.00") + "%";
        }
    }

    /// <summary>
    /// Elevator and warehouse rows hide the worker-ability group, and other types show it as gold
    /// per second. The mining-area title includes the layer, for example the name + " 3 Level 12",
    /// and other actor types leave the title unchanged.
    /// </summary>
    public void RefreshItem(MineOverItemData data) {
        this.data = data;
        groupInfo.SetActive(data.data != null);
        objPrompt.SetActive(data.data == null);
        if (data.actorType == ActorType.ElevatorWorker || data.actorType == ActorType.WarehouseWorker) {
            groupAllWorkerAbility.SetActive(false);
        } else {
            groupAllWorkerAbility.SetActive(true);
            lblAllWorkerAbility.text = GameTools.GoldToString(data.allWorkerAbility) + "/s";
        }
        switch (data.actorType) {
            case ActorType.ElevatorWorker:
                lblActor.text = GameConfigs.DicActorName[data.actorType] + " Level " + data.level;
                break;
            case ActorType.MiningArea:
                lblActor.text = GameConfigs.DicActorName[data.actorType] + " " + data.layer + " Level " + data.level;
                break;
            case ActorType.WarehouseWorker:
                lblActor.text = GameConfigs.DicActorName[data.actorType] + " Level " + data.level;
                break;
        }
        if (data.data != null) {
            RefreshInfo();
            //刷新图标
            picIcon.sprite = ResourceManager.LoadTexture(data.data.AdministratorsTemp.Data.Icon);
            //名称
            lblName.text = data.data.AdministratorsTemp.Data.Name;
            //等级
            lblLevel.text = GameConfigs.DicAdminLevelName[data.data.AdministratorsTemp.AdminLevel];
            //技能图片
            if (data.data.AdministratorsTemp.ActorType == ActorType.MiningArea && data.data.AdministratorsTemp.SkillType == SkillType.WorkSpeed) {
                picSkillIcon.sprite = ResourceManager.LoadTexture("UI_Icon_Skill02");
            } else {
                picSkillIcon.sprite = ResourceManager.LoadTexture(GameConfigs.DicAdminSkillIcon[data.data.AdministratorsTemp.SkillType]);
            }
            //技能值/effect

            string temp_str = string.Empty;
            // A LevelUpCost value is scaled by 100 before replacing "###", so 0.2 reads as 20;
            // other skill values are inserted as they are.
            if(data.data.AdministratorsTemp.SkillType == SkillType.LevelUpCost) {
                float value = data.data.AdministratorsTemp.GetSkillValue() * 100;
                temp_str = data.data.AdministratorsTemp.Data.SkillDes.Replace("###", value.ToString());

            } else { 
                temp_str = data.data.AdministratorsTemp.Data.SkillDes.Replace("###", data.data.AdministratorsTemp.GetSkillValue().ToString());

            }
            lblSkillValue.text = temp_str;
        } else {
            picIcon.sprite = ResourceManager.LoadTexture("UI_Icon_JGa00");

        }
    }
    //刷新数据
    private void RefreshInfo() {
        if (data.data != null) {
            sldCD.gameObject.SetActive(data.data.IsCD);
            sldTime.gameObject.SetActive(data.data.IsUseSkill);

            string temp_strHour, temp_Minutes, temp_strSeconds;
            if ((data.data.SkillTime == 0 && data.data.SkillCD == 0) || data.data.IsUseSkill) {
                if (data.data.IsUseSkill) {
                    sldTime.value = (float)data.data.SkillTime / data.data.AdministratorsTemp.SkillTime;
                    lblSkillTime.text = "Effect：" + GameTools.TimeToString(out temp_strHour, out temp_Minutes, out temp_strSeconds, data.data.SkillTime);
                } else {
                    //技能时间
                    lblSkillTime.text = "Effect：" + GameTools.TimeToString(out temp_strHour, out temp_Minutes, out temp_strSeconds, data.data.AdministratorsTemp.SkillTime);
                }
            } else if (data.data.IsCD) {
                sldCD.value = (float)data.data.SkillCD / data.data.AdministratorsTemp.SkillCD;
                lblSkillTime.text = "Ready in：" + GameTools.TimeToString(out temp_strHour, out temp_Minutes, out temp_strSeconds, data.data.SkillCD);
            } else {
                lblSkillTime.text = "Ready in：" + GameTools.TimeToString(out temp_strHour, out temp_Minutes, out temp_strSeconds, data.data.AdministratorsTemp.SkillCD);
            }
            btnSkill.interactable = data.data.IsCanUseSkill;
        }
    }
    /// <summary>
    /// Refreshes only the timers, the sliders and the button state; the icon and texts stay as
    /// RefreshItem set them.
    /// </summary>
    public void OnGameTime() {
        RefreshInfo();
    }
    /// <summary>
    /// 使用技能按钮点击
    /// </summary>
    private void OnBtnUseSkillClick() {
        // The sound plays before UseSkill checks for an admin.
        PlaySoundManager.Instance.PlayAudio("UseAdminSkill");
        UseSkill();

    }

    /// <summary>
    /// 使用挖矿技能
    /// </summary>
    public void UseSkill() {
        if (data.data != null) {
            Data.data.OnUseSkill();
        }
    }

}
