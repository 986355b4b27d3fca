namespace LocalModels.Bean
{
    /// <summary>
    /// One diamond shop row of a ShopType section. Row of Resources/Config/Shop_Item.json.
    /// </summary>
    public class Shop_Item
    {
        public int ID;
        public int ShopType;
        public int ItemID;
        public int DiamondPrice;
    }
}
