using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the shop entries: an icon, a buy button with its price label. Each entry only shows its
/// data and hands the buy click to ShopView (or to the billing / gift view).
/// </summary>
public abstract class ShopItemBase : ItemBase
{
    protected Image picIcon;
    protected Button btnBuy;
    protected Text lblPrice;

    /// <summary>
    /// The shop view this entry sits in.
    /// </summary>
    protected ShopView Shop
    {
        get { return Singletons<ViewManager>.Instance.GetView<ShopView>(); }
    }

    protected override void InitView()
    {
        picIcon = GameTools.FindComponent<Image>(transform, "picIcon");
        btnBuy = GameTools.FindComponent<Button>(transform, "btnBuy");
        lblPrice = GameTools.FindComponent<Text>(transform, "btnBuy/lblPrice");
    }

    protected override void RegisterEvent()
    {
        btnBuy.onClick.AddListener(OnBtnBuyClick);
    }

    protected override void CancelEvent()
    {
        btnBuy.onClick.RemoveAllListeners();
    }

    protected abstract void OnBtnBuyClick();

    /// <summary>
    /// Store price label of a paid pack, e.g. "$4.99".
    /// </summary>
    protected string GetPriceName(ShopConfigDataItem data)
    {
        return Singletons<DataModuleManger>.Instance.GetDataModule<ShopConfigModule>().GetPointDataByID(data.Data.pointID).Data.PriceName;
    }
}
