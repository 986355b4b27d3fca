/*
 * Explains the video boost. On opening it reads the player's double-income time, its maximum and
 * the per-video increment from the shared Playerinfo singleton. It draws these as two bars, a
 * countdown and a description, and redraws them on each "GameTimer" event until OnClose
 * unsubscribes. The video button asks SDKManager for a reward ad, and DoReward shows a success
 * window and grants the boost for the current mainland. Button listeners last from RegisterEvent
 * to CancelEvent, while the timer listener is tied to OnOpen and OnClose.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 这个界面用来解释视屏双倍收益
/// </summary>
public class DoubleView : ViewBase {
	//显示当前采矿相关信息，包括收益等
	Text lblText;
	//视频进度条
	Slider sldTime;
	//视频双倍加速的情况
	Slider sldAddTime;
	//显示矿物的头像
	Image picIcon;
	//播放视频的按钮
	Button btnVideo;
	//关闭界面
	Button btnClose;
	//显示视频剩余倍数的时间
	Text lblTime;
	//视频时间为0的时候显示
	Text lblPrompt;

	protected override void InitView()
	{
		// Each path must match the prefab hierarchy, because later methods use these fields
		// without null checks.
		lblText = GameTools.FindComponent<Text>(this.transform, "GroupBackGround/GroupInfo/lblText");
		sldTime = GameTools.FindComponent<Slider>(this.transform, "GroupBackGround/GroupInfo/sldTime");
		sldAddTime = GameTools.FindComponent<Slider>(this.transform, "GroupBackGround/GroupInfo/sldAddTime");
		picIcon = GameTools.FindComponent<Image>(this.transform, "GroupBackGround/GroupInfo/picIcon");
		btnVideo = GameTools.FindComponent<Button>(this.transform, "GroupBackGround/btnVideo");
		// The close handler is attached to the picMask object rather than to a dedicated button.
		btnClose = GameTools.FindComponent<Button>(this.transform, "picMask");
		lblTime = GameTools.FindComponent<Text>(this.transform, "GroupBackGround/GroupInfo/lblTime");
		lblPrompt = GameTools.FindComponent<Text>(this.transform, "GroupBackGround/GroupInfo/lblPrompt");
	}
	protected override void RegisterEvent()
	{
		btnVideo.onClick.AddListener(OnBtnVideoClick);
		btnClose.onClick.AddListener(OnBtnCloseClick);
	}
	protected override void CancelEvent()
	{
		btnVideo.onClick.RemoveAllListeners();
		btnClose.onClick.RemoveAllListeners();
	}
	public override void OnOpen(params object[] value)
	{
		base.OnOpen(value);
		// Draws once right away so the view is filled before the first timer tick arrives.
		RefreshTime();
		EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
	}

	/// <summary>
	/// 刷新显示视频时间或者收益信息
	/// </summary>
	void RefreshTime()
	{
		// The first bar is remaining boost over the cap; for example, 3600 of 14400 gives 0.25.
		sldTime.value = ((float)Singletons<Playerinfo>.Instance.DoubleIncomeTime / (float)Singletons<Playerinfo>.Instance.MaxDoubleIncomeTime);
		// The second bar previews the time after one more video: current time plus the increment,
		// capped at the maximum. With 3600 + 7200 and a cap of 14400 it reads 0.75; with 10000 +
		// 7200 the sum 17200 is clamped to 14400 and the bar is full.
		int addTime = Singletons<Playerinfo>.Instance.DoubleIncomeTime + Singletons<Playerinfo>.Instance.AddDoubleIncomeTimeValue;
		if(addTime > Singletons<Playerinfo>.Instance.MaxDoubleIncomeTime)
		{
			addTime = Singletons<Playerinfo>.Instance.MaxDoubleIncomeTime;
		}
		sldAddTime.value = ((float)addTime / (float)Singletons<Playerinfo>.Instance.MaxDoubleIncomeTime);

		// The countdown and the prompt are shown only while boost time is above zero.
		lblTime.gameObject.SetActive(Singletons<Playerinfo>.Instance.DoubleIncomeTime > 0);
		lblPrompt.gameObject.SetActive(Singletons<Playerinfo>.Instance.DoubleIncomeTime > 0);

		string h, m, s;
		lblTime.text = GameTools.TimeToString(out h, out m, out s ,Singletons<Playerinfo>.Instance.DoubleIncomeTime);
		// When every mine on the mainland is unlocked, the text names the current mainland;
		// otherwise it names the current mine. Both state the multiplier and how long one video
		// adds.
		if(GameTools.IsAllUnlockByMainland(-1))
		{
			lblText.text = "<color=#64CA0F>x" + Singletons<Playerinfo>.Instance.IncomeMultiple + " income</color>" + " in the " + GameTools.GetNowMainland.Data.Name  
				+ " for " + GameTools.TimeToString(out h, out m, out s  ,Singletons<Playerinfo>.Instance.AddDoubleIncomeTimeValue);
		}
		else
		{
			lblText.text = "<color=#64CA0F>x" + Singletons<Playerinfo>.Instance.IncomeMultiple + " income</color>" + " in the " + GameTools.GetNowMine.Data.Name  
				+ " for " + GameTools.TimeToString(out h, out m, out s  ,Singletons<Playerinfo>.Instance.AddDoubleIncomeTimeValue);
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		// Removes the timer listener added in OnOpen so a closed view stops refreshing.
		EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
	}

	/// <summary>
	/// 播放视频
	/// </summary>
	void OnBtnVideoClick()
	{
		PlaySoundManager.PlayButtonSound();
		// Hands the ad request to SDKManager with the DoubleUp trigger, then closes guide step 8.
		SDKManager.Instance.ShowRewardAd(XALPoints.ADTrigger.DoubleUp, btnVideo);
		GuideManager.instance.CloseGuide(8, true);
	}
	/// <summary>
	/// 完成视频
	/// </summary>
	public void DoReward()
	{
		// Opens a WindownBoxView naming the current mine, then calls AddDoubleIncomeTime with the
		// current mainland's ID. RefreshTime is not called here; the bars are redrawn later by
		// OnGameTimer.
		WindownBoxView.WindowInfo windowInfo = new WindownBoxView.WindowInfo();
		windowInfo.titleName = "Boost Succeeded";
		windowInfo.isBigIcon = true;
		windowInfo.iconName = "H_gg_01";
		windowInfo.isDes = true;
		windowInfo.desInfo = GameTools.GetNowMine.Data.Name + " Boosted!";
		Singletons<ViewManager>.Instance.OpenView<WindownBoxView>(windowInfo);
		Singletons<Playerinfo>.Instance.AddDoubleIncomeTime(GameTools.GetNowMainland.Data.ID);
	}
	void OnGameTimer(object value)
	{
		// RefreshTime already ran in OnOpen, so ticks only redraw while boost time remains, and
		// once more on the tick that reaches zero, while the time label still shows.
		if(Singletons<Playerinfo>.Instance.DoubleIncomeTime > 0 || lblTime.gameObject.activeSelf)
			RefreshTime();
	}
}
