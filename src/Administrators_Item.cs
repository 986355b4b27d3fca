namespace LocalModels.Bean
{
    /// <summary>
    /// One manager kind: actor, skill, rank and skill figures. Row of Resources/Config/Administrators_Item.json.
    /// </summary>
    public class Administrators_Item
    {
        public int ID;
        public int ActorType;
        public int SkillType;
        public int AdminLevel;
        public float SkillValue;
        public int SkillCD;
        public int SkillTime;
        public string Icon;
        public string Name;
        public string SkillDes;
        public string SpineSkin;
    }
}
