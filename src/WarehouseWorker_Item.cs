namespace LocalModels.Bean
{
    /// <summary>
    /// One warehouse level. Row of Resources/Config/WarehouseWorker_Item.json.
    /// </summary>
    public class WarehouseWorker_Item
    {
        public int Level;
        public int Diamond;
        public string WorkerAbility;
        public string LevelUpSpend;
        public float MoveSpeed;
        public int WorkerCount;
    }
}
