/*
 * Holds one running exploration: its table row, a countdown, a started flag and the rewards it
 * will give. An exploration built from an ID rolls its rewards once at construction. One rebuilt
 * from a save string restores the saved rewards instead and subtracts the offline time from the
 * countdown. Setting Time clamps it at zero and raises OnEndExplore when it lands on zero.
 * GetSaveStr and ReadData share one comma-separated layout, so a saved exploration reloads with
 * the same rewards.
 */
using LocalModels.Bean;
using System;
using System.Collections.Generic;
using UnityEngine;

// 探索时间
public class ExploreData
{
    private ExploreDataItem dataTemp;
    private int time;
    private bool isStart;
    public List<RewardData> listRewardItem = new List<RewardData>();
    public ExploreData(int id)
    {
        // Rewards are rolled from this row, so it must be fetched before GetRewardList runs.
        dataTemp = Singletons<DataModuleManger>.Instance.GetDataModule<ExploreDataModule>().GetDataByID(id);
        // 生成奖励
        GetRewardList();
    }

    public ExploreData(string saveStr)
    {
        ReadData(saveStr);
    }

    public ExploreDataItem DataTemp
    {
        get
        {
            return dataTemp;
        }
    }

    public int Time
    {
        get
        {
            return time;
        }

        set
        {
            time = value;
            // A negative value is clamped to 0 first, so time running out while away also ends it.
            if (time<0)
            {
                time = 0;
            }
            if (time==0)
            {
                // Fires on every assignment that ends at zero, not only on the change to zero, so
                // setting 0 twice raises the event twice.
                EventDispatcher.Instance.InvokeTrigger("OnEndExplore", null);
            }
        }
    }

    public bool IsStart
    {
        get
        {
            return isStart;
        }

        set
        {
            isStart = value;
        }
    }

    /// <summary>
    /// 奖励类型,填满时间.概率
    /// </summary>
    private void GetRewardList()
    {
        // 填时间的,必中的(两个需要的数据)/都需要随机的(道具)
        for (int i = 0; i < dataTemp.Data.RewardCount; i++)
        {
            // RewardCount slots are filled. The first ListRewardItem.Count slots follow configured
            // rows and the rest are drawn entirely from the general weights.
            RewardData rewardData = new RewardData();
            if (i < dataTemp.ListRewardItem.Count)
            {
                // A row is read as [type, item ID, count], where -1 in the ID or count marks that
                // value as random.
                int[] rewardRow = dataTemp.ListRewardItem[i];
                // 必出,直接添加
                if (rewardRow[1] != -1 && rewardRow[2] != -1)
                {
                    rewardData.itemID = rewardRow[1];
                    rewardData.num = rewardRow[2];
                    rewardData.rewardType = (RewardType)rewardRow[0];
                    rewardData.roundType = RewardRoundType.Normal;
                }
                else  //不确定的随机添加
                {
                    // Weighted candidates for this slot, each with an item ID, type, weight and
                    // count range.
                    List<ExploreDataItem.RoundItem> list = dataTemp.GetRewardWeightByIndex(i);
                    if (rewardRow[1] == -1) //两个都随机,类型都是确定的
                    {
                        // 先按照权重生成道具ID
                        List<int> temp = new List<int>();
                        // Each candidate's ID is repeated Weight times. With weights 3 and 1 the
                        // pool has four entries, three of them the first item. A weight of 0 or
                        // less leaves the item out.
                        for (int j = 0; j < list.Count; j++)
                        {
                            for (int k = 0; k < list[j].Weight; k++)
                            {
                                temp.Add(list[j].ItemID);
                            }
                        }
                        temp = GameTools.RandomList<int>(temp);
                        // 随机找到一个
                        int index = GameTools.GetRandomForInt(0, temp.Count);
                        int ItemID = temp[index];
                        int dataIndex = 0;
                        // Maps the drawn ID back to its candidate to get the type and count range,
                        // taking the first entry with that ID.
                        for (int j = 0; j < list.Count; j++)
                        {
                            if (list[j].ItemID == ItemID)
                            {
                                dataIndex = j;
                                break;
                            }
                        }
                        // 生成随机数量
                        int Num = 0;
                        if (rewardRow[2]==-1)
                        {
                            Num = GameTools.GetRandomForInt(list[dataIndex].MinNum, list[dataIndex].MaxNum);
                        }
                        else
                        {
                            Num = rewardRow[2];
                        }
                       
                        rewardData.itemID = ItemID;
                        // Here the type comes from the drawn candidate, not from rewardRow[0].
                        rewardData.rewardType = (RewardType)list[dataIndex].ItemType;
                        rewardData.roundType = RewardRoundType.RoundHalf;
                        rewardData.num = Num;
                    }
                    else if (rewardRow[2] == -1) // ID固定,数量随机
                    {
                        rewardData.itemID = rewardRow[1];
                        rewardData.rewardType = (RewardType)rewardRow[0];
                        rewardData.roundType = RewardRoundType.RoundHalf;
                        int dataIndex = 0;
                        // If the fixed ID is not among the candidates, dataIndex stays 0 and the
                        // first candidate's count range is used.
                        for (int j = 0; j < list.Count; j++)
                        {
                            if (list[j].ItemID == rewardRow[1])
                            {
                                dataIndex = j;
                                break;
                            }
                        }
                        int Num = GameTools.GetRandomForInt(list[dataIndex].MinNum, list[dataIndex].MaxNum);
                        rewardData.num = Num;
                    }
                }
            }
            else  // 完全随机
            {
                // 先按照权重生成道具ID
                List<ExploreDataItem.RoundItem> temp = new List<ExploreDataItem.RoundItem>();
                // Builds the same kind of weighted pool as above, from the exploration-wide
                // weights instead of a per-slot list.
                for (int j = 0; j < DataTemp.ListRoundRewardWeight.Count; j++)
                {
                    for (int k = 0; k < DataTemp.ListRoundRewardWeight[j].Weight; k++)
                    {
                        temp.Add(DataTemp.ListRoundRewardWeight[j]);
                    }
                }

                temp = GameTools.RandomList<ExploreDataItem.RoundItem>(temp);
                // 随机找到一个
                int index = GameTools.GetRandomForInt(0, temp.Count);
                ExploreDataItem.RoundItem itemData = temp[index];
                int Num = GameTools.GetRandomForInt(itemData.MinNum, itemData.MaxNum);
           
                rewardData.itemID = itemData.ItemID;
                rewardData.num = Num;
                rewardData.rewardType = (RewardType)itemData.ItemType;
                rewardData.roundType = RewardRoundType.Round;
            }
            listRewardItem.Add(rewardData);
        }
    }
    #region 保存和读取

    public string GetSaveStr()
    {
        // Layout is 'id,time,start,reward&reward&', where each reward is
        // 'type_itemID_count_roundType', as in '7,300,1,1_12_5_0&'. The reward text contains no
        // commas, so ReadData's split on ',' yields exactly four parts.
        string str = DataTemp.Data.ID+",";
        string strTime = Time + ",";
        string strStar = isStart ? "1," : "0,";
        string strReward = string.Empty;
        for (int i = 0; i < listRewardItem.Count; i++)
        {
            string strTemp = string.Empty;
            strTemp += (int)listRewardItem[i].rewardType + "_";
            strTemp += listRewardItem[i].itemID+ "_";
            strTemp += listRewardItem[i].num + "_";
            strTemp += (int)listRewardItem[i].roundType;
            strReward += strTemp + "&";
        }

        return str + strTime + strStar + strReward; // 格式id,时间,开关,[道具类型_道具ID_道具数量_随机类型]&
    }
    private void ReadData(string saveStr)
    {
        string[] result = saveStr.Split(',');
        // With fewer than four comma parts the object stays unfilled, with a null row and no
        // rewards.
        if (result.Length>= 4)
        {
            int id = int.Parse(result[0]);
            int time = int.Parse(result[1]);
            isStart = result[2] == "1";
            string strReward = result[3];
            string[] data = strReward.Split('&');
            for (int i = 0; i < data.Length; i++)
            {
                // The trailing '&' leaves an empty last piece, which is skipped here.
                if (!string.IsNullOrEmpty(data[i]))
                {
                    string[] data1 = data[i].Split('_');
                    RewardData rewardData = new RewardData();
                    rewardData.rewardType = (RewardType)int.Parse(data1[0]);
                    rewardData.itemID = int.Parse(data1[1]);
                    rewardData.num = int.Parse(data1[2]);
                    rewardData.roundType = (RewardRoundType)int.Parse(data1[3]);
                    listRewardItem.Add(rewardData);
                }
            }
            // The offline time comes off the saved countdown, floored at zero.
            time -= GameTools.GetOffLineTime();
            if (time<0)
            {
                time = 0;
            }
            dataTemp = Singletons<DataModuleManger>.Instance.GetDataModule<ExploreDataModule>().GetDataByID(id);
            // Assigned last and through the setter, after the row is loaded, so a countdown that
            // ran out while offline raises OnEndExplore during loading.
            Time = time;
        }
      
    }
    #endregion
    public enum RewardRoundType
    {
        /// <summary>
        /// Normal marks a fully configured reward, RoundHalf one with a random ID or count, and
        /// Round one drawn entirely from the general weights.
        /// </summary>
        Normal,RoundHalf,Round,
    }


    public class RewardData
    {
        public int itemID;
        public RewardType rewardType;
        public int num;
        public RewardRoundType roundType;
    }


}
