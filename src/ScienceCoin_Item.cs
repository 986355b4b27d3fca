namespace LocalModels.Bean
{
    /// <summary>
    /// One level of a research node; ActionActor and ActionRound are comma lists. Row of Resources/Config/ScienceCoin_Item.json.
    /// </summary>
    public class ScienceCoin_Item
    {
        public int ID;
        public int Level;
        public string Icon;
        public string Des;
        public int Spend;
        public float ShowValue;
        public float ActionValue;
        public int PrepositionID;
        public int ActionType;
        public string ActionActor;
        public string ActionRound;
    }
}
