using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A diamond pack (shop config ID below 7), bought through the store.
/// </summary>
public class ShopDiamondItem : ShopItemBase
{
    private Text lblNum;

    private ShopConfigDataItem data;

    protected override void InitView()
    {
        base.InitView();
        lblNum = GameTools.FindComponent<Text>(transform, "lblNum");
    }

    public void RefreshItem(ShopConfigDataItem data)
    {
        this.data = data;
        // Named by config ID so that each pack has its own path.
        gameObject.name = "ShopDiamondItem" + data.Data.ID;
        picIcon.sprite = ResourceManager.LoadTexture("Shop/" + data.Data.PicTop);
        // The pack's diamonds are its Diamond reward entries.
        int num = 0;
        for (int i = 0; i < data.listReward.Count; i++)
        {
            if (data.listReward[i].rewardType == RewardType.Diamond)
            {
                num += data.listReward[i].num;
            }
        }
        lblNum.text = "x" + num;
        lblPrice.text = GetPriceName(data);
    }

    /// <summary>
    /// The billing service delivers the pack's rewards itself; success only plays the sound.
    /// </summary>
    protected override void OnBtnBuyClick()
    {
        PlaySoundManager.PlayButtonSound();
        PaymentManager.Instance.BuyShopItem(data.Data.ID, () =>
        {
            PlaySoundManager.Instance.PlayAudio("BuySuccess");
        });
    }
}
