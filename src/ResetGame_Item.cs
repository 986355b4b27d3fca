namespace LocalModels.Bean
{
    /// <summary>
    /// The ability multiplier after a number of mine resets, and the gold the next reset costs.
    /// Row of Resources/Config/ResetGame_Item.json.
    /// </summary>
    public class ResetGame_Item
    {
        public int ResetCount;
        public float ResetMultiple;
        public string ResetSpend;
    }
}
