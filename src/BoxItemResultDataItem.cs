/*
 * Wraps one box-result row, casting its BoxType integer to a GradeType and parsing its BoxInfo
 * text into integer pairs in ListResult.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class BoxItemResultDataItem : DataItemBase
{
    private BoxItemResult_Item data;
    private GradeType boxType;
    public List<int[]> ListResult = new List<int[]>();

	public BoxItemResultDataItem(BoxItemResult_Item data)
	{
	    this.data = data;
	    // BoxInfo is a ';'-separated list of "a,b" pairs, and empty parts are skipped: "3,10;5,2;"
	    // yields {3,10} and {5,2}. A part with fewer than two numbers makes indexing or int.Parse
	    // throw.
	    string[] strArray = data.BoxInfo.Split(';');
	    boxType = (GradeType) data.BoxType;
	    for (int i = 0; i < strArray.Length; i++)
	    {
	        if (!string.IsNullOrEmpty(strArray[i]))
	        {
	            string[] str_0 = strArray[i].Split(',');
	            int[] temp = new int[2];
                temp[0] = int.Parse(str_0[0]);
                temp[1] = int.Parse(str_0[1]);
                ListResult.Add(temp);
	        }
	    }
	}


    public BoxItemResult_Item Data
    {
        get { return data; }
    }
    public GradeType BoxType
    {
        get { return boxType; }
    }
}
