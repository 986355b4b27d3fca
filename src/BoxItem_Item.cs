namespace LocalModels.Bean
{
    /// <summary>
    /// One card box; BoxInfo and BoxDes are "probability,grade,num;...". Row of Resources/Config/BoxItem_Item.json.
    /// </summary>
    public class BoxItem_Item
    {
        public int ID;
        public int BoxType;
        public string BoxInfo;
        public string BoxDes;
        public string Icon;
        public string Name;
    }
}
