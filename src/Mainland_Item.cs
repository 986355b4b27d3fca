namespace LocalModels.Bean
{
    /// <summary>
    /// One mainland and its mines ("1,2,3"). Row of Resources/Config/Mainland_Item.json.
    /// </summary>
    public class Mainland_Item
    {
        public int ID;
        public string Name;
        public string MineID;
        public string UnlockValue;
    }
}
