using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One research node in ScienceCoinView. id and mainlandID are set on the prefab; ScienceCoinView
/// reads them, then draws the node with RefreshItem. A click selects the node in the view.
/// </summary>
public class ScienceCoinItem : ItemBase
{
    /// <summary>
    /// Research ID (ScienceCoin table).
    /// </summary>
    public int id;
    /// <summary>
    /// Mainland whose science coins pay for this node.
    /// </summary>
    public int mainlandID;

    private Image picBg;
    private Image picIcon;
    private Image picLevelBg;
    private Text lblLevel;
    private GameObject objSelect;
    private Button btnSelect;

    private ScienceCoinData data;
    private bool isSelect;

    protected override void InitView()
    {
        picBg = GameTools.FindComponent<Image>(transform, "picBg");
        picIcon = GameTools.FindComponent<Image>(transform, "picIcon");
        picLevelBg = GameTools.FindComponent<Image>(transform, "picLevelBg");
        lblLevel = GameTools.FindComponent<Text>(transform, "picLevelBg/lblLevel");
        objSelect = transform.Find("picSelect").gameObject;
        btnSelect = GameTools.FindComponent<Button>(transform, "btnSelect");
        objSelect.SetActive(false);
    }

    protected override void RegisterEvent()
    {
        btnSelect.onClick.AddListener(OnBtnSelectClick);
    }

    protected override void CancelEvent()
    {
        btnSelect.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Null until RefreshItem.
    /// </summary>
    public ScienceCoinData Data
    {
        get { return data; }
    }

    /// <summary>
    /// Shows or hides the selection highlight.
    /// </summary>
    public bool IsSelect
    {
        get { return isSelect; }
        set
        {
            isSelect = value;
            objSelect.SetActive(value);
        }
    }

    /// <summary>
    /// Locked nodes are drawn at 30% alpha without a level badge, as in the view's detail panel.
    /// </summary>
    public void RefreshItem(ScienceCoinData data)
    {
        this.data = data;
        picBg.sprite = ResourceManager.LoadTextureByMainland("UI_jineng_04", mainlandID);
        picLevelBg.sprite = ResourceManager.LoadTextureByMainland("UI_jineng_02", mainlandID);
        picIcon.sprite = ResourceManager.LoadTexture(data.GetNowDataTempByLevel.Data.Icon);
        picIcon.color = new Color(1f, 1f, 1f, data.IsUnlock ? 1f : 0.3f);
        picLevelBg.gameObject.SetActive(data.IsUnlock);
        lblLevel.text = data.Level.ToString();
    }

    private void OnBtnSelectClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.GetView<ScienceCoinView>().SelectItem = this;
    }
}
