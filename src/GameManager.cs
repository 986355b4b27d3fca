/*
 * Holds the game-wide controller. GameStart logs early-days analytics events from stored flags,
 * builds the timer and Game objects, registers listeners, loads player data, creates the
 * persistent purchase, payment and messaging objects, then loads the scene. After that, work
 * arrives through EventDispatcher triggers: each GameTimer tick lowers admin skill timers and
 * player countdowns by one, while a resume from pause subtracts the whole offline time from the
 * same values. Pause, quit, focus and mine changes all save through SaveData, and ChangeMine tears
 * everything down with ClearGame before reloading scene 0.
 */
using LitJson;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager
{
	/// <summary>
	/// Assigned in CreateGameTimer when it creates the GameTimer object, and used by ClearGame to
	/// stop its coroutines.
	/// </summary>
	private GameTimer gameTimer;
	/// <summary>
	/// Set by the constructor, so Instance returns the most recently constructed GameManager and
	/// stays null until one is built.
	/// </summary>
	private static GameManager instance;

	public DicPool dicPool;

	public PurchaseUnity PurchaseUnity;

	public PaymentManager PaymentManager;

	public FBMessage FBMessage;

	private static Action eo;

	/// <summary>
	/// Starts true so the first resume OnApplicationPause sees is ignored; every later resume
	/// applies offline time.
	/// </summary>
	private bool isInit = true;
	private object objLock = new object();

	public static GameManager Instance
	{
		get
		{
			return instance;
		}
	}

	public GameManager()
	{
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on while the game runs.
		Screen.sleepTimeout = -1;
		instance = this;
	}

	/// <summary>
	/// 时间出来之后启动游戏
	/// </summary>
	public void GameStart()
	{
		// Replaces any earlier pool, so each GameStart begins with a new DicPool before
		// NumericalFormula.GetPool runs.
		Instance.dicPool = new DicPool();
		NumericalFormula.GetPool();
		// The first-login time is stored once as UTC ticks and never overwritten.
		if (!PlayerPrefsTools.HasKey("FirstLoaginTime"))
		{
			PlayerPrefsTools.SetData("FirstLoaginTime", DateTime.UtcNow.ToUniversalTime().Ticks);
		}
		// Each of the two analytics events is sent at most once, guarded by its own stored flag.
		// Checkout fires when GetFirstLoginTime returns 2, and purchase fires with it if purchase
		// was not yet sent. Once checkout has been sent, purchase fires when the value is 6.
		if (!PlayerPrefsTools.GetBool(FBPoint.fb_mobile_initiated_checkout, false))
		{
			int firstLoginTime = GameTools.GetFirstLoginTime(true);
			if (firstLoginTime == 2)
			{
				PlayerPrefsTools.SetData(FBPoint.fb_mobile_initiated_checkout, true);
				FBMessage.LogEvent(FBPoint.fb_mobile_initiated_checkout);
				SDKManager.LogEventBranch(BranchPoint.INITIATE_PURCHASE, "");
				if (!PlayerPrefsTools.GetBool(FBPoint.fb_mobile_purchase, false))
				{
					PlayerPrefsTools.SetData(FBPoint.fb_mobile_purchase, true);
					FBMessage.LogEvent(FBPoint.fb_mobile_purchase);
                    SDKManager.LogEventBranch(BranchPoint.PURCHASE, "");
                }
			}
		}
		else
		{
			if (!PlayerPrefsTools.GetBool(FBPoint.fb_mobile_purchase, false))
			{
				int firstLoginTime2 = GameTools.GetFirstLoginTime(true);
				if (firstLoginTime2 == 6)
				{
					PlayerPrefsTools.SetData(FBPoint.fb_mobile_purchase, true);
					FBMessage.LogEvent(FBPoint.fb_mobile_purchase);
					SDKManager.LogEventBranch(BranchPoint.PURCHASE, "");
                }
			}
		}
		CreateGameTimer();
		RegisterEvent();
		InitData();
		// Each of these three objects is created only if not already set and survives scene loads,
		// so a later GameStart reuses it.
		if (PurchaseUnity == null)
		{
			PurchaseUnity = new GameObject("PurchaseUnity").AddComponent<PurchaseUnity>();
			UnityEngine.Object.DontDestroyOnLoad(PurchaseUnity);
		}
		if (PaymentManager == null)
		{
			PaymentManager = new GameObject("PaymentManager").AddComponent<PaymentManager>();
			UnityEngine.Object.DontDestroyOnLoad(PaymentManager);
		}
		if (FBMessage == null)
		{
			FBMessage = new GameObject("FBMessage").AddComponent<FBMessage>();
			UnityEngine.Object.DontDestroyOnLoad(FBMessage);
		}
		PlaySoundManager.Instance.PlayMusic("BGM", GameTools.GetNowMainland.Data.ID);
		LoadingView.Instance.LoadScene();
	}

    //重置/重算游戏
    public void ResetGame(int mineID)
    {
        PlaySoundManager.Instance.PlayAudio("ResetSuccess", -1);
        // Resets the five guide flags for this mine to false and empties both the saved and the
        // in-memory worker ability pool. ChangeMine then runs with isResetGame set, so the same
        // mine is reloaded.
        PlayerPrefsTools.SetData(GuideGameState.GetIsElevatorFirstWork(mineID), false);
        PlayerPrefsTools.SetData(GuideGameState.GetIsHaveThreeNowAdmin(mineID), false);
        PlayerPrefsTools.SetData(GuideGameState.GetIsMinerFirstWork(mineID), false);
        PlayerPrefsTools.SetData(GuideGameState.GetIsMinerLevelFive(mineID), false);
        PlayerPrefsTools.SetData(GuideGameState.GetIsMinerLevelTen(mineID), false);
        PlayerPrefsTools.SetData("DicWorkerAbilityPool_", "");
        dicPool.DicWorkerAbilityPool.Clear();
        ChangeMine(mineID, true);
    }

	/// <summary>
	/// 切换矿山
	/// </summary>
	/// <param name="mineID"></param>
	public void ChangeMine(int mineID, bool isResetGame = false)
	{
        // A reset sets the layer count to zero and saves under this mine's ID. A normal switch
        // returns early when the target is the current mine, missing or locked, and saves under
        // the default ID -1.
        var minData = GameTools.GetMineByID(mineID);
        if (isResetGame)
        {
            minData.NowLayerCount = 0;
            SaveData(mineID);
        }
        else
        {
            if (mineID == GameTools.GetNowMine.Data.ID || minData == null || !minData.IsUnlock)
                return;
            SaveData();
        }
		// The offline timestamp is written before the switch, so time away is measured from this
		// moment; the quit stamp too, so the restart does not take the last time away off again.
		PlayerPrefsTools.SetData(PlayerPrefsTools.MineOffLine, GameTools.GetTime(true, false).ToString());
		PlayerPrefsTools.SetData("Application_Quit_Time_", GameTools.GetTime(true, false).ToString());
		Singletons<DataModuleManger>.Instance.GetDataModule<MineDataModule>().OnChangeMine(minData);
        // Saving a second time stores the state after OnChangeMine has applied the new mine.
        if (isResetGame)
            SaveData(mineID);
        else
		    SaveData();
		// ClearGame drops listeners, views and cached data; the scene at build index 0 is loaded
		// asynchronously only when LoadMask calls back.
		ClearGame();

		Action onLoadOver = new Action(() => {
			SceneManager.LoadSceneAsync(0);
		});

		LoadMask.Load(onLoadOver);
	}

	/// <summary>
	/// 创建游戏定时器
	/// </summary>
	private void CreateGameTimer()
	{
		// Objects are found by name, so repeated starts reuse an existing GameTimer or Game object
		// instead of adding another. StartGameTimer runs on every call.
		GameObject timer = GameObject.Find("GameTimer");
		if (timer == null)
		{
			timer= new GameObject("GameTimer");
			gameTimer = timer.AddComponent<GameTimer>();
		}
		gameTimer.StartGameTimer();
		GameObject game = GameObject.Find("Game");
		if (game == null)
		{
			game = new GameObject("Game");
			game.AddComponent<Game>();
		}
	}

	/// <summary>
	/// 游戏中所有事件注册
	/// </summary>
	private void RegisterEvent()
	{
		// Each trigger added here is removed by CancelEvent under the same name and handler.
		Singletons<DataModuleManger>.Instance.RegisterDataModule();
		EventDispatcher.Instance.AddListenerTrigger("GameTimer", OnGameTimer);
		EventDispatcher.Instance.AddListenerTrigger("OnApplicationPause", OnApplicationPause);
		EventDispatcher.Instance.AddListenerTrigger("OnApplicationQuit", OnApplicationQuit);
		EventDispatcher.Instance.AddListenerTrigger("OnApplicationFocus", OnApplicationFocus);
		EventDispatcher.Instance.AddListenerTrigger("OnViewVideoCallBack", OnViewVideoCallBack);
	}

	/// <summary>
	/// 初始化数据
	/// </summary>
	private void InitData()
	{
		InitTime();

		Singletons<Playerinfo>.Instance.Init();

		// Time-unlocked miners that are still waiting have the current mine's offline time taken
		// off at startup. UnLockTime stops at zero.
		for (int i = 0; i < GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).ListMiner.Count; i++)
		{
			Miner miner = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).ListMiner[i];
			if (miner.MineLockType == MineLockType.OnTime&& miner.UnLockTime>0)
			{
				miner.UnLockTime -= GameTools.GetOffLineTime(GameTools.GetNowMine.Data.ID, GameTools.GetNowMainland.Data.ID);
			}
		}
	}

	/// <summary>
	/// 切换应用时回调
	/// </summary>
	/// <param name="value"></param>
	private void OnApplicationPause(object value)
	{
		// The value is the pause flag; true means the app is going to the background.
		bool isPause = (bool)value;
		if (isPause)
		{
			// Stamping both offline times before saving lets the next resume or launch measure
			// time away from this moment.
			PlayerPrefsTools.SetData(PlayerPrefsTools.MineOffLine, GameTools.GetTime(true, false).ToString());
			PlayerPrefsTools.SetData("Application_Quit_Time_", GameTools.GetTime(true, false).ToString());
			SaveData();
		}
		else
		{
			if (isInit)
			{
				isInit = false;
				return;
			}
			isInit = false;
			// On a later resume the offline reward is checked before any time is taken off. time,
			// from GetOffLineTime with no arguments, serves player-wide countdowns; levelTime, for
			// the current mine and mainland, serves admin skills and miner unlocks.
			Singletons<ViewManager>.Instance.GetView<MainView>().CheckOfflineReward();
			var time = GameTools.GetOffLineTime();
			var levelTime = GameTools.GetOffLineTime(GameTools.GetNowMine.Data.ID, GameTools.GetNowMainland.Data.ID);
            // These three stop at zero in their setters, like the strengthen items below.
            Singletons<Playerinfo>.Instance.DoubleIncomeTime -= time;

			if (Singletons<Playerinfo>.Instance.NowExploreData != null)
			{
				Singletons<Playerinfo>.Instance.NowExploreData.Time -= time;
			}
			Singletons<Playerinfo>.Instance.RerollExpeditionsCDTime -= time;
			// Keys are copied first because assigning entries while enumerating the dictionary
			// invalidates the enumerator.
			List<int> itemKeyList = new List<int>();
			foreach (var item in Singletons<Playerinfo>.Instance.DicUseStrengthenItem)
			{
				itemKeyList.Add(item.Key);
			}
			for (int i = 0; i < itemKeyList.Count; i++)
			{
				// -10 lasts for good, as GetUseItem keeps it.
				if (Singletons<Playerinfo>.Instance.DicUseStrengthenItem[itemKeyList[i]] == -10)
					continue;
				// Example: 30 seconds left and 100 seconds offline gives -70, which is then
				// clamped to 0.
				Singletons<Playerinfo>.Instance.DicUseStrengthenItem[itemKeyList[i]] -= time;
				if (Singletons<Playerinfo>.Instance.DicUseStrengthenItem[itemKeyList[i]] < 0)
				{
					Singletons<Playerinfo>.Instance.DicUseStrengthenItem[itemKeyList[i]] = 0;
				}
			}
			#region 管理员时间计算
			// SkillCD is always reduced by levelTime, but SkillTime only while it is still
			// positive.
			for (int i = 0; i < GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).ListAdmin.Count; i++)
			{
				GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).ListAdmin[i].SkillCD -= levelTime;
				if (GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).ListAdmin[i].SkillTime > 0)
				{
					GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).ListAdmin[i].SkillTime -= levelTime;
				}
			}

			for (int i = 0; i < GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).ListAdmin.Count; i++)
			{
				GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).ListAdmin[i].SkillCD -= levelTime;
				if (GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).ListAdmin[i].SkillTime > 0)
				{
					GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).ListAdmin[i].SkillTime -= levelTime;
				}
			}

			for (int i = 0; i < GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).ListAdmin.Count; i++)
			{
				GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).ListAdmin[i].SkillCD -= levelTime;
				if (GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).ListAdmin[i].SkillTime>0)
				{
					GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).ListAdmin[i].SkillTime -= levelTime;
				}
			}
			#endregion
			for (int i = 0; i < GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).ListMiner.Count; i++)
			{
				Miner miner = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).ListMiner[i];
				if (miner.MineLockType == MineLockType.OnTime && miner.UnLockTime > 0)
				{
					miner.UnLockTime -= GameTools.GetOffLineTime(GameTools.GetNowMine.Data.ID, GameTools.GetNowMainland.Data.ID);
				}
			}

            // The gift countdown loses offline time only when the OpenThirdMiner guide flag is set
            // and time is left.
            if (PlayerPrefsTools.GetBool(GuideGameState.OpenThirdMiner, false) && Singletons<Playerinfo>.Instance.LimitedTimeGiftTime > 0)
            {
                Singletons<Playerinfo>.Instance.LimitedTimeGiftTime -= time;
            }
        }
	}

	/// <summary>
	/// 退出后
	/// </summary>
	/// <param name="value"></param>
	private void OnApplicationQuit(object value)
	{
		// Writes the same stamps and save as pausing, then removes every listener through
		// CancelEvent.
		PlayerPrefsTools.SetData(PlayerPrefsTools.MineOffLine, GameTools.GetTime(true, false).ToString());
		PlayerPrefsTools.SetData("Application_Quit_Time_", GameTools.GetTime(true, false).ToString());
		SaveData();
		CancelEvent();
	}
	
	/// <summary>
	/// 游戏暂停时保存
	/// </summary>
	/// <param name="value"></param>
	private void OnApplicationFocus(object value)
	{
        // Saves on every focus change, gained or lost, because the value is not read.
        SaveData();
    }

	/// <summary>
	/// 游戏定时器
	/// </summary>
	/// <param name="value"></param>
	private void OnGameTimer(object value)
	{
		// Each countdown below drops by one per call and only while positive, so values already at
		// zero stay at zero.
		int passTime = (int)value;
		for (int i = 0; i < GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).ListAdmin.Count; i++)
		{
			SetAdministratorsTime(GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).ListAdmin[i]);
		}
		for (int i = 0; i < GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).ListAdmin.Count; i++)
		{
			SetAdministratorsTime(GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).ListAdmin[i]);
		}
		for (int i = 0; i < GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).ListAdmin.Count; i++)
		{
			SetAdministratorsTime(GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).ListAdmin[i]);
		}
		if (Singletons<Playerinfo>.Instance.DicUseStrengthenItem.Count > 0)
		{
			// Keys go into an array before any writes, for the same enumerator reason as in
			// OnApplicationPause. Entries set to -10 are untouched because only positive values
			// are decremented.
			int[] keyArray = new int[Singletons<Playerinfo>.Instance.DicUseStrengthenItem.Count];
			int index = 0;
			foreach (var item in Singletons<Playerinfo>.Instance.DicUseStrengthenItem)
			{
				keyArray[index] = item.Key;
				++index;
			}
			for (int i = 0; i < keyArray.Length; i++)
			{
				if (Singletons<Playerinfo>.Instance.DicUseStrengthenItem[keyArray[i]] > 0)
				{
					--Singletons<Playerinfo>.Instance.DicUseStrengthenItem[keyArray[i]];
				}
			}
		}
		if (Singletons<Playerinfo>.Instance.DoubleIncomeTime > 0)
		{
			Singletons<Playerinfo>.Instance.DoubleIncomeTime--;
		}
		if (Singletons<Playerinfo>.Instance.LimitedTimeGiftTime > 0)
		{
			Singletons<Playerinfo>.Instance.LimitedTimeGiftTime--;
		}
		if (Singletons<Playerinfo>.Instance.NowExploreData != null && Singletons<Playerinfo>.Instance.NowExploreData.Time > 0)
		{
			Singletons<Playerinfo>.Instance.NowExploreData.Time--;
		}
		if (Singletons<Playerinfo>.Instance.RerollExpeditionsCDTime > 0)
		{
			--Singletons<Playerinfo>.Instance.RerollExpeditionsCDTime;
		}
	}

	/// <summary>
	/// 减去管理的CD时间
	/// </summary>
	/// <param name="admin"></param>
	private void SetAdministratorsTime(Administrators admin)
	{
		// A null admin is skipped, and cooldown takes priority. While IsCD holds with time left,
		// only SkillCD drops; otherwise an active skill's SkillTime drops. Example: IsCD true,
		// SkillCD 0, IsUseSkill true and SkillTime 5 gives SkillTime 4.
		if (admin != null)
		{
			if (admin.IsCD && admin.SkillCD > 0)
			{
				admin.SkillCD--;
			}
			else if (admin.IsUseSkill && admin.SkillTime > 0)
			{
				admin.SkillTime--;
			}
		}
	}

	/// <summary>
	/// 保存数据
	/// </summary>
	private void SaveData(int mineID = -1)
	{

		// mineID is passed only to DataModuleManger.SaveData: -1 by default, and the real ID when
		// ChangeMine resets a mine. The other saves run the same way either way.
		NumericalFormula.SavePool();
		Singletons<DataModuleManger>.Instance.SaveData(mineID);
		Singletons<Playerinfo>.Instance.SaveUseItem();
		Singletons<Playerinfo>.Instance.SaveRoleCard();
		Singletons<Playerinfo>.Instance.SaveDailyRewardDay();
		Singletons<Playerinfo>.Instance.SaveScienceCoinData();
		Singletons<Playerinfo>.Instance.SaveExploreListData();
		Singletons<Playerinfo>.Instance.ScienceCoinAttribute.SaveData();
	}



	/// <summary>
	/// 启动游戏后，初始化时间
	/// </summary>
	private void InitTime()
	{
	}

	/// <summary>
	/// 广告播放回调
	/// </summary>
	/// <param name="value"></param>
	private void OnViewVideoCallBack(object value)
	{
		// The value is an ADTrigger. Each handled case calls the reward method of the matching
		// view; Defalut, BoxItem and unknown values do nothing.
		XALPoints.ADTrigger adTrigger = (XALPoints.ADTrigger)value;
		switch (adTrigger)
		{
			case XALPoints.ADTrigger.Defalut:
				break;
			case XALPoints.ADTrigger.BoxItem:
				break;
			case XALPoints.ADTrigger.DoubleUp:
				Singletons<ViewManager>.Instance.GetView<DoubleView>().DoReward();
				break;
			case XALPoints.ADTrigger.SellAdmin:
				Singletons<ViewManager>.Instance.GetView<AdministratorsView>().groupSell.DoReward();
				break;
			case XALPoints.ADTrigger.UnlockMineLayer:
				Singletons<ViewManager>.Instance.GetView<MainView>().groupObs.DoReward();
				break;
			case XALPoints.ADTrigger.MapCollect:
				Singletons<ViewManager>.Instance.GetView<MapView>().DoRewardCollect();
				break;
			case XALPoints.ADTrigger.MapDoubleUp:
				Singletons<ViewManager>.Instance.GetView<MapView>().DoRewardUpAll();
				break;
			case XALPoints.ADTrigger.OffLine:
				Singletons<ViewManager>.Instance.GetView<OffLineRewardView>().DoReward();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// 取消所有事件注册
	/// </summary>
	private void CancelEvent()
	{
		// Clears the data modules as well as removing the five triggers RegisterEvent added, so
		// RegisterEvent must run again before events reach this object.
		Singletons<DataModuleManger>.Instance.ClearAll();
		EventDispatcher.Instance.RemoveListenerTrigger("GameTimer", OnGameTimer);
		EventDispatcher.Instance.RemoveListenerTrigger("OnApplicationPause", OnApplicationPause);
		EventDispatcher.Instance.RemoveListenerTrigger("OnApplicationQuit", OnApplicationQuit);
		EventDispatcher.Instance.RemoveListenerTrigger("OnViewVideoCallBack", OnViewVideoCallBack);
		EventDispatcher.Instance.RemoveListenerTrigger("OnApplicationFocus", OnApplicationFocus);
	}
	

	/// <summary>
	/// 清理游戏
	/// </summary>
	private void ClearGame()
	{
		// Listeners and timer coroutines are stopped first, and MainView stops work before the
		// views are cleared.
		CancelEvent();
		gameTimer.StopAllCoroutines();
		Singletons<ViewManager>.Instance.GetView<MainView>().StopWork();
		Singletons<DataModuleManger>.Instance.ClearAll();
		Singletons<ViewManager>.Instance.ClearView();
		GameTools.ClearData();
	}

	/// <summary>
	/// 加载升级需求表
	/// </summary>
	public void LoadGameLevelUpSpend(ActorType actorType,int level,int layer)
	{
		// Only mining areas pass their layer; elevator and warehouse costs are always computed
		// with layer 1. Other actor types do nothing.
		switch (actorType)
		{
			case ActorType.ElevatorWorker:
                OnStartLoadElevatorWorker(level);
				break;
			case ActorType.MiningArea:
                OnStartLoadMiningArea(new object[] { level, layer});
				break;
			case ActorType.WarehouseWorker:
                OnStartLoadWarehouseWorker(level);
				break;
			default:
				break;
		}

	}

	private void OnStartLoadElevatorWorker(object value)
	{
		int level = (int)value;
		// Fills costs for up to the next 200 levels, capped at MaxLevel. Example: level 50 with
		// MaxLevel 120 sets levels 51 to 120; at level 120 the loop does not run.
		int finishLevel = (level + 200);
		int maxLevel = GameTools.GetNowActor<ElevatorWorker>(ActorType.ElevatorWorker).DataTemp.MaxLevel;
		if (finishLevel > maxLevel)
		{
			finishLevel = maxLevel;
		}
		for (int i = level + 1; i <= finishLevel; i++)
		{
			NumericalFormula.SetLevelUpSpendByLevel(i, ActorType.ElevatorWorker, 1);
		}
	}

	private void OnStartLoadMiningArea(object value)
	{
		object[] arrValue = (object[])value;
		// The array holds the level then the layer, as LoadGameLevelUpSpend packs it; MaxLevel
		// comes from the miner on that layer.
		int level = (int)arrValue[0];
		int finishLevel = (level + 200);
		int layer = (int)arrValue[1];
		int maxLevel = GameTools.GetNowActor<MiningArea>(ActorType.MiningArea).GetMinerByLayer(layer).DataTemp.MaxLevel;
		if (finishLevel > maxLevel)
		{
			finishLevel = maxLevel;
		}
		for (int i = level + 1; i <= finishLevel; i++)
		{
			NumericalFormula.SetLevelUpSpendByLevel(i, ActorType.MiningArea, layer);
		}
	}

	private void OnStartLoadWarehouseWorker(object value)
	{
		int level = (int)value;
		// Uses the same 200-level window as the elevator, capped at the warehouse MaxLevel.
		int finishLevel = (level + 200);
		int maxLevel = GameTools.GetNowActor<WarehouseWorker>(ActorType.WarehouseWorker).DataTemp.MaxLevel;
		if (finishLevel > maxLevel)
		{
			finishLevel = maxLevel;
		}
		for (int i = level + 1; i <= finishLevel; i++)
		{
			NumericalFormula.SetLevelUpSpendByLevel(i, ActorType.WarehouseWorker, 1);
		}
	}
}
