namespace LocalModels.Bean
{
    /// <summary>
    /// One role card: worker kind, grade and skin. Row of Resources/Config/RoleCard_Item.json.
    /// </summary>
    public class RoleCard_Item
    {
        public int ID;
        public int ActorType;
        public int GradeType;
        public string Icon;
        public string SpineSkin;
        public string SpineIdle;
        public string SpineWalkForward;
        public string SpineWalkReverse;
        public string SpineWork;
    }
}
