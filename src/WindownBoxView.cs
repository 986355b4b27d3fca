using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with a title, a big banner or a small icon, and an optional description. Closing it
/// (the mask) runs CloseCallBack once.
/// </summary>
public class WindownBoxView : ViewBase
{
    /// <summary>
    /// What the popup shows. A non-null icon wins over iconName.
    /// </summary>
    public class WindowInfo
    {
        public string titleName;
        public bool isBigIcon;
        public string iconName;
        public Sprite icon;
        public bool isDes;
        public string desInfo;
    }

    private Button btnClose;
    private Text lblTitle;
    private Image picBigIcon;
    private Image picIcon;
    private GameObject objDes;
    private Text lblDes;

    /// <summary>
    /// Set after OpenView returns; run and cleared on close.
    /// </summary>
    public System.Action CloseCallBack { get; set; }

    protected override void InitView()
    {
        btnClose = GameTools.FindComponent<Button>(transform, "picMask");
        lblTitle = GameTools.FindComponent<Text>(transform, "GroupInfo/lblTitle");
        picBigIcon = GameTools.FindComponent<Image>(transform, "GroupInfo/picBigIcon");
        picIcon = GameTools.FindComponent<Image>(transform, "GroupInfo/picIcon");
        objDes = transform.Find("GroupInfo/picDes").gameObject;
        lblDes = GameTools.FindComponent<Text>(transform, "GroupInfo/picDes/lblDes");
    }

    protected override void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
    }

    protected override void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// value[0] is the WindowInfo.
    /// </summary>
    public override void OnOpen(params object[] value)
    {
        base.OnOpen(value);
        CloseCallBack = null;
        WindowInfo info = (WindowInfo)value[0];
        lblTitle.text = info.titleName;
        picBigIcon.gameObject.SetActive(info.isBigIcon);
        picIcon.gameObject.SetActive(!info.isBigIcon);
        Sprite sprite = info.icon != null ? info.icon : ResourceManager.LoadTexture(info.iconName);
        if (info.isBigIcon)
        {
            picBigIcon.sprite = sprite;
        }
        else
        {
            picIcon.sprite = sprite;
        }
        objDes.SetActive(info.isDes);
        lblDes.text = info.isDes ? info.desInfo : string.Empty;
    }

    public override void OnClose()
    {
        base.OnClose();
        System.Action action = CloseCallBack;
        CloseCallBack = null;
        if (action != null)
        {
            action();
        }
    }
}
