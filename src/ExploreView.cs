/*
 * Runs the expedition screen. It shows either the player's current expedition or a prompt to pick
 * one, plus a pooled list of selectable expeditions, a reroll button on a cooldown, a role panel,
 * and a reward popup that steps through a finished expedition's rewards. State comes from the
 * Playerinfo singleton. "OnStartExplore" and "OnEndExplore" events switch the plane and background
 * animations, and "GameTimer" ticks update item countdowns and the reroll cooldown while the view
 * is open. ShowReward is the entry point for a completed expedition: each reward is shown for two
 * seconds, or until tapped, before the next appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 这个界面用来显示探险的界面
/// </summary>
public class ExploreView : ViewBase {
	//这个按钮是用来选择矿工选择的
	Button btnRole;
	//关闭界面
	Button btnClose;

	/// <summary>
	/// Row that renders the active expedition; it is shown only while NowExploreData is set.
	/// </summary>
	ExploreSelectItem groupNowExplore;

	Transform groupNoExplore;
	Button btnSelectItem;

	GameObject groupList;
	Transform content;

	Button btnRerollExpeditions;
	Text lblRerollExpeditions;
	
	GameObject groupPrompt;
	Button btnYes;
	Button btnNo;
	Button btnPromptClose;

	GameObject groupRole;
	Button btnRoleClose;

	Button btnListClose;

	Transform windownBoxView;
	Image picWindowIcon;
	Text lblWindewDes;
	Button btnWindowClose;

	SpineOrderInView planeAni;
	Animator bgAni;

	GameObject groupLock;
	Button btnUnlockSystem;

	/// <summary>
	/// Pool of instantiated list rows, reused across refreshes; it grows when more entries are
	/// needed and is never shrunk here.
	/// </summary>
	List<ExploreSelectItem> listItem = new List<ExploreSelectItem>();

	protected override void InitView()
	{
		btnRole = GameTools.FindComponent<Button>(this.transform, "GroupView/GroupTop/btnRole");
		btnClose = GameTools.FindComponent<Button>(this.transform, "GroupView/btnClose");
		groupNowExplore = GameTools.FindComponent<ExploreSelectItem>(this.transform, "GroupView/GroupBottom/GroupNowExplore");
		groupNoExplore = this.transform.Find("GroupView/GroupBottom/GroupNoExplore");
		btnSelectItem = GameTools.FindComponent<Button>(this.transform, "GroupView/GroupBottom/GroupNoExplore/picBg/btnSelect");
		groupList = this.transform.Find("GroupView/GroupList").gameObject;
		content = this.transform.Find("GroupView/GroupList/Scroll View/Viewport/Content");
		btnRerollExpeditions = GameTools.FindComponent<Button>(this.transform, "GroupView/GroupList/Scroll View/Viewport/Content/btnRerollExpeditions");
		lblRerollExpeditions = GameTools.FindComponent<Text>(this.transform, "GroupView/GroupList/Scroll View/Viewport/Content/btnRerollExpeditions/Text");
		groupPrompt = this.transform.Find("GroupView/GroupPrompt").gameObject;
		btnYes = GameTools.FindComponent<Button>(this.transform, "GroupView/GroupPrompt/GroupInfo/btnYes");
		btnNo = GameTools.FindComponent<Button>(this.transform, "GroupView/GroupPrompt/GroupInfo/btnCancel");
		btnPromptClose = GameTools.FindComponent<Button>(this.transform, "GroupView/GroupPrompt/picMask");
		groupRole = this.transform.Find("GroupView/GroupRole").gameObject;
		btnRoleClose = GameTools.FindComponent<Button>(this.transform, "GroupView/GroupRole/picMask");
		btnListClose = GameTools.FindComponent<Button>(this.transform, "GroupView/GroupList/btnClose");
		windownBoxView = this.transform.Find("GroupView/WindownBoxView");
		picWindowIcon = GameTools.FindComponent<Image>(this.transform, "GroupView/WindownBoxView/GroupInfo/picIcon");
		lblWindewDes = GameTools.FindComponent<Text>(this.transform, "GroupView/WindownBoxView/GroupInfo/picDes/lblDes");
		btnWindowClose = GameTools.FindComponent<Button>(this.transform, "GroupView/WindownBoxView/picMask");
		// The list, the prompts and the reward window start hidden; their buttons show them.
		groupList.SetActive(false);
		groupPrompt.SetActive(false);
		groupRole.SetActive(false);
		windownBoxView.gameObject.SetActive(false);
		planeAni = GameTools.FindComponent<SpineOrderInView>(this.transform, "GroupAnimation/Plane/Spine");
		bgAni =  GameTools.FindComponent<Animator>(this.transform, "GroupAnimation/BG");

		groupLock = this.transform.Find("GroupView/GroupLock").gameObject;
		btnUnlockSystem = GameTools.FindComponent<Button>(this.transform, "GroupView/GroupLock/btnUnlock");
	}
	protected override void RegisterEvent()
	{
		// These three dispatcher listeners last from RegisterEvent to CancelEvent, unlike
		// "GameTimer", which is tied to OnOpen and OnClose.
		EventDispatcher.Instance.AddListenerTrigger("OnStartExplore", OnStartExplore);
		EventDispatcher.Instance.AddListenerTrigger("OnEndExplore", OnEndExplore);
		EventDispatcher.Instance.AddListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
		btnClose.onClick.AddListener(OnBtnCloseClick);
		btnRole.onClick.AddListener(OnBtnRoleClick);
		btnSelectItem.onClick.AddListener(OnBtnSelectItemClick);
		btnRerollExpeditions.onClick.AddListener(OnBtnRerollExpeditionsClick);
		btnYes.onClick.AddListener(OnBtnYesClick);
		btnNo.onClick.AddListener(OnBtnNoClick);
		btnPromptClose.onClick.AddListener(OnBtnPromptCloseClick);
		btnRoleClose.onClick.AddListener(OnBtnRoleCloseClick);
		btnListClose.onClick.AddListener(OnBtnListCloseClick);
		btnWindowClose.onClick.AddListener(OnBtnWindowCloseClick);
		btnUnlockSystem.onClick.AddListener(OnBtnUnlockSystemClick);
	}
	protected override void CancelEvent()
	{
		EventDispatcher.Instance.RemoveListenerTrigger("OnStartExplore", OnStartExplore);
		EventDispatcher.Instance.RemoveListenerTrigger("OnSaveData_Bool", OnSaveData_Bool);
		EventDispatcher.Instance.RemoveListenerTrigger("OnEndExplore", OnEndExplore);

		btnClose.onClick.RemoveAllListeners();
		btnRole.onClick.RemoveAllListeners();
		btnSelectItem.onClick.RemoveAllListeners();
		btnRerollExpeditions.onClick.RemoveAllListeners();
		btnYes.onClick.RemoveAllListeners();
		btnNo.onClick.RemoveAllListeners();
		btnPromptClose.onClick.RemoveAllListeners();
		btnRoleClose.onClick.RemoveAllListeners();
		btnListClose.onClick.RemoveAllListeners();
		btnWindowClose.onClick.RemoveAllListeners();
		btnUnlockSystem.onClick.RemoveAllListeners();
	}
	public override void OnOpen(params object[] value)
	{
		base.OnOpen(value);
		EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
		// The unlock button works only after the OpenSixMiner flag is saved as true. The lock
		// overlay stays hidden once "OnRerollExpeditionsUnlock" has been stored as true.
		btnUnlockSystem.interactable = PlayerPrefsTools.GetBool(GuideGameState.OpenSixMiner, false);
		groupLock.SetActive(!PlayerPrefsTools.GetBool("OnRerollExpeditionsUnlock", false));
		RefreshView();
	}
	void OnSaveData_Bool(object value)
	{
		// Receives the key of a saved bool. Only the OpenSixMiner key matters here, so the unlock
		// button can become usable while the view is open.
		string key = (string)value;
		if(key == GuideGameState.OpenSixMiner)
		{
			btnUnlockSystem.interactable = PlayerPrefsTools.GetBool(GuideGameState.OpenSixMiner, false);
		}
	}

	public void RefreshView()
	{
		// A null NowExploreData means no expedition, so the select prompt replaces the active row.
		bool isHaveExplore = Singletons<Playerinfo>.Instance.NowExploreData != null;
		groupNowExplore.gameObject.SetActive(isHaveExplore);
		groupNoExplore.gameObject.SetActive(!isHaveExplore);
		bgAni.SetBool("IsStart", isHaveExplore);
		if(isHaveExplore)
		{
			// A running expedition, with Time above zero, moves the background and loops
			// "animation". A finished expedition, or no expedition, freezes the background and
			// loops "animation4".
			if(Singletons<Playerinfo>.Instance.NowExploreData.Time > 0)
			{
				bgAni.speed = 1;
				planeAni.SetPlayLoop(true);
				planeAni.OnPlay("animation", 1f);
			}
			else
			{
				bgAni.speed = 0;
				planeAni.SetPlayLoop(true);
				planeAni.OnPlay("animation4", 1f);
			}
			groupNowExplore.RefreshItem(Singletons<Playerinfo>.Instance.NowExploreData);
		}
		else
		{
			bgAni.speed = 0;
			planeAni.SetPlayLoop(true);
			planeAni.OnPlay("animation4", 1f);
		}
		// Reroll is allowed only when the cooldown is exactly zero.
		btnRerollExpeditions.interactable = Singletons<Playerinfo>.Instance.RerollExpeditionsCDTime == 0;
	}

	void OnRefreshItem()
	{
		// Hides every pooled row, then shows and fills one row per entry, creating new rows only
		// when the list is longer than the pool. With 3 pooled rows and 5 entries, rows 0 to 2 are
		// reused and 2 new ones are instantiated.
		List<ExploreData> list = Singletons<Playerinfo>.Instance.OnObtainSelectExploreList();
		for(int i = 0; i < listItem.Count; i ++)
		{
			listItem[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < list.Count; i ++)
		{
			if(i < listItem.Count)
			{
				listItem[i].gameObject.SetActive(true);
				listItem[i].RefreshItem(list[i]);
			}
			else
			{
				ExploreSelectItem item = GameObject.Instantiate(ResourceManager.LoadItem<ExploreSelectItem>("ExploreSelectItem"));
				// Setting the parent keeps the world transform, so position and scale are reset
				// afterwards to sit in the content layout.
				item.transform.parent = content;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				item.RefreshItem(list[i]);
				listItem.Add(item);
			}
		}
		// Moves the reroll button after all rows, including newly added ones.
		btnRerollExpeditions.transform.SetAsLastSibling();
	}
	void OnBtnRoleClick()
	{
		PlaySoundManager.PlayButtonSound();
		groupRole.SetActive(true);
	}
	void OnBtnSelectItemClick()
	{
		PlaySoundManager.PlayButtonSound();
		OnRefreshItem();
		groupList.SetActive(true);
		// Guide step 13 starts when the list opens; OnStartExplore closes it.
		GuideManager.instance.StartGuide(13, false);
	}
	void OnBtnRerollExpeditionsClick()
	{
		PlaySoundManager.PlayButtonSound();
		groupPrompt.SetActive(true);
	}
	void OnBtnYesClick()
	{
		PlaySoundManager.PlayButtonSound();
		groupPrompt.SetActive(false);
		// Starts the cooldown at 86400 and disables the button at once instead of waiting for the
		// next tick. It then clears the stored selection list and rebuilds the rows from what
		// OnObtainSelectExploreList returns.
		Singletons<Playerinfo>.Instance.RerollExpeditionsCDTime = 86400;
		btnRerollExpeditions.interactable = false;
		Singletons<Playerinfo>.Instance.ListSelectExploreItem.Clear();
		OnRefreshItem();
	}
	void OnBtnNoClick()
	{
		PlaySoundManager.PlayButtonSound();
		groupPrompt.SetActive(false);
	}
	void OnBtnPromptCloseClick()
	{
		PlaySoundManager.PlayButtonSound();
		groupPrompt.SetActive(false);
	}
	void OnBtnRoleCloseClick()
	{
		PlaySoundManager.PlayButtonSound();
		groupRole.SetActive(false);
	}
	void OnBtnListCloseClick()
	{
		PlaySoundManager.PlayButtonSound();
		groupList.SetActive(false);
	}

	void OnBtnWindowCloseClick()
	{
		PlaySoundManager.PlayButtonSound();
		ShowWindowBox(false);
	}

	void OnBtnUnlockSystemClick()
	{
		PlaySoundManager.PlayButtonSound();
		// Persists the unlock so OnOpen keeps the lock hidden on later openings.
		PlayerPrefsTools.SetData("OnRerollExpeditionsUnlock", true);

		groupLock.SetActive(false);
		GuideManager.instance.StartGuide(13, false);
	}
	/// <summary>
	/// Output buffers for TimeToString, kept as fields and reused on each tick.
	/// </summary>
	string h;
	string m;
	string s;
	void OnGameTimer(object value)
	{
		// Only visible rows are ticked; hidden pooled rows are skipped.
		for(int i = 0; i < listItem.Count; i ++)
		{
			if(listItem[i].gameObject.activeSelf)
			{
				listItem[i].OnGameTimer();
			}
		}
		groupNowExplore.OnGameTimer();
		btnRerollExpeditions.interactable = Singletons<Playerinfo>.Instance.RerollExpeditionsCDTime == 0;
		// The label is rewritten only while the cooldown is positive. At zero it keeps its last
		// text while the button becomes usable.
		if(Singletons<Playerinfo>.Instance.RerollExpeditionsCDTime > 0)
		{
			lblRerollExpeditions.text = GameTools.TimeToString(out h, out m, out s ,Singletons<Playerinfo>.Instance.RerollExpeditionsCDTime);
		}
	}
	void OnStartExplore(object value)
	{
		// Hides the list, plays the one-shot "animation2" and restarts the background before
		// RefreshView redraws from the new expedition data.
		GuideManager.instance.CloseGuide(13, true);
		groupList.SetActive(false);

		planeAni.SetPlayLoop(false);
		planeAni.OnPlay("animation2", 1f);
		bgAni.speed = 1f;
		RefreshView();
	}
	void OnEndExplore(object value)
	{
		// Freezes the background and plays "animation3" once; the view is not redrawn here.
		bgAni.speed = 0;
		planeAni.SetPlayLoop(false);
		planeAni.OnPlay("animation3", 1f);
	}

	/// <summary>
	/// The expedition whose rewards are being shown, and the index of the next reward to display.
	/// </summary>
	ExploreData completeData;
	int rewardIndex = 0;
	public void ShowReward(ExploreData completeData)
	{
		// Resets the index so the popup starts at the first reward.
		GuideManager.instance.CloseGuide(14, true);
		this.completeData = completeData;
		rewardIndex = 0;
		ShowWindowBox(true);
	}

	void ShowWindowBox(bool isShow)
	{
		// Showing restarts the two-second auto-close, draws listRewardItem[rewardIndex] and
		// advances the index. Hiding shows the next reward if one remains. With three rewards the
		// popup shows indices 0, 1 and 2 in turn, each closed by a tap or the timer, and the third
		// close ends the chain.
		windownBoxView.gameObject.SetActive(isShow);
		if(isShow)
		{
			// Stops any running auto-close so that, after a tap, an older timer cannot close the
			// next reward early.
			if(yieldCloseWindow != null)
			{
				StopCoroutine(yieldCloseWindow);
				yieldCloseWindow = null;
			}
			yieldCloseWindow = StartCoroutine(YieldCloseWindow());
			
			switch(this.completeData.listRewardItem[rewardIndex].rewardType)
			{
			case RewardType.Admin:
			{
				
			}
				break;
			case RewardType.Box:
			{
				BoxItemDataItem itemDataItem =  Singletons<DataModuleManger>.Instance.GetDataModule<BoxItemDataModule>().GetDataByID(this.completeData.listRewardItem[rewardIndex].itemID);
				picWindowIcon.sprite = ResourceManager.LoadTexture(itemDataItem.Data.Icon);
				lblWindewDes.text = itemDataItem.Data.Name;
			}
				break;
			case RewardType.Diamond:
			{
				picWindowIcon.sprite =  ResourceManager.LoadTexture("UI_Icon_Dollar01");
				lblWindewDes.text = "SuperCash x" + this.completeData.listRewardItem[rewardIndex].num;
				// Diamond and gold rewards also open MoneyAnimationView for that currency.
				Singletons<ViewManager>.Instance.OpenView<MoneyAnimationView>(CurrencyType.Diamond);
			}
				break;
			case RewardType.Gold:
			{
				picWindowIcon.sprite = ResourceManager.LoadTextureByMainland("UI_Icon_Cu02");
				// Gold is the reward amount times the value GetScendGoldByMine returns for the
				// current mine; for example, 60 times 25 shows 1500 as formatted by GoldToString.
				double gold = this.completeData.listRewardItem[rewardIndex].num * NumericalFormula.GetScendGoldByMine(GameTools.GetNowMine.Data.ID, true);
				lblWindewDes.text = "Cash x" + GameTools.GoldToString(gold);
				Singletons<ViewManager>.Instance.OpenView<MoneyAnimationView>(CurrencyType.Gold);
			}
				break;
			case RewardType.ScienceCoin:
			{
				ItemDataItem itemDataItem =  Singletons<DataModuleManger>.Instance.GetDataModule<ItemDataModule>().GetDataByID(this.completeData.listRewardItem[rewardIndex].itemID);
				picWindowIcon.sprite = ResourceManager.LoadTexture(itemDataItem.Data.Icon);
				// The item ID minus 4002 indexes the science-coin name table.
				lblWindewDes.text = GameConfigs.DicScienceCoinName[this.completeData.listRewardItem[rewardIndex].itemID - 4002] + " x" + this.completeData.listRewardItem[rewardIndex].num;
			}
				break;
			case RewardType.StrengthenItem:
			{
				StrengthenItemDataItem itemDataItem =  Singletons<DataModuleManger>.Instance.GetDataModule<StrengthenItemDataModule>().GetDataByID(this.completeData.listRewardItem[rewardIndex].itemID);
				picWindowIcon.sprite = ResourceManager.LoadTexture(itemDataItem.Data.Icon);
				lblWindewDes.text = itemDataItem.Data.Name + " x" + this.completeData.listRewardItem[rewardIndex].num;
			}
				break;
			}
			
			// The index advances after drawing, so rewardIndex counts the rewards already shown.
			rewardIndex ++;
		}
		else
		{
			// Hiding checks the count, so the chain ends after the last reward.
			if(rewardIndex < completeData.listRewardItem.Count)
				ShowWindowBox(true);
		}
	}
	Coroutine yieldCloseWindow;
	IEnumerator YieldCloseWindow()
	{
		// Hides the popup after two seconds unless a tap already did.
		yield return new WaitForSeconds(2f);
		// Cleared first: hiding may show the next reward, which starts a new timer to keep.
		yieldCloseWindow = null;
		ShowWindowBox(false);
	}

	public override void OnClose()
	{
		base.OnClose();
		// Unsubscribes the tick listener added in OnOpen.
		EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
	}
}
