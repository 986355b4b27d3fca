namespace LocalModels.Bean
{
    /// <summary>
    /// One paid pack; Reward is "rewardType,itemId,num,height;...". Row of Resources/Config/ShopConfig_Item.json.
    /// </summary>
    public class ShopConfig_Item
    {
        public int ID;
        public string PicBg;
        public string PicBg2;
        public string PicTop;
        public string PicHaveBg;
        public int pointID;
        public string Reward;
    }
}
