using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message, e.g. "Not enough diamonds", that closes itself after 1.5 s.
/// </summary>
public class TipsView : ViewBase
{
    private Text lblTips;

    /// <summary>
    /// Shows msg; a new tip replaces the one on screen and restarts the time.
    /// </summary>
    public static void ShowTips(string msg)
    {
        Singletons<ViewManager>.Instance.OpenView<TipsView>(msg);
    }

    protected override void InitView()
    {
        lblTips = GameTools.FindComponent<Text>(transform, "picBg/lblTips");
    }

    protected override void RegisterEvent()
    {
    }

    protected override void CancelEvent()
    {
    }

    public override void OnOpen(params object[] value)
    {
        base.OnOpen(value);
        lblTips.text = (string)value[0];
        StartCoroutine(YieldClose());
    }

    IEnumerator YieldClose()
    {
        yield return new WaitForSeconds(1.5f);
        OnClose();
    }

    public override void OnClose()
    {
        StopAllCoroutines();
        base.OnClose();
    }
}
