namespace LocalModels.Bean
{
    /// <summary>
    /// One income boost item; Time is seconds, -10 is permanent. Row of Resources/Config/StrengthenItem_Item.json.
    /// </summary>
    public class StrengthenItem_Item
    {
        public int ID;
        public string Icon;
        public string Name;
        public int Multiple;
        public int Time;
    }
}
