using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// One paid pack and the rewards it gives.
/// </summary>
public class ShopConfigDataItem : DataItemBase
{
    private ShopConfig_Item data;

    public List<RewardData> listReward = new List<RewardData>();

    // Constructor
    public ShopConfigDataItem(ShopConfig_Item data)
    {
        this.data = data;
        // Reward is "rewardType,itemId,num,height" entries joined by ';'. Empty pieces are
        // skipped.
        string[] strArray = data.Reward.Split(';');
        for (int i = 0; i < strArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(strArray[i]))
            {
                string[] str_0 = strArray[i].Split(',');
                RewardData reward = new RewardData();
                reward.rewardType = (RewardType)int.Parse(str_0[0]);
                reward.itemId = int.Parse(str_0[1]);
                reward.num = int.Parse(str_0[2]);
                reward.height = float.Parse(str_0[3]);
                listReward.Add(reward);
            }
        }
    }

    public ShopConfig_Item Data
    {
        get { return data; }
    }

    /// <summary>
    /// One reward of a pack; height is its row height in GiftInfoView.
    /// </summary>
    public class RewardData
    {
        public RewardType rewardType;
        public int itemId;
        public int num;
        public float height;
    }
}
