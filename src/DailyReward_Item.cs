namespace LocalModels.Bean
{
    /// <summary>
    /// The reward of one login day. Row of Resources/Config/DailyReward_Item.json.
    /// </summary>
    public class DailyReward_Item
    {
        public int Day;
        public int RewardType;
        public int Num;
        public int RewardItemID;
        public string Icon;
        public string BottomImage;
    }
}
