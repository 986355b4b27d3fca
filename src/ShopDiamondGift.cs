/// <summary>
/// The diamond gift (shop config 8): diamonds now and every day for 30 days. The click shows
/// the gift's details in GiftInfoView, which does the purchase.
/// </summary>
public class ShopDiamondGift : ShopItemBase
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
