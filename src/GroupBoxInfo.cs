/*
 * Shows a box's icon, name, price and one odds line per description entry, and turns a Buy click
 * into a diamond purchase. Awake looks up the child widgets and then hooks the two buttons. OnOpen
 * stores the box and price that OnBtnBuyClick later charges and grants, so it must run before Buy
 * is clicked. Labels for odds lines are found on first need and kept for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ShopView's box dialog: the box, its odds and its diamond price. Buying adds the box to the
/// player's boxes (opened in RoleCardView).
/// </summary>
public class GroupBoxInfo : MonoBehaviour
{
    private Button btnClose;
    private Image picIcon;
    private Text lblName;
    private Transform groupDes;
    private Button btnBuy;
    private Text lblPrice;

    /// <summary>
    /// One odds line per entry of the box's description, "GroupDes/lblDes0" and on.
    /// </summary>
    private List<Text> listDes = new List<Text>();

    private BoxItemDataItem data;
    private int price;

    private void Awake()
    {
        // RegisterEvent adds listeners to the buttons InitView finds, so this order matters.
        InitView();
        RegisterEvent();
    }

    private void InitView()
    {
        btnClose = GameTools.FindComponent<Button>(transform, "picMask");
        picIcon = GameTools.FindComponent<Image>(transform, "GroupInfo/picIcon");
        lblName = GameTools.FindComponent<Text>(transform, "GroupInfo/lblName");
        groupDes = transform.Find("GroupInfo/GroupDes");
        btnBuy = GameTools.FindComponent<Button>(transform, "GroupInfo/btnBuy");
        lblPrice = GameTools.FindComponent<Text>(transform, "GroupInfo/btnBuy/lblPrice");
    }

    private void RegisterEvent()
    {
        btnClose.onClick.AddListener(OnBtnCloseClick);
        btnBuy.onClick.AddListener(OnBtnBuyClick);
    }

    private void CancelEvent()
    {
        btnClose.onClick.RemoveAllListeners();
        btnBuy.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// The price comes from the caller, not from the item, and is kept so that Buy charges exactly
    /// what lblPrice shows.
    /// </summary>
    public void OnOpen(BoxItemDataItem item, int price)
    {
        gameObject.SetActive(true);
        data = item;
        this.price = price;
        picIcon.sprite = ResourceManager.LoadTexture(item.Data.Icon);
        lblName.text = item.Data.Name;
        lblPrice.text = price.ToString();
        // Probability is a fraction: 0.2 reads "20%: 1 x Rare".
        for (int i = 0; i < item.listDes.Count; i++)
        {
            // A label is looked up only the first time a box needs that many lines. If a 3-line
            // box is shown first, lblDes0 to lblDes2 are found; a later 2-line box reuses lblDes0
            // and lblDes1, and the loop below hides lblDes2.
            if (i >= listDes.Count)
            {
                listDes.Add(GameTools.FindComponent<Text>(groupDes, "lblDes" + i));
            }
            BoxItemDataItem.BoxData des = item.listDes[i];
            listDes[i].gameObject.SetActive(true);
            listDes[i].text = Mathf.RoundToInt(des.probability * 100f) + "%: " + des.num + " x " + des.cardType;
        }
        for (int i = item.listDes.Count; i < listDes.Count; i++)
        {
            listDes[i].gameObject.SetActive(false);
        }
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    private void OnBtnCloseClick()
    {
        PlaySoundManager.PlayButtonSound();
        OnClose();
    }

    private void OnBtnBuyClick()
    {
        PlaySoundManager.PlayButtonSound();
        // An exact balance is enough to buy. The diamonds are taken before the box is added, and
        // the dialog closes only on success.
        if (Singletons<Playerinfo>.Instance.Diamond >= price)
        {
            Singletons<Playerinfo>.Instance.Diamond -= price;
            Singletons<Playerinfo>.Instance.AddBoxItem(data.Data.ID);
            PlaySoundManager.Instance.PlayAudio("BuySuccess");
            OnClose();
        }
        else
        {
            TipsView.ShowTips(GameConfigs.Tip_LackOfDiamonds);
        }
    }

    private void OnDestroy()
    {
        CancelEvent();
    }
}
