using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number of one mainland's science coins, 200 diamonds each. The click opens ShopView's buy
/// dialog, which reads num and mainlandID.
/// </summary>
public class ShopScienceCoinItem : ShopItemBase
{
    public int mainlandID;
    public int num;

    private Text lblNum;

    protected override void InitView()
    {
        base.InitView();
        lblNum = GameTools.FindComponent<Text>(transform, "lblNum");
    }

    public void RefreshItem(int mainlandID, int num)
    {
        this.mainlandID = mainlandID;
        this.num = num;
        picIcon.sprite = ResourceManager.LoadTextureByMainland("ScienceCoinIcon", mainlandID);
        lblNum.text = "x" + num;
        // Same rate as ShopView charges.
        lblPrice.text = (200 * num).ToString();
    }

    protected override void OnBtnBuyClick()
    {
        PlaySoundManager.PlayButtonSound();
        Shop.ShowGroupInfo(true, this);
    }
}
