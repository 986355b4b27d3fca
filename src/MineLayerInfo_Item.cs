namespace LocalModels.Bean
{
    /// <summary>
    /// One mine layer (shaft): unlock, obstacle and ability factors. Row of Resources/Config/MineLayerInfo_Item.json.
    /// </summary>
    public class MineLayerInfo_Item
    {
        public int Layer;
        public string UnlockSpend;
        public string WorkerAbility;
        public string LevelUp;
        public int IsObstacle;
        public string RemoveObstaclesSpend;
        public int UnlockDiamond;
        public int RemoveObstaclesTime;
    }
}
