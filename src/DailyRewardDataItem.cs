/*
 * Wraps one daily-reward row and stores whether its reward was claimed in PlayerPrefs under a key
 * built from the row's Day. The flag is loaded at construction, defaulting to false, and written
 * back on every set.
 */
using LocalModels.Bean;

public class DailyRewardDataItem : DataItemBase
{
    private DailyReward_Item data;
    private bool isReward;
    private string rewardKey=string.Empty;

    private RewardType rewardType;
	// Constructor
	public DailyRewardDataItem(DailyReward_Item data)
	{
	    this.data = data;
	    // The key depends only on Day, so two rows with the same Day share one stored flag.
	    rewardKey = "DailyRewardDataKey_isReward_"+data.Day;

        rewardType =(RewardType) data.RewardType;
        isReward = PlayerPrefsTools.GetBool(rewardKey, false);
	}

    public DailyReward_Item Data
    {
        get { return data; }
    }

    public bool IsReward
    {
        get { return isReward; }
        set
        {
            isReward = value;
            PlayerPrefsTools.SetData(rewardKey,isReward);
        }
    }

    public RewardType RewardType
    {
        get { return rewardType; }
    }
}
