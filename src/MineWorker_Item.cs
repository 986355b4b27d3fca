namespace LocalModels.Bean
{
    /// <summary>
    /// One miner level. Row of Resources/Config/MineWorker_Item.json.
    /// </summary>
    public class MineWorker_Item
    {
        public int Level;
        public int Diamond;
        public string WorkerAbility;
        public string LevelUpSpend;
        public float MoveSpeed;
        public int WorkerCount;
    }
}
