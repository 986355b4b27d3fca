/*
 * Wraps one explore row, casting Level to a GradeType and parsing three text columns into lists
 * that rewards are drawn from. RewardItem yields fixed integer triples, RewardWeight yields groups
 * of weighted entries, and RoundRewardWeight yields one flat list of weighted entries.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class ExploreDataItem : DataItemBase
{
    /// <summary>
    /// One weighted entry whose five integers are read in the order type, ID, weight, minimum,
    /// maximum from a comma-separated part.
    /// </summary>
    public struct RoundItem
    {
        public int ItemType { get; set; }
        public int ItemID { get; set; }
        public int Weight { get; set; }
        public int MinNum { get; set; }
        public int MaxNum { get; set; }
    }

    private Explore_Item data;
    private GradeType gradeType;

    public List<int[]> ListRewardItem = new List<int[]>();

    public List<RoundItem> ListRoundRewardWeight = new List<RoundItem>();
    /// <summary>
    /// One inner list for each non-empty '|'-separated group of RewardWeight.
    /// </summary>
    public List<List<RoundItem>> ListRewardWeight = new List<List<RoundItem>>();
    
    

	public ExploreDataItem(Explore_Item data)
	{
	    this.data = data;
	    gradeType =(GradeType) data.Level;

	    // RewardItem is '|'-separated triples such as "1,2,3|4,5,6". Empty parts are skipped, and
	    // each remaining part needs at least three numbers or parsing throws.
	    string[]strArray= data.RewardItem.Split('|');
	    for (int i = 0; i < strArray.Length; i++)
	    {
	        if (!string.IsNullOrEmpty(strArray[i]))
	        {
	            string[] str_0 = strArray[i].Split(',');
                int[] temp = new int[3];
                temp[0] = int.Parse(str_0[0]);
                temp[1] = int.Parse(str_0[1]);
                temp[2] = int.Parse(str_0[2]);
                ListRewardItem.Add(temp);
	        }
	    }


        // RewardWeight uses '|' between groups and ';' between entries. For example,
        // "1,2,10,1,3;1,5,20,2,4|2,7,5,1,1" gives a group of two entries and a group of one.
        string[]strArray_1 = data.RewardWeight.Split('|');
        for (int i = 0; i < strArray_1.Length; i++)
        {
            if (!string.IsNullOrEmpty(strArray_1[i]))
            {
                List<RoundItem> list=new List<RoundItem>();
                string[] str_0 = strArray_1[i].Split(';');
                // Entries inside a group are not filtered for emptiness, so every ';'-separated
                // part must hold five numbers.
                for (int j = 0; j < str_0.Length; j++)
                {
                    string[] str_1 = str_0[j].Split(',');
                    int itemType = int.Parse(str_1[0]);
                    int itemID = int.Parse(str_1[1]);
                    int weigth = int.Parse(str_1[2]);
                    int minNum = int.Parse(str_1[3]);
                    int maxNum = int.Parse(str_1[4]);
                    RoundItem item = new RoundItem();
                    item.ItemType = itemType;
                    item.ItemID = itemID;
                    item.Weight = weigth;
                    item.MinNum = minNum;
                    item.MaxNum = maxNum;
                    list.Add(item);
                }
                ListRewardWeight.Add(list);
            }
        }

        // RoundRewardWeight is a single ';'-separated list of five-number entries, and empty parts
        // are skipped.
        string[] strArray_2 = data.RoundRewardWeight.Split(';');
        for (int i = 0; i < strArray_2.Length; i++)
        {
            if (!string.IsNullOrEmpty(strArray_2[i]))
            {
                string[] str_0 = strArray_2[i].Split(',');
                int itemType = int.Parse(str_0[0]);
                int itemID = int.Parse(str_0[1]);
                int weigth = int.Parse(str_0[2]);
                int minNum = int.Parse(str_0[3]);
                int maxNum = int.Parse(str_0[4]);
                RoundItem item = new RoundItem();
                item.ItemType = itemType;
                item.ItemID = itemID;
                item.Weight = weigth;
                item.MinNum = minNum;
                item.MaxNum = maxNum;
                ListRoundRewardWeight.Add(item);
            }
        }

	}

    public Explore_Item Data
    {
        get { return data; }
    }
    public GradeType GradeType
    {
        get { return gradeType; }
    }
    /// <summary>
    /// Finds a group by its position in RewardWeight. Returns null past the end, and the index
    /// must not be negative.
    /// </summary>
    public List<RoundItem> GetRewardWeightByIndex(int index)
    {
        if (index < ListRewardWeight.Count)
        {
            return ListRewardWeight[index];
        }

        return null;
    }
}
