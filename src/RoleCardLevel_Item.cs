namespace LocalModels.Bean
{
    /// <summary>
    /// One level of a role card; Count copies lead to the next level. Row of Resources/Config/RoleCardLevel_Item.json.
    /// </summary>
    public class RoleCardLevel_Item
    {
        public int CardID;
        public int Level;
        public int Count;
        public float AdditionValue;
        public int SkillType;
        public int IsAdditional;
        public int AdditionalRound;
        public float AdditionalAdditionalValue;
    }
}
