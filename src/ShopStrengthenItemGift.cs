/// <summary>
/// The boost item gift (shop config 9). The click shows the gift's
/// details in GiftInfoView, which does the purchase.
/// </summary>
public class ShopStrengthenItemGift : ShopItemBase
{
    private ShopConfigDataItem data;

    public void RefreshItem(ShopConfigDataItem data)
    {
        this.data = data;
        picIcon.sprite = ResourceManager.LoadTexture("Shop/" + data.Data.PicTop);
        lblPrice.text = GetPriceName(data);
    }

    protected override void OnBtnBuyClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<GiftInfoView>(data.Data.ID);
    }
}
