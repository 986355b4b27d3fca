using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card box sold for diamonds. The click opens ShopView's box dialog with its odds.
/// </summary>
public class ShopBoxItem : ShopItemBase
{
    private Text lblName;

    private ShopItemData data;
    private BoxItemDataItem box;

    protected override void InitView()
    {
        base.InitView();
        lblName = GameTools.FindComponent<Text>(transform, "lblName");
    }

    public void RefreshItem(ShopItemData data)
    {
        this.data = data;
        // Named by box ID so that each entry has its own path.
        gameObject.name = "ShopBoxItem" + data.Data.ItemID;
        box = Singletons<DataModuleManger>.Instance.GetDataModule<BoxItemDataModule>().GetDataByID(data.Data.ItemID);
        picIcon.sprite = ResourceManager.LoadTexture(box.Data.Icon);
        lblName.text = box.Data.Name;
        lblPrice.text = data.Data.DiamondPrice.ToString();
    }

    protected override void OnBtnBuyClick()
    {
        PlaySoundManager.PlayButtonSound();
        Shop.ShowGroupBoxInfo(true, box, data.Data.DiamondPrice);
    }
}
