using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An income boost sold for diamonds. The click opens ShopView's buy dialog, which reads ShopData
/// and DataTemp.
/// </summary>
public class ShopStrengthenItem : ShopItemBase
{
    private Text lblMultiple;
    private Text lblTime;

    private ShopItemData shopData;
    private StrengthenItemDataItem dataTemp;

    /// <summary>
    /// The shop row: item ID and diamond price.
    /// </summary>
    public ShopItemData ShopData
    {
        get { return shopData; }
    }

    /// <summary>
    /// The boost item sold: icon, multiple and time.
    /// </summary>
    public StrengthenItemDataItem DataTemp
    {
        get { return dataTemp; }
    }

    protected override void InitView()
    {
        base.InitView();
        lblMultiple = GameTools.FindComponent<Text>(transform, "lblMultiple");
        lblTime = GameTools.FindComponent<Text>(transform, "lblTime");
    }

    public void RefreshItem(ShopItemData data)
    {
        shopData = data;
        // Named by item ID so that each entry has its own path.
        gameObject.name = "ShopStrengthenItem" + data.Data.ItemID;
        dataTemp = Singletons<DataModuleManger>.Instance.GetDataModule<StrengthenItemDataModule>().GetDataByID(data.Data.ItemID);
        picIcon.sprite = ResourceManager.LoadTexture(dataTemp.Data.Icon);
        lblMultiple.text = "x" + dataTemp.Data.Multiple;
        lblTime.text = dataTemp.Data.Time == -10 ? "Forever" : GameTools.TimeToString(out _, out _, out _, dataTemp.Data.Time);
        // Item 3001 is free while guide 7 runs, as the buy dialog charges it.
        if (data.Data.ItemID == 3001 && !GuideManager.instance.CheckGuidePlay(7))
        {
            lblPrice.text = "Free";
        }
        else
        {
            lblPrice.text = data.Data.DiamondPrice.ToString();
        }
    }

    protected override void OnBtnBuyClick()
    {
        PlaySoundManager.PlayButtonSound();
        Shop.ShowGroupInfo(true, this);
    }
}
