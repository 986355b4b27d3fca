/*
 * Draws one day's cell in the daily reward grid and lets the player pick it. RefreshItem binds a
 * DailyRewardDataItem and draws the day, count, background and a reward icon whose source depends
 * on the reward type. It also disables, masks and marks days already claimed. Clicking an
 * unclaimed cell makes it the DailyRewardView's SelectItem. The IsSelect setter is the only place
 * the highlight is shown or hidden.
 */
using UnityEngine;
using UnityEngine.UI;


public class DailyRewardItem : ItemBase
{
    private Button btnSelect;
    private Image picIcon;
    private Image picItemIcon;
    private Text lblNum;
    private Image picBottom;
    private Text lblDay;
    private Image picReward;
    private Image picSelect;
    private Image picMask;


  


    DailyRewardDataItem data;
    /// <summary>
    /// Starts false. Writing this field directly bypasses the IsSelect setter and leaves picSelect
    /// out of step with it.
    /// </summary>
    private bool isSelect= false;

    protected override void InitView()
    {
        // The button sits on the "picBg" child, so the whole background is the click target.
        btnSelect = GameTools.FindComponent<Button>(transform, "picBg");
        picIcon = GameTools.FindComponent<Image>(transform, "picIcon");
        picItemIcon = GameTools.FindComponent<Image>(transform, "GroupTop/picIcon");
        lblNum = GameTools.FindComponent<Text>(transform, "GroupTop/lblNum");
        picBottom = GameTools.FindComponent<Image>(transform, "picBottom");
        lblDay = GameTools.FindComponent<Text>(transform, "picBottom/lblDay");
        picReward = GameTools.FindComponent<Image>(transform, "picReward");
        picSelect = GameTools.FindComponent<Image>(transform, "picSelect");
        picMask = GameTools.FindComponent<Image>(transform, "picMask");



    }

    protected override void RegisterEvent()
    {
        btnSelect.onClick.AddListener(OnBtnSelectClick);
    }

    protected override void CancelEvent()
    {
        btnSelect.onClick.RemoveAllListeners();
    }



    public DailyRewardDataItem Data
    {
        get  { return data; }
    }

    public bool IsSelect
    {
        get
        {
            return isSelect;
        }

        set
        {
            // Sets the flag and the highlight together, so readers of IsSelect and the visible
            // picSelect always agree.
            isSelect = value;
            picSelect.gameObject.SetActive(isSelect);
        }
    }

    public void RefreshItem(DailyRewardDataItem data)
    {
        this.data = data;
        // A claimed reward cannot be clicked. OnSelect also checks IsReward before selecting.
        btnSelect.interactable = !data.IsReward;
        picIcon.sprite = ResourceManager.LoadTexture(data.Data.Icon);
        // Gold and Diamond use fixed icons, with Gold's taken from the current mainland. The other
        // listed types look up their own icon by RewardItemID in their data module. A type with no
        // case leaves picItemIcon showing the sprite from an earlier refresh.
        switch (data.RewardType)
        {
            case RewardType.Gold:
                picItemIcon.sprite = ResourceManager.LoadTextureByMainland("UI_Icon_Cu02");
                break;
            case RewardType.Diamond:
                picItemIcon.sprite = ResourceManager.LoadTexture("UI_Icon_Cu01");
                break;
			case RewardType.Box:
				BoxItemDataItem boxData = Singletons<DataModuleManger>.Instance.GetDataModule<BoxItemDataModule>().GetDataByID(data.Data.RewardItemID);
				picItemIcon.sprite = ResourceManager.LoadTexture(boxData.Data.Icon);
				break;
			case RewardType.Admin:
				AdministratorsDataItem adminData = Singletons<DataModuleManger>.Instance.GetDataModule<AdministratorsDataModule>().GetDataByID(data.Data.RewardItemID);
				picItemIcon.sprite = ResourceManager.LoadTexture(adminData.Data.Icon);
				break;
			case RewardType.ScienceCoin:
				ItemDataItem itemData = Singletons<DataModuleManger>.Instance.GetDataModule<ItemDataModule>().GetDataByID(data.Data.RewardItemID);
				picItemIcon.sprite = ResourceManager.LoadTexture(itemData.Data.Icon);
				break;

			case RewardType.StrengthenItem:
				StrengthenItemDataItem strengthenData = Singletons<DataModuleManger>.Instance.GetDataModule<StrengthenItemDataModule>().GetDataByID(data.Data.RewardItemID);
				picItemIcon.sprite = ResourceManager.LoadTexture(strengthenData.Data.Icon);
				break;

        }
       
        // Num goes through the gold formatter for every reward type, not just gold.
        lblNum.text = GameTools.GoldToString(data.Data.Num);
        picBottom.sprite = ResourceManager.LoadTexture(data.Data.BottomImage);
        lblDay.text = "Day " + data.Data.Day;
        // The claimed marker and the mask are both driven by IsReward, so they appear and
        // disappear together.
        picReward.gameObject.SetActive(data.IsReward);
        picMask.gameObject.SetActive(data.IsReward);



    }
    private void OnBtnSelectClick()
    {
        OnSelect();
    }
    private void OnSelect()
    {
        // Only unclaimed rewards become the view's selection. A claimed cell does nothing even if
        // it is reached without the button.
        if (!data.IsReward)
        {
            Singletons<ViewManager>.Instance.GetView<DailyRewardView>().SelectItem = this;
        }
    }


}
