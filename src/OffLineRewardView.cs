using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the gold the current mine earned while away: Collect pays it, Video pays it twice.
/// </summary>
public class OffLineRewardView : ViewBase
{
    private Text lblGold;
    private Text lblTime;
    private Button btnCollect;
    private Button btnVideo;
    private double gold;

    /// <summary>
    /// Income per second × seconds away, the time lengthened by the research bonus
    /// OffLineRewardGold (0.5 counts 1.5 times the time).
    /// </summary>
    public static double GetOffLineGold()
    {
        int mineID = GameTools.GetNowMine.Data.ID;
        int time = GameTools.GetOffLineTime(mineID, GameTools.GetNowMainland.Data.ID);
        return NumericalFormula.GetScendGoldByMine(mineID, true) * time * (1 + Singletons<Playerinfo>.Instance.ScienceCoinAttribute.OffLineRewardGold);
    }

    protected override void InitView()
    {
        lblGold = GameTools.FindComponent<Text>(transform, "GroupInfo/lblGold");
        lblTime = GameTools.FindComponent<Text>(transform, "GroupInfo/lblTime");
        btnCollect = GameTools.FindComponent<Button>(transform, "GroupInfo/btnCollect");
        btnVideo = GameTools.FindComponent<Button>(transform, "GroupInfo/btnVideo");
    }

    protected override void RegisterEvent()
    {
        btnCollect.onClick.AddListener(OnBtnCollectClick);
        btnVideo.onClick.AddListener(OnBtnVideoClick);
    }

    protected override void CancelEvent()
    {
        btnCollect.onClick.RemoveAllListeners();
        btnVideo.onClick.RemoveAllListeners();
    }

    public override void OnOpen(params object[] value)
    {
        base.OnOpen(value);
        gold = GetOffLineGold();
        lblGold.text = GameTools.GoldToString(gold);
        lblTime.text = GameTools.TimeToString(out _, out _, out _, GameTools.GetOffLineTime(GameTools.GetNowMine.Data.ID, GameTools.GetNowMainland.Data.ID));
    }

    private void OnBtnCollectClick()
    {
        PlaySoundManager.PlayButtonSound();
        AddGold(gold);
    }

    private void OnBtnVideoClick()
    {
        SDKManager.Instance.ShowRewardAd(XALPoints.ADTrigger.OffLine, btnVideo);
    }

    /// <summary>
    /// The video reward: twice the offline gold, once per opening.
    /// </summary>
    public void DoReward()
    {
        if (IsOpen)
        {
            AddGold(gold * 2);
        }
    }

    /// <summary>
    /// Pays once: the mine's away time restarts now, then the view closes.
    /// </summary>
    private void AddGold(double value)
    {
        PlayerPrefsTools.SetData(PlayerPrefsTools.MineOffLine, GameTools.GetTime(true, false).ToString());
        Singletons<Playerinfo>.Instance.Gold += value;
        OnClose();
        Singletons<ViewManager>.Instance.OpenView<MoneyAnimationView>(CurrencyType.Gold);
    }
}
