namespace LocalModels.Bean
{
    /// <summary>
    /// One plain item (science coins). Row of Resources/Config/Item_Item.json.
    /// </summary>
    public class Item_Item
    {
        public int ID;
        public string Icon;
        public string Name;
    }
}
