/*
 * Shows a yes/no prompt for using one income-boost item. Open fills the icon and text from the
 * item and shows the panel. Yes spends the item by its ID through Playerinfo and then hides the
 * panel, while the mask and No only hide it without using anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupUsePrompt : ItemBase
{
    private Button btnClose;
    private Image picIcon;
    private Text lblDes;
    private Button btnYes;
    private Button btnNo;

    private StrengthenItemDataItem data;

    protected override void InitView()
    {
        // The full-screen mask doubles as the close button.
        btnClose= GameTools.FindComponent<Button>(transform, "picMask");
        picIcon= GameTools.FindComponent<Image>(transform, "GroupInfo/picIcon");
        lblDes = GameTools.FindComponent<Text>(transform, "GroupInfo/lblDes");
        btnYes= GameTools.FindComponent<Button>(transform, "GroupInfo/btnYes");
        btnNo= GameTools.FindComponent<Button>(transform, "GroupInfo/btnNo");
    }

    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
        btnYes.onClick.AddListener(OnBtnYesClick);
        btnNo.onClick.AddListener(OnBtnNoClick);
    }


    protected override void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        btnYes.onClick.RemoveAllListeners();
        btnNo.onClick.RemoveAllListeners();
    }

    public StrengthenItemDataItem Data { get { return data; } }

    //打开界面
    public void Open(StrengthenItemDataItem data)
    {
        // OnBtnYesClick reads this stored item, so Open must run before the Yes button can act.
        this.data = data;
        this.gameObject.SetActive(true);

        picIcon.sprite = ResourceManager.LoadTexture(data.Data.Icon);

        // The text shows the item's multiplier and its duration formatted by TimeToString; the
        // three out values are discarded.
        lblDes.text = "Use your "+data.Data.Multiple+ "x income boost for "+ GameTools.TimeToString(out _, out _, out _, data.Data.Time) + " now?";
    }


    private void OnBtnCloseClick()
    {
        PlaySoundManager.PlayButtonSound();
        this.gameObject.SetActive(false);
    }


    private void OnBtnYesClick()
    {
        PlaySoundManager.PlayButtonSound();
        // The item is spent by its ID before the prompt closes.
        Singletons<Playerinfo>.Instance.UseStrengthenItem(data.Data.ID);
        this.gameObject.SetActive(false);
    }

    private void OnBtnNoClick()
    {
        PlaySoundManager.PlayButtonSound();

        this.gameObject.SetActive(false);
    }
}
