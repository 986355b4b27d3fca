namespace LocalModels.Bean
{
    /// <summary>
    /// One expedition and its reward rules. Row of Resources/Config/Explore_Item.json.
    /// </summary>
    public class Explore_Item
    {
        public int ID;
        public int Level;
        public int LevelWeight;
        public int RewardCount;
        public int Time;
        public string RewardItem;
        public string RewardWeight;
        public string RoundRewardWeight;
    }
}
