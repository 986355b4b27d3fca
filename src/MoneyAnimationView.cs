using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flying coins or diamonds after a payout; closes itself after 1 s and restarts when reopened.
/// </summary>
public class MoneyAnimationView : ViewBase
{
    private Image picIcon;

    protected override void InitView()
    {
        picIcon = GameTools.FindComponent<Image>(transform, "picIcon");
    }

    protected override void RegisterEvent()
    {
    }

    protected override void CancelEvent()
    {
    }

    /// <summary>
    /// value[0] is the CurrencyType: gold shows the mainland's coin, diamonds "UI_Icon_Cu01".
    /// </summary>
    public override void OnOpen(params object[] value)
    {
        base.OnOpen(value);
        CurrencyType type = (CurrencyType)value[0];
        picIcon.sprite = type == CurrencyType.Gold ? ResourceManager.LoadTextureByMainland("UI_Icon_Cu02") : ResourceManager.LoadTexture("UI_Icon_Cu01");
        StartCoroutine(YieldClose());
    }

    IEnumerator YieldClose()
    {
        yield return new WaitForSeconds(1f);
        OnClose();
    }

    public override void OnClose()
    {
        StopAllCoroutines();
        base.OnClose();
    }
}
