namespace LocalModels.Bean
{
    /// <summary>
    /// One elevator level. Row of Resources/Config/ElevatorWorker_Item.json.
    /// </summary>
    public class ElevatorWorker_Item
    {
        public int Level;
        public int Diamond;
        public string WorkerAbility;
        public string LevelUpSpend;
        public float MoveSpeed;
    }
}
