/*
 * Shows how many of the 30 daily deliveries of a bought diamond gift have been paid, and pays the
 * next one when the view closes. OnOpen reads the day counter from PlayerPrefs and takes a date
 * key from its argument. OnClose adds 100 diamonds, bumps the counter, plays the money animation,
 * hides the main view's gift button and records a flag under today's key.
 */
using UnityEngine;
using UnityEngine.UI;
public class DailyDiamondView : ViewBase
{
    Button btnYes;
    Button btnClose;
    Text lblNowDay;
    string nowDay = string.Empty;
    int day;
    protected override void InitView()
    {
        lblNowDay = GameTools.FindComponent<Text>(transform, "GroupBackGround/lblNowDay");
        btnYes = GameTools.FindComponent<Button>(transform, "GroupBackGround/btnYes");
        btnClose = GameTools.FindComponent<Button>(transform, "picMask");
    }

    protected override void RegisterEvent()
    {
        btnYes.onClick.AddListener(OnBtnYesClick);
        btnClose.onClick.AddListener(OnBtnCloseClick);
    }

    protected override void CancelEvent()
    {
        btnYes.onClick.RemoveAllListeners();
        btnClose.onClick.RemoveAllListeners();
    }


    public override void OnOpen(object[] value) { 
        base.OnOpen(value);
        nowDay = (string)value[0];
        // Read once at open, so the label shows the count before this visit's payment.
        day = PlayerPrefsTools.GetInt("DiamondGiftDay", 0);
        lblNowDay.text = "Daily Delivery send you 100 Super Cash\n" + day + "/30";
    }

    void OnBtnYesClick()
    {
        PlaySoundManager.PlayButtonSound();
        OnClose();
    }

    public override void OnClose()
    { 
        base.OnClose();
        // Pays only while fewer than 30 days are paid and the gift was bought. For example, a
        // counter of 29 becomes 30, and after that closing pays nothing.
        if (day < 30 && PlayerPrefsTools.GetBool("IsBuyDiamondGift", false))
        {
            PlayerPrefsTools.SetData("DiamondGiftDay", day + 1);
            Singletons<Playerinfo>.Instance.Diamond += 100;
            Singletons<ViewManager>.Instance.OpenView<MoneyAnimationView>(CurrencyType.Diamond);
            bool isToDay = PlayerPrefsTools.HasKey("ToDayDiamondGiftDay" + nowDay);
            if (Singletons<ViewManager>.Instance.GetView<MainView>() != null)
            {
                Singletons<ViewManager>.Instance.GetView<MainView>().btnDiamondGift.gameObject.SetActive(false);
            }
            if (!isToDay)
            {
                PlayerPrefsTools.SetData("ToDayDiamondGiftDay" + nowDay, 1);
            }
        }

    }
}
