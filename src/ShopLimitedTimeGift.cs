using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The limited-time gift (shop config 7) with its countdown. The click shows the gift's details
/// in GiftInfoView, which does the purchase.
/// </summary>
public class ShopLimitedTimeGift : ShopItemBase
{
    private Text lblTime;

    private ShopConfigDataItem data;

    protected override void InitView()
    {
        base.InitView();
        lblTime = GameTools.FindComponent<Text>(transform, "lblTime");
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
    }

    protected override void CancelEvent()
    {
        base.CancelEvent();
        EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
    }

    public void RefreshItem(ShopConfigDataItem data)
    {
        this.data = data;
        picIcon.sprite = ResourceManager.LoadTexture("Shop/" + data.Data.PicTop);
        lblPrice.text = GetPriceName(data);
        OnGameTimer(null);
    }

    /// <summary>
    /// Counts down while shown; once the time is up or the gift is bought, ShopView hides the row.
    /// </summary>
    private void OnGameTimer(object value)
    {
        if (data == null || !gameObject.activeInHierarchy)
        {
            return;
        }
        Playerinfo player = Singletons<Playerinfo>.Instance;
        lblTime.text = GameTools.TimeToString(out _, out _, out _, player.LimitedTimeGiftTime);
        if (player.LimitedTimeGiftTime <= 0 || player.IsBuyLimitedTimeGiftTime)
        {
            Shop.RefreshGift();
        }
    }

    protected override void OnBtnBuyClick()
    {
        PlaySoundManager.PlayButtonSound();
        Singletons<ViewManager>.Instance.OpenView<GiftInfoView>(data.Data.ID);
    }
}
