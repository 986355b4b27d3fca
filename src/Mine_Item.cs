namespace LocalModels.Bean
{
    /// <summary>
    /// One mine (farm) of the map. Row of Resources/Config/Mine_Item.json.
    /// </summary>
    public class Mine_Item
    {
        public int ID;
        public string Name;
        public string UnlockValue;
        public int UnlockCurrency;
        public int UseCurrency;
        public string NormalMineLevelUpSpend;
        public string NormalWarehouseWorkerLevelUpSpend;
        public string NormalElevatorWorkerUpSpend;
        public int MineLayer;
    }
}
