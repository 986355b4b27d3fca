namespace LocalModels.Bean
{
    /// <summary>
    /// One possible box result of a grade: "cardID,count;...". Row of Resources/Config/BoxItemResult_Item.json.
    /// </summary>
    public class BoxItemResult_Item
    {
        public int ID;
        public int BoxType;
        public string BoxInfo;
    }
}
