/*
 * Holds the player's saved progress: gold, diamonds, the double-income timer, research points, box
 * and boost-item stocks, soldier cards, the expedition list and gift flags. Each value is mirrored
 * to PlayerPrefsTools. Init loads everything once and subtracts GameTools.GetOffLineTime from each
 * countdown, so time spent away still counts down. After that, the scalar properties write through
 * on every set, and several also fire EventDispatcher triggers for listeners. Collections are
 * stored as delimited strings and have their own Save methods, which run only where a mutator
 * calls them. Per-mine and per-mainland values skip the fields and go straight to keyed
 * PlayerPrefs entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Init must run before any member is read, because every field starts at its type default and is
/// only filled from PlayerPrefsTools there.
/// </summary>
public class Playerinfo : Singletons<Playerinfo>
{
    /// <summary>
    /// Stays true until the last step of Init has run.
    /// </summary>
    private bool isInit = true;
    private ScienceCoinAttribute scienceCoinAttribute;
    private double gold;
    private int diamond;
    private int resetGameCount;
    /// <summary>
    /// Defaults to 2, the same value Init falls back to and ResetScienceCoin restores.
    /// </summary>
    private float incomeMultiple = 2;
    private int addDoubleIncomeTimeValue;
    private int doubleIncomeTime;
    private int maxDoubleIncomeTime;
    private int scienceCoin;
    private int buyScienceCoinCont;
    private int consumeScienceCoin;
    private int rerollExpeditionsCDTime;
    /// <summary>
    /// Holds the saved double-income value as it was before Init subtracted offline time, so it can
    /// be larger than doubleIncomeTime.
    /// </summary>
    public int DoubleUpTime;
    private int limitedTimeGiftTime;
    private bool isBuyLimitedTimeGiftTime;
    private bool isBuyDiamondGift;
    private bool isBuyStrengthenItemGift;


    /// <summary>
    /// One entry per research item. It is rebuilt by GetScienceCoinData and written back only by
    /// SaveScienceCoinData.
    /// </summary>
    public List<ScienceCoinData> listScienceCoinData = new List<ScienceCoinData>();
    //下兵箱
    public Dictionary<int, int> DicBoxItem = new Dictionary<int, int>();
    //强化道具
    public Dictionary<int, int> DicStrengthenItem = new Dictionary<int, int>();
    //已使用強化道具
    public Dictionary<int, int> DicUseStrengthenItem = new Dictionary<int, int>();
    //選出發放棄列表
    public List<ExploreData> ListSelectExploreItem = new List<ExploreData>();
    //士兵卡数据
    public Dictionary<ActorType, Dictionary<GradeType, List<RoleCard>>> DicRoleCard = new Dictionary<ActorType, Dictionary<GradeType, List<RoleCard>>>();
    /// <summary>
    /// At most one selected card per ActorType. GetData fills it from cards whose IsUse is set, and
    /// OnSelectRoleCard replaces it.
    /// </summary>
    public Dictionary<ActorType, RoleCard> DicNowSelectCard = new Dictionary<ActorType, RoleCard>();
    /// <summary>
    /// Receives each saved boost time exactly as read in GetUseItem, before offline time is
    /// subtracted. Int multiples from the save string become float keys.
    /// </summary>
    public Dictionary<float, int> DicUseStrengthenItemCopy = new Dictionary<float, int>();
    /// <summary>
    /// Day numbers restored by GetDailyRewardDay and written back only by SaveDailyRewardDay.
    /// </summary>
    public List<int> ListDailyRewardDay = new List<int>();


    /// <summary>
    /// Loads every saved value. Countdowns are reduced by offline time and then clamped at 0. The
    /// exception is LimitedTimeGiftTime, whose setter clamps it instead.
    /// </summary>
    public void Init()
    {
        gold = PlayerPrefsTools.GetDouble(PlayerPrefsTools.PlayerInfo_Gold, 10);
        diamond = PlayerPrefsTools.GetInt("PlayerInfo_Diamond_", 0);
        resetGameCount = PlayerPrefsTools.GetInt(PlayerPrefsTools.PlayerInfo_ResetGameCount, 0);
        incomeMultiple = PlayerPrefsTools.GetFloat(PlayerPrefsTools.PlayerInfo_IncomeMultiple, 2);
        addDoubleIncomeTimeValue = PlayerPrefsTools.GetInt(PlayerPrefsTools.PlayerInfo_AddDoubleIncomeTimeValue, 14400);

        // The saved value is copied into DoubleUpTime first, so the pre-offline figure survives
        // the subtraction below. Example: saved 1000 with 300 offline gives DoubleUpTime 1000 and
        // doubleIncomeTime 700.
        doubleIncomeTime = PlayerPrefsTools.GetInt(PlayerPrefsTools.PlayerInfo_DoubleIncomeTime, 0);
        DoubleUpTime = doubleIncomeTime;
        // Written to the field rather than the property, so this value is not capped by
        // MaxDoubleIncomeTime and is not saved again until the property is next set.
        doubleIncomeTime -= GameTools.GetOffLineTime();
        if (doubleIncomeTime < 0)
        {
            doubleIncomeTime = 0;
        }
        maxDoubleIncomeTime = PlayerPrefsTools.GetInt(PlayerPrefsTools.PlayerInfo_MaxDoubleIncomeTime, 72000);

        // Goes through the property, so it re-saves the value and fires OnScienceCoinChange. That
        // means GameTools.GetNowMainland must already be usable when Init runs.
        ScienceCoin = PlayerPrefsTools.GetInt(PlayerPrefsTools.PlayerInfo_ScienceCoin, 0);

        // The collection loaders run after the scalars. GetData reads the card tables from
        // RoleCardDataModule when there is no saved card string, so that data module must be
        // loaded first.
        GetData();
        GetUseItem();
        GetDailyRewardDay();
        GetScienceCoinData();
        // Set twice through the property: once with the saved value and once with the offline time
        // taken off. The setter clamps a negative result to 0 and saves it.
        LimitedTimeGiftTime = PlayerPrefsTools.GetInt("LimitedTimeGiftTime", 345600);
        LimitedTimeGiftTime -= GameTools.GetOffLineTime();
        // Only the first Init creates a fresh attribute object. A repeated Init keeps the existing
        // one.
        if (scienceCoinAttribute == null )
        {
            scienceCoinAttribute = new ScienceCoinAttribute();
        }

        isBuyDiamondGift = PlayerPrefsTools.GetBool("IsBuyDiamondGift", false);
        isBuyLimitedTimeGiftTime = PlayerPrefsTools.GetBool("IsBuyLimitedTimeGiftTime", false);
        isBuyStrengthenItemGift = PlayerPrefsTools.GetBool("IsBuyStrengthenItemGift", false);
        // Like doubleIncomeTime, the reduced value is clamped here but not written back until the
        // property setter is used.
        rerollExpeditionsCDTime = PlayerPrefsTools.GetInt("RerollExpeditionsCDTime_", 0);
        rerollExpeditionsCDTime -= GameTools.GetOffLineTime();
        if (rerollExpeditionsCDTime < 0)
        {
            rerollExpeditionsCDTime = 0;
        }
        ReadExploreListData();
        isInit = false;
    }

    #region 科研点数
    public ScienceCoinAttribute ScienceCoinAttribute => scienceCoinAttribute;
    #endregion

    #region 金币//当前探索世界的金币
    public double Gold
    {
        get { return gold; }
        set
        {
            // The new value is saved before OnGoldChange fires with it, so listeners that read
            // PlayerPrefs see the same amount.
            gold = value;
            PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_Gold, gold);
            EventDispatcher.Instance.InvokeTrigger("OnGoldChange", gold);
        }
    }
    /// <summary>
    /// Per-mainland gold is kept only in PlayerPrefs under a key built from mainID. An unsaved ID
    /// reads as 10, the same starting amount Init uses for Gold.
    /// </summary>
    public double GetGoldByMainID(int mainID)
    {
        return PlayerPrefsTools.GetDouble(PlayerPrefsTools.PlayerInfo_GoldByMain(mainID), 10);
    }
    public void SetGoldByMainID(int mainId, double value)
    {
        PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_GoldByMain(mainId), value);
    }
    #endregion

    #region 钻石
    public int Diamond
    {
        get { return diamond; }
        set
        {
            // The pickup sound plays only when the total rises. Spending or setting an equal value
            // is silent.
            if (value>diamond)
            {
                PlaySoundManager.Instance.PlayAudio("GetDiamond");
            }
            diamond = value;
            PlayerPrefsTools.SetData("PlayerInfo_Diamond_", diamond);
            EventDispatcher.Instance.InvokeTrigger("OnDiamondChange", diamond);
        }
    }
    #endregion

    #region 重置进度
    /// <summary>
    /// The plain property keeps one global count. GetResetGameCount and SetResetGameCount keep
    /// separate counts per mine directly in PlayerPrefs, and nothing here links the two.
    /// </summary>
    public int ResetGameCount
    {
        get { return resetGameCount; }
        set
        {
            resetGameCount = value;
            PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_ResetGameCount, value);
        }
    }
    public int GetResetGameCount(int mineId)
    {
        return PlayerPrefsTools.GetInt(PlayerPrefsTools.PlayerInfo_ResetGameCountByMine(mineId), 0);
    }
    public void SetResetGameCount(int mineId, int count)
    {
        PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_ResetGameCountByMine(mineId), count);

    }
    #endregion

    #region 双倍收入
    public float IncomeMultiple
    {
        get { return incomeMultiple; }
        set
        {
            incomeMultiple = value;
            PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_IncomeMultiple, incomeMultiple);
        }
    }
    public int AddDoubleIncomeTimeValue
    {
        get { return addDoubleIncomeTimeValue; }
        set
        {
            addDoubleIncomeTimeValue = value;
            PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_AddDoubleIncomeTimeValue, addDoubleIncomeTimeValue);
        }
    }
    public int DoubleIncomeTime
    {
        get { return doubleIncomeTime; }
        // Clamped to the range from 0 to MaxDoubleIncomeTime before saving. Example: with a max of
        // 72000 and a current value of 70000, adding 14400 gives 84400, which is stored as 72000.
        set
        {
            doubleIncomeTime = value;
            if (doubleIncomeTime < 0)
            {
                doubleIncomeTime = 0;
            }
            else if (doubleIncomeTime > MaxDoubleIncomeTime)
            {
                doubleIncomeTime = MaxDoubleIncomeTime;
            }
            PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_DoubleIncomeTime, doubleIncomeTime);
        }
    }
    /// <summary>
    /// Lowering this does not shrink a running DoubleIncomeTime. The new cap applies only on the
    /// next set.
    /// </summary>
    public int MaxDoubleIncomeTime
    {
        get { return maxDoubleIncomeTime; }
        set
        {
            maxDoubleIncomeTime = value;
            PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_MaxDoubleIncomeTime, maxDoubleIncomeTime);
        }
    }
    public int GetDoubleIncomeTime(int mineID)
    {
        return PlayerPrefsTools.GetInt(PlayerPrefsTools.GetPlayerInfo_DoubleIncomeTime(mineID), 0);
    }
    /// <summary>
    /// Adds to the stored per-mine time rather than replacing it. The stored value has no clamp, so
    /// repeated calls keep growing it.
    /// </summary>
    public void SetDoubleIncomeTime(int mineID, int time)
    {
        time += GetDoubleIncomeTime(mineID);
        PlayerPrefsTools.SetData(PlayerPrefsTools.GetPlayerInfo_DoubleIncomeTime(mineID), time);
    }
    /// <summary>
    /// The current mine always gets the boost through DoubleIncomeTime, with its cap. Once
    /// GameTools reports the whole mainlandID as unlocked, each other mine of
    /// GameTools.GetNowMainland also gets AddDoubleIncomeTimeValue added to its own stored time.
    /// </summary>
    public void AddDoubleIncomeTime(int mainlandID)
    {
        if (GameTools.IsAllUnlockByMainland(mainlandID))
        {
            var mainlandItem = GameTools.GetNowMainland;
            for (int i = 0; i < mainlandItem.ListMine.Count; i++)
            {
                // The current mine is skipped here because the DoubleIncomeTime line below already
                // credits it; including it would count the boost twice.
                if (mainlandItem.ListMine[i].Data.ID != GameTools.GetNowMine.Data.ID)
                {
                    SetDoubleIncomeTime(mainlandItem.ListMine[i].Data.ID, AddDoubleIncomeTimeValue);
                }
            }
        }

        DoubleIncomeTime += AddDoubleIncomeTimeValue;
    }


    #endregion

    #region 科研点
    #region 科研点数
    public int ScienceCoin
    {
        get { return scienceCoin; }
        set
        {
            scienceCoin = value;
            PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_ScienceCoin, scienceCoin);
            // The event carries the current mainland's ID, not the new coin amount, so listeners
            // must read the value themselves.
            EventDispatcher.Instance.InvokeTrigger("OnScienceCoinChange", GameTools.GetNowMainland.Data.ID);
        }
    }
    public int GetScienceCoin(int mainlandID)
    {
        return PlayerPrefsTools.GetInt(PlayerPrefsTools.GetPlayerInfo_ScienceCoin(mainlandID), 0);
    }
    /// <summary>
    /// Reads, adjusts and rewrites the per-mainland stored total. A negative addValue spends coins
    /// but never drops below 0. Example: stored 5 plus -8 is saved as 0.
    /// </summary>
    public void AddScienceCoin(int mainlandID, int addValue)
    {
        int scienceCoin = PlayerPrefsTools.GetInt(PlayerPrefsTools.GetPlayerInfo_ScienceCoin(mainlandID), 0);
        scienceCoin += addValue;
        if (scienceCoin < 0)
        {
            scienceCoin = 0;
        }
        PlayerPrefsTools.SetData(PlayerPrefsTools.GetPlayerInfo_ScienceCoin(mainlandID), scienceCoin);
        EventDispatcher.Instance.InvokeTrigger("OnScienceCoinChange", mainlandID);
    }
    #endregion

    #region 购买科研点次数
    public int BuyScienceCoinCont
    {
        get { return buyScienceCoinCont; }
        set
        {
            buyScienceCoinCont = value;
            PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_BuyScienceCoinCont, buyScienceCoinCont);
        }
    }
    public int GetBuyScienceCoinCont(int mainlandID)
    {
        return PlayerPrefsTools.GetInt(PlayerPrefsTools.GetPlayerInfo_BuyScienceCoinCont(mainlandID), 0);
    }
    /// <summary>
    /// Despite the name, this adds addCount to the stored per-mainland purchase count, clamps at 0,
    /// and then notifies OnScienceCoinBuyContChange.
    /// </summary>
    public void SetBuyScienceCoinCont(int mainlandID, int addCount)
    {
        int count = PlayerPrefsTools.GetInt(PlayerPrefsTools.GetPlayerInfo_BuyScienceCoinCont(mainlandID), 0);
        count += addCount;
        if (count < 0)
        {
            count = 0;
        }
        PlayerPrefsTools.SetData(PlayerPrefsTools.GetPlayerInfo_BuyScienceCoinCont(mainlandID), count);
        EventDispatcher.Instance.InvokeTrigger("OnScienceCoinBuyContChange", mainlandID);

    }
    #endregion

    #region 消耗的科研点
    public int ConsumeScienceCoin
    {
        get { return consumeScienceCoin; }
        set
        {
            consumeScienceCoin = value;
            PlayerPrefsTools.SetData(PlayerPrefsTools.PlayerInfo_ConsumeScienceCoin, consumeScienceCoin);
        }
    }
    public int GetConsumeScienceCoin(int mainlandID)
    {
        return PlayerPrefsTools.GetInt(PlayerPrefsTools.GetPlayerInfo_ConsumeScienceCoin(mainlandID), 0);
    }
    /// <summary>
    /// Unlike AddScienceCoin, this fires no event. ResetScienceCoin relies on passing the negated
    /// total to bring the count back to 0.
    /// </summary>
    public void AddConsumeScienceCoin(int mainlandID, int addValue)
    {
        int count = PlayerPrefsTools.GetInt(PlayerPrefsTools.GetPlayerInfo_ConsumeScienceCoin(mainlandID), 0);
        count += addValue;
        if (count < 0)
        {
            count = 0;
        }
        PlayerPrefsTools.SetData(PlayerPrefsTools.GetPlayerInfo_ConsumeScienceCoin(mainlandID), count);
    }

    #region 重置科研点
    /// <summary>
    /// Refunds all spent research points and rebuilds the research list from the data module
    /// defaults.
    /// </summary>
    public void ResetScienceCoin()
    {
        // Clearing the saved string first makes GetScienceCoinData take its empty branch and build
        // one fresh entry per ScienceCoinDataModule key.
        PlayerPrefsTools.SetData("ListScienceCoinData", string.Empty);
        GetScienceCoinData();
        // Each spent amount is read before any refund is applied, so the same value is both
        // returned to the balance and subtracted from the spent count. Example: 40 spent on
        // mainland 2 gives +40 coins and a spent count of 0.
        int consumeValue1 = GetConsumeScienceCoin(1);
        int consumeValue2 = GetConsumeScienceCoin(2);
        int consumeValue3 = GetConsumeScienceCoin(3);
        AddScienceCoin(1, consumeValue1);
        AddScienceCoin(2, consumeValue2);
        AddScienceCoin(3, consumeValue3);
        AddConsumeScienceCoin(1, -consumeValue1);
        AddConsumeScienceCoin(2, -consumeValue2);
        AddConsumeScienceCoin(3, -consumeValue3);
        PlayerPrefsTools.SetData("ScienceCoinAttribute", string.Empty);
        scienceCoinAttribute = new ScienceCoinAttribute();
        // Research also raised these directly, so they go back to their defaults too.
        IncomeMultiple = 2;
        MaxDoubleIncomeTime = 72000;
        AddDoubleIncomeTimeValue = 14400;

    }

    #endregion

    #region 科研点次数
    /// <summary>
    /// Linear search by Id. Returns null when no entry matches, so callers must check the result.
    /// </summary>
    public ScienceCoinData GetScienceCoinDataByID(int id)
    {
        for (int i = 0; i < listScienceCoinData.Count; i++)
        {
            if (listScienceCoinData[i].Id == id)
            {
                return listScienceCoinData[i];               
            }
        }

        return null;
    }

    #endregion
    #endregion

    #endregion


    //下兵箱操作
    #region 下兵箱操作
    /// <summary>
    /// 添加下兵箱数量
    /// </summary>
    /// <param name="boxItemID">ID</param>
    /// <param name="count">数量</param>
    public void AddBoxItem(int boxItemID, int count = 1)
    {
        if (!DicBoxItem.ContainsKey(boxItemID))
        {
            // A new ID starts at count, and an existing ID adds to its stock. A negative count
            // lowers the stock with no floor.
            DicBoxItem[boxItemID] = count;

        }
        else
        {
            DicBoxItem[boxItemID] += count;
        }
        // Rebuilds the box table in descending key order and assigns a new dictionary instance.
        // Any reference taken to DicBoxItem before this call no longer tracks later changes.
        var dic = from o in DicBoxItem
                  orderby o.Key descending
                  select new { o.Key, p = o.Value };
        DicBoxItem = dic.ToDictionary(p => p.Key, o => o.p);
        EventDispatcher.Instance.InvokeTrigger("OnBoxCountChange", null);
        SaveData();
    }
    /// <summary>
    /// 下兵箱數量
    /// </summary>
    public int GetBoxItemCount
    {
        // Sums every stored count, including entries that have dropped to 0, which are kept in the
        // dictionary.
        get
        {
            int count = 0;
            foreach (var item in DicBoxItem)
            {
                count += item.Value;
            }
            return count;

        }
    }

    /// <summary>
    /// 打開下兵箱
    /// </summary>
    /// <param name="boxItemID"></param>
    public void OpenBoxItem(int boxItemID)
    {
        // The indexer requires boxItemID to already be a key. At 0 the method returns without an
        // event or save, and an opened box is never removed, only decremented.
        if (DicBoxItem[boxItemID] <= 0)
        {
            return;
        }
        DicBoxItem[boxItemID] -= 1;
        EventDispatcher.Instance.InvokeTrigger("OnBoxCountChange", null);
        SaveData();
    }
    #endregion
    #region 强化道具操作
    /// <summary>
    /// Only updates the owned stock and saves it. Unlike AddBoxItem, no event is fired.
    /// </summary>
    public void AddStrengthenItem(int id, int count = 1)
    {
        if (!DicStrengthenItem.ContainsKey(id))
        {
            DicStrengthenItem[id] = count;
        }
        else
        {
            DicStrengthenItem[id] += count;
        }
        SaveData();
    }
    /// <summary>
    /// Spends one owned boost item and shows a "You used:" popup. It then records the item's
    /// Multiple and Time in DicUseStrengthenItem. The indexer requires id to be present in
    /// DicStrengthenItem.
    /// </summary>
    public void UseStrengthenItem(int id)
    {
        if (DicStrengthenItem[id] <= 0)
        {
            return;
        }
        StrengthenItemDataItem strengthenItemDataItem = Singletons<DataModuleManger>.Instance.GetDataModule<StrengthenItemDataModule>().GetDataByID(id);

        WindownBoxView.WindowInfo info = new WindownBoxView.WindowInfo();
        info.titleName = "You used:";
        info.isBigIcon = false;
        info.iconName = strengthenItemDataItem.Data.Icon;
        info.isDes = true;
        info.desInfo = strengthenItemDataItem.Data.Name + " Income Boost";

        Singletons<ViewManager>.Instance.OpenView<WindownBoxView>(info);
        // Active boosts are keyed by multiple, so two items with the same multiple share one
        // timer. A first use stores the item's time, and a -10 item always overwrites the entry
        // with -10.
        if (!DicUseStrengthenItem.ContainsKey(strengthenItemDataItem.Data.Multiple))
        {
            DicUseStrengthenItem[strengthenItemDataItem.Data.Multiple] = strengthenItemDataItem.Data.Time;
        }
        else if(strengthenItemDataItem.Data.Time == -10)
        {
            DicUseStrengthenItem[strengthenItemDataItem.Data.Multiple] = -10;
        }
        else if(DicUseStrengthenItem[strengthenItemDataItem.Data.Multiple] > -10)
        {
            DicUseStrengthenItem[strengthenItemDataItem.Data.Multiple] += strengthenItemDataItem.Data.Time;
        }
        DicStrengthenItem[id]--;
        SaveData();
    }

    /// <summary>
    /// 增強收益倍數加成
    /// </summary>
    public float AllMultiple
    {
        get
        {
            float multiple = 0;
            foreach (var item in DicUseStrengthenItem)
            {
                if (item.Value > 0 || item.Value == -10)
                {
                    multiple += item.Key;
                }
            }
            if (DoubleIncomeTime > 0)
            {
                multiple += IncomeMultiple;
            }
            // With nothing active the result is 1, not 0, so callers can always multiply income by
            // it. Example: one active boost keyed 3 plus double income with IncomeMultiple 2 gives
            // 5.
            if (multiple == 0)
            {
                return 1;
            }
            return multiple;
        }
    }
    #endregion
    #region 探索發放
    /// <summary>
    /// 正在探索的任務
    /// </summary>
    public ExploreData NowExploreData
    {
        // Returns the first list entry with IsStart set, or null. Each access rescans the list.
        get
        {
            for (int i = 0; i < ListSelectExploreItem.Count; i++)
            {
                if (ListSelectExploreItem[i].IsStart)
                {
                    return ListSelectExploreItem[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 开始任务
    /// </summary>
    /// <param name="id"></param>
    public void StartExplore(int id)
    {
        for (int i = 0; i < ListSelectExploreItem.Count; i++)
        {
            if (ListSelectExploreItem[i].DataTemp.Data.ID == id)
            {
                ListSelectExploreItem[i].IsStart = true;
                ListSelectExploreItem[i].Time = ListSelectExploreItem[i].DataTemp.Data.Time;
                EventDispatcher.Instance.InvokeTrigger("OnStartExplore");
                break;
            }
        }
    }

    /// <summary>
    /// 结束探索
    /// </summary>
    public void EndExplore()
    {
        // Rewards are granted only when an expedition is running and its Time has reached 0 or
        // less. Otherwise the call does nothing.
        if (NowExploreData != null && NowExploreData.Time <= 0)
        {
            List<ExploreData.RewardData> rewardItems = NowExploreData.listRewardItem;
            for (int i = 0; i < rewardItems.Count; i++)
            {
                switch (rewardItems[i].rewardType)
                {
                    case RewardType.Box:
                        // Box, diamond and strengthen rewards go through the normal mutators, so
                        // they trigger those saves, events and the diamond sound.
                        AddBoxItem(rewardItems[i].itemID, rewardItems[i].num);
                        break;

                    case RewardType.Diamond:
                        Diamond += rewardItems[i].num;
                        break;

                    case RewardType.Gold:
                        // Gold scales with the current mine. Example: num 60 with
                        // GetScendGoldByMine returning 15 adds 900 gold.
                        double goldNum = rewardItems[i].num * NumericalFormula.GetScendGoldByMine(GameTools.GetNowMine.Data.ID, true);
                        Gold += goldNum;
                        break;
                    case RewardType.ScienceCoin:
                        // Research rewards are routed by item ID: 4003, 4004 and 4005 credit
                        // mainlands 1, 2 and 3. Any other ID is dropped silently.
                        switch (rewardItems[i].itemID)
                        {
                            case 4003:
                                AddScienceCoin(1, rewardItems[i].num);
                                break;
                            case 4004:
                                AddScienceCoin(2, rewardItems[i].num);
                                break;
                            case 4005:
                                AddScienceCoin(3, rewardItems[i].num);
                                break;
                            default:
                                break;
                        }
                        break;
                    case RewardType.StrengthenItem:
                        AddStrengthenItem(rewardItems[i].itemID, rewardItems[i].num);
                        break;
                    default:
                        break;
                }
            }
            // ShowReward must run before Remove, because NowExploreData is recomputed on each
            // access and would no longer find this entry once it is removed.
            Singletons<ViewManager>.Instance.GetView<ExploreView>().ShowReward(NowExploreData);
            ListSelectExploreItem.Remove(NowExploreData);
            Singletons<ViewManager>.Instance.GetView<ExploreView>().RefreshView();
            EventDispatcher.Instance.InvokeTrigger("OnRewardExplore");
            // A flag in PlayerPrefs limits this analytics event to one send. When
            // GetFirstLoginTime(false) is above 24 the flag is not set, so the check repeats on
            // later completions.
            if (!PlayerPrefsTools.GetBool(FBPoint.fb_mobile_search, false))
            {
                int firstLoginTime = GameTools.GetFirstLoginTime(false);
                if (firstLoginTime <= 24)
                {
                    PlayerPrefsTools.SetData(FBPoint.fb_mobile_search, true);
                    FBMessage.LogEvent(FBPoint.fb_mobile_search);
                    SDKManager.LogEventBranch(BranchPoint.SEARCH, string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// 获取选择数据
    /// </summary>
    /// <returns></returns>
    public List<ExploreData> OnObtainSelectExploreList()
    {
        // While guide 13 has not been played, at most one guide entry is added: after the first
        // add the list is no longer empty. Example: three guide items and an empty list add only
        // items[0].
        if (!GuideManager.instance.CheckGuidePlay(13))
        {
            //引导
            List<ExploreDataItem> items = Singletons<DataModuleManger>.Instance.GetDataModule<ExploreDataModule>().GetGuideList();
            for (int i = 0; i < items.Count; i++)
            {
                if (ListSelectExploreItem.Count == 0)
                {
                    ListSelectExploreItem.Add(new ExploreData(items[i].Data.ID));
                }

            }
            SaveExploreListData();
        }
        else if(ListSelectExploreItem.Count < 3)
        {
            //随机
            List<ExploreDataItem> items = Singletons<DataModuleManger>.Instance.GetDataModule<ExploreDataModule>().GetRoundList(3 - ListSelectExploreItem.Count);
            for (int i = 0; i < items.Count; i++)
            {
                ListSelectExploreItem.Add(new ExploreData(items[i].Data.ID));
            }
            SaveExploreListData();
        }
        return ListSelectExploreItem;
    }

    /// <summary>
    /// Saved on every set, with negatives stored as 0.
    /// </summary>
    public int RerollExpeditionsCDTime
    {
        get { return rerollExpeditionsCDTime; }
        set
        {
            rerollExpeditionsCDTime = value;
            if (rerollExpeditionsCDTime < 0)
            {
                rerollExpeditionsCDTime = 0;
            }
            PlayerPrefsTools.SetData("RerollExpeditionsCDTime_", rerollExpeditionsCDTime);
        }
    }
    #endregion

    #region 士兵卡
    /// <summary>
    /// 增加卡牌
    /// </summary>
    /// <param name="cardID">卡ID</param>
    /// <param name="count">数量</param>
    public void AddRoleCard(int cardID, int count = 1)
    {
        RoleCardDataItem item = Singletons<DataModuleManger>.Instance.GetDataModule<RoleCardDataModule>().GetDataByID(cardID);
        for (int i = 0; i < DicRoleCard[item.ActorType][item.GradeType].Count; i++)
        {
            if (DicRoleCard[item.ActorType][item.GradeType][i].DataTemp.Data.ID == cardID)
            {
                DicRoleCard[item.ActorType][item.GradeType][i].NowNum += count;

                break;
            }
        }
    }
    /// <summary>
    /// 获取卡片
    /// </summary>
    /// <param name="cardId">卡片ID</param>
    public RoleCard GetRoleCard(int cardId)
    {

        foreach (var item1 in DicRoleCard)
        {
            foreach (var item2 in item1.Value)
            {
                for (int i = 0; i < item2.Value.Count; i++)
                {
                    if (item2.Value[i].DataTemp.Data.ID == cardId)
                    {
                        return item2.Value[i];

                    }
                }
            }
        }
        return null;

    }


    /// <summary>
    /// 选中卡片
    /// </summary>
    /// <param name="roleID">卡片ID</param>
    public void OnSelectRoleCard(ActorType actor, GradeType grade, int roleID)
    {
        // Returns early only when three or more selections exist and this actor already has roleID
        // selected. Because of the && short-circuit, the actor key is only looked up when the
        // count is at least 3, and then it must exist.
        if (DicNowSelectCard.Count >= 3 && DicNowSelectCard[actor] != null && DicNowSelectCard[actor].DataTemp.Data.ID == roleID)
        {
            return;
        }
        // Walks every grade of the actor. The matching card is marked in use, stored as the
        // selection and announced; every other card of that actor is cleared. No save happens
        // here.
        foreach (var kv in DicRoleCard[actor])
        {
            for (int i = 0; i < kv.Value.Count; i++)
            {
                if (kv.Value[i].DataTemp.Data.ID == roleID)
                {
                    kv.Value[i].IsUse = true;
                    DicNowSelectCard[actor] = kv.Value[i];
                    EventDispatcher.Instance.InvokeTrigger("OnSelectRoleCard", kv.Value[i]);

                }
                else
                {
                    kv.Value[i].IsUse = false;
                }
            }
        }
    }
    #endregion
    #region 数据存储&获取
    /// <summary>
    /// Writes box and boost-item stocks as "id,count;" pairs. Example: {5:2, 3:1} becomes
    /// "5,2;3,1;".
    /// </summary>
    private void SaveData()
    {
        string boxItemStr = string.Empty;
        foreach (var item in DicBoxItem)
        {
            boxItemStr += $"{item.Key},{item.Value};";
        }
        PlayerPrefsTools.SetData("PlayerInfo_BoxItem_", boxItemStr);
        string strengthenItemStr = string.Empty;
        foreach (var item in DicStrengthenItem)
        {
            strengthenItemStr += $"{item.Key},{item.Value};";
        }
        PlayerPrefsTools.SetData("PlayerInfo_StrengthenItem_", strengthenItemStr);
    }
    /// <summary>
    /// GetData splits this saved string on '|', so each card's GetSaveStr output must be delimited
    /// that way to reload.
    /// </summary>
    public void SaveRoleCard()
    {
        string roleCardStr = string.Empty;
        foreach (var item1 in DicRoleCard)
        {
            foreach (var item2 in item1.Value)
            {
                for (int i = 0; i < item2.Value.Count; i++)
                {
                    roleCardStr += item2.Value[i].GetSaveStr();
                }
            }
        }
        PlayerPrefsTools.SetData("PlayerInfo_ListRoleCard_", roleCardStr);
    }
    /// <summary>
    /// Parses the "id,count;" strings back into the stock dictionaries. The empty piece after the
    /// final ';' is skipped, and a malformed number makes int.Parse throw.
    /// </summary>
    private void GetData()
    {
        string boxItemStr = PlayerPrefsTools.GetString("PlayerInfo_BoxItem_", string.Empty);
        string[] boxStrArray = boxItemStr.Split(';');
        for (int i = 0; i < boxStrArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(boxStrArray[i]))
            {
                string[] itemStrArray = boxStrArray[i].Split(',');
                int id = int.Parse(itemStrArray[0]);
                int count = int.Parse(itemStrArray[1]);
                // The dictionaries are not cleared first, so loaded entries overwrite matching
                // keys and leave any others in place.
                DicBoxItem[id] = count;
            }
        }

        string strengthenItemStr = PlayerPrefsTools.GetString("PlayerInfo_StrengthenItem_", string.Empty);
        string[] strengthenItemArray = strengthenItemStr.Split(';');
        for (int i = 0; i < strengthenItemArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(strengthenItemArray[i]))
            {
                string[] itemStrArray = strengthenItemArray[i].Split(',');
                int id = int.Parse(itemStrArray[0]);
                int count = int.Parse(itemStrArray[1]);
                DicStrengthenItem[id] = count;
            }
        }


        string listRoleCard = PlayerPrefsTools.GetString("PlayerInfo_ListRoleCard_", string.Empty);
        DicRoleCard.Clear();
        // With no saved cards, one RoleCard is built for each row of RoleCardDataModule. Buckets
        // are created per ActorType and GradeType as they are first seen.
        if (listRoleCard == string.Empty)
        {
            //初始化讀表
            var list = Singletons<DataModuleManger>.Instance.GetDataModule<RoleCardDataModule>().listData;
            for (int i = 0; i < list.Count; i++)
            {
                if (!DicRoleCard.ContainsKey(list[i].ActorType))
                {
                    DicRoleCard[list[i].ActorType] = new Dictionary<GradeType, List<RoleCard>>();
                }
                if (!DicRoleCard[list[i].ActorType].ContainsKey(list[i].GradeType))
                {
                    DicRoleCard[list[i].ActorType][list[i].GradeType] = new List<RoleCard>();
                }
                if (DicRoleCard[list[i].ActorType][list[i].GradeType] == null)
                {
                    DicRoleCard[list[i].ActorType][list[i].GradeType] = new List<RoleCard>();
                }
                RoleCard value = new RoleCard(list[i]);
                DicRoleCard[list[i].ActorType][list[i].GradeType].Add(value);
                // Cards with IsUse set become the selection for their type. If several do, the
                // last one read wins.
                if (value.IsUse)
                {
                    DicNowSelectCard[list[i].ActorType] = value;
                }
            }
        }
        else
        {
            // Saved cards are rebuilt from their strings and then sorted into buckets using each
            // card's template type and grade.
            List<RoleCard> roleCards = new List<RoleCard>();

            string[] cardListString = listRoleCard.Split('|');
            for (int i = 0; i < cardListString.Length; i++)
            {
                if (!string.IsNullOrEmpty(cardListString[i]))
                {
                    roleCards.Add(new RoleCard(cardListString[i]));
                }
            }

            for (int i = 0; i < roleCards.Count; i++)
            {
                if (!DicRoleCard.ContainsKey(roleCards[i].DataTemp.ActorType))
                {
                    DicRoleCard[roleCards[i].DataTemp.ActorType] = new Dictionary<GradeType, List<RoleCard>>();
                }
                if (!DicRoleCard[roleCards[i].DataTemp.ActorType].ContainsKey(roleCards[i].DataTemp.GradeType))
                {
                    DicRoleCard[roleCards[i].DataTemp.ActorType][roleCards[i].DataTemp.GradeType] = new List<RoleCard>();
                }
                if (DicRoleCard[roleCards[i].DataTemp.ActorType][roleCards[i].DataTemp.GradeType] == null)
                {
                    DicRoleCard[roleCards[i].DataTemp.ActorType][roleCards[i].DataTemp.GradeType] = new List<RoleCard>();
                }
                DicRoleCard[roleCards[i].DataTemp.ActorType][roleCards[i].DataTemp.GradeType].Add(roleCards[i]);
                if (roleCards[i].IsUse)
                {
                    DicNowSelectCard[roleCards[i].DataTemp.ActorType] = roleCards[i];
                }
            }
        }

    }
    public void SaveUseItem()
    {
        string strengthenItemStr = string.Empty;
        foreach (var item in DicUseStrengthenItem)
        {
            strengthenItemStr += $"{item.Key},{item.Value};";
        }
        PlayerPrefsTools.SetData("PlayerInfo_UseStrengthenItem_", strengthenItemStr);
    }
    /// <summary>
    /// Rebuilds the active boost table from the save. Each entry loses the offline time unless its
    /// time is -10, which is kept unchanged.
    /// </summary>
    public void GetUseItem()
    {
        DicUseStrengthenItem.Clear();
        string strengthenItemStr = PlayerPrefsTools.GetString("PlayerInfo_UseStrengthenItem_", string.Empty);
        string[] strengthenItemArray = strengthenItemStr.Split(';');
        int offLineTime = GameTools.GetOffLineTime();
        for (int i = 0; i < strengthenItemArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(strengthenItemArray[i]))
            {
                string[] itemStrArray = strengthenItemArray[i].Split(',');
                int multiple = int.Parse(itemStrArray[0]);
                int time = int.Parse(itemStrArray[1]);
                DicUseStrengthenItemCopy[multiple] = time;
                if(time != -10)
                {
                    time -= offLineTime;
                }
                // Example: a saved "2,500;" with 200 offline becomes 300; with 800 offline it
                // clamps to 0, and that entry stops counting in AllMultiple.
                if (time < 0 && time!=-10)
                {
                    time = 0;
                }
                DicUseStrengthenItem[multiple] = time;
            }
        }
    }

    /// <summary>
    /// Every set clamps negatives to 0 before saving, which is what makes the double assignment in
    /// Init safe against a negative result.
    /// </summary>
    public int LimitedTimeGiftTime
    {
        get { return limitedTimeGiftTime; }
        set
        {
            limitedTimeGiftTime = value;
            if (limitedTimeGiftTime < 0)
            {
                limitedTimeGiftTime = 0;
            }
            PlayerPrefsTools.SetData("LimitedTimeGiftTime", limitedTimeGiftTime);
        }
    }
    public bool IsBuyLimitedTimeGiftTime
    {
        get { return isBuyLimitedTimeGiftTime; }
        set
        {
            isBuyLimitedTimeGiftTime = value;
            PlayerPrefsTools.SetData("IsBuyLimitedTimeGiftTime", isBuyLimitedTimeGiftTime);
        }
    }
    public bool IsBuyDiamondGift
    {
        get { return isBuyDiamondGift; }
        set
        {
            isBuyDiamondGift = value;
            PlayerPrefsTools.SetData("IsBuyDiamondGift", isBuyDiamondGift);
        }
    }
    public bool IsBuyStrengthenItemGift
    {
        get { return isBuyStrengthenItemGift; }
        set
        {
            isBuyStrengthenItemGift = value;
            PlayerPrefsTools.SetData("IsBuyStrengthenItemGift", isBuyStrengthenItemGift);
        }
    }

    /// <summary>
    /// Reads a ';'-separated list of day numbers. Example: "1;2;5;" restores [1, 2, 5], and the
    /// empty piece after the final ';' is skipped.
    /// </summary>
    public void GetDailyRewardDay()
    {
        ListDailyRewardDay.Clear();
        string dailyRewardStr = PlayerPrefsTools.GetString("ListDailyRewardDay_", string.Empty);
        string[] dailyRewardArray = dailyRewardStr.Split(';');
        for (int i = 0; i < dailyRewardArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(dailyRewardArray[i]))
            {
                int day = int.Parse(dailyRewardArray[i]);
                ListDailyRewardDay.Add(day);
            }
        }
    }
    /// <summary>
    /// Writes each day followed by ';', the format GetDailyRewardDay expects.
    /// </summary>
    public void SaveDailyRewardDay()
    {
        string dailyRewardStr = string.Empty;
        for (int i = 0; i < ListDailyRewardDay.Count; i++)
        {
            dailyRewardStr = dailyRewardStr + ListDailyRewardDay[i].ToString() + ";";
        }
        PlayerPrefsTools.SetData("ListDailyRewardDay_", dailyRewardStr);
    }

    /// <summary>
    /// An empty save builds one default entry per ScienceCoinDataModule key. Otherwise each
    /// non-empty ';' piece is handed to the ScienceCoinData string constructor.
    /// </summary>
    private void GetScienceCoinData()
    {
        listScienceCoinData.Clear();
        string scienceCoinListString = PlayerPrefsTools.GetString("ListScienceCoinData", string.Empty);
        if (string.IsNullOrEmpty(scienceCoinListString))
        {
            foreach (var data in Singletons<DataModuleManger>.Instance.GetDataModule<ScienceCoinDataModule>().dicData)
            {
                ScienceCoinData item = new ScienceCoinData(data.Key);
                listScienceCoinData.Add(item);
            }
        }
        else
        {
            string[] scienceCoinListStrings = scienceCoinListString.Split(';');
            for (int i = 0; i < scienceCoinListStrings.Length; i++)
            {
                if (!string.IsNullOrEmpty(scienceCoinListStrings[i]))
                {
                    ScienceCoinData item = new ScienceCoinData(scienceCoinListStrings[i]);
                    listScienceCoinData.Add(item);
                }
            }
        }        

    }
    /// <summary>
    /// Entries are concatenated with no separator added here. Because the loader splits on ';',
    /// each GetSaveStr result must supply its own separator to round-trip.
    /// </summary>
    public void SaveScienceCoinData()
    {
        string scienceCoinListString = string.Empty;
        for (int i = 0; i < listScienceCoinData.Count; i++)
        {
            scienceCoinListString += listScienceCoinData[i].GetSaveStr();
        }
        PlayerPrefsTools.SetData("ListScienceCoinData", scienceCoinListString);
    }
    /// <summary>
    /// Reads '|'-separated expedition records. The empty piece after the trailing '|' is skipped.
    /// </summary>
    private void ReadExploreListData()
    {
        ListSelectExploreItem.Clear();
        string exploreListString = PlayerPrefsTools.GetString("SelectExploreListData", string.Empty);
        string[] exploreListStrings = exploreListString.Split('|');
        for (int i = 0; i < exploreListStrings.Length; i++)
        {
            if (!string.IsNullOrEmpty(exploreListStrings[i]))
            {
                ListSelectExploreItem.Add(new ExploreData(exploreListStrings[i]));
            }
        }
    }
    /// <summary>
    /// Every record is followed by '|', so the loader always sees a trailing empty piece, which it
    /// skips.
    /// </summary>
    public void SaveExploreListData()
    {
        string exploreListString = string.Empty;
        for (int i = 0; i < ListSelectExploreItem.Count; i++)
        {
            exploreListString += ListSelectExploreItem[i].GetSaveStr() + "|";
        }
        PlayerPrefsTools.SetData("SelectExploreListData", exploreListString);
    }
    #endregion
}
