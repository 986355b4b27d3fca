namespace LocalModels.Bean
{
    /// <summary>
    /// One store price point. Row of Resources/Config/ShopPoint_Item.json.
    /// </summary>
    public class ShopPoint_Item
    {
        public int ID;
        public string PriceName;
    }
}
