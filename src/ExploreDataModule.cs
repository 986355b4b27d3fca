/*
 * Groups explore rows by grade and keeps one weight per grade, then draws rows at random.
 * GetRoundList picks a grade with probability proportional to its weight, then picks a row within
 * that grade uniformly. GetDataByID and GetGuideList look rows up by ID across all grades.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class ExploreDataModule : DataModuleBase
{
    private IList<Explore_Item> list;

    public Dictionary<GradeType,List<ExploreDataItem>> dicData = new Dictionary<GradeType, List<ExploreDataItem>>();

    private Dictionary < GradeType,int> dicWeight = new Dictionary<GradeType, int>();
    // Constructor
    public ExploreDataModule()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetExplore_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            ExploreDataItem data = new ExploreDataItem(list[i]);
            if (!dicData.ContainsKey(data.GradeType))
            {
                dicData[data.GradeType] = new List<ExploreDataItem>();
            }
            dicData[data.GradeType].Add(data);

            // Each row overwrites its grade's weight, so the last row of a grade decides that
            // grade's weight.
            dicWeight[data.GradeType] = data.Data.LevelWeight;

        }
    }

    #region Get
    public ExploreDataItem GetDataByID(int id)
    {
        // Scans every grade's list and returns the first row with the ID. Returns null if none
        // matches.
        foreach (KeyValuePair<GradeType, List<ExploreDataItem>> pair in dicData)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                if (pair.Value[i].Data.ID == id)
                {
                    return pair.Value[i];
                }
            }
        }
        return null;
    }


    public List<ExploreDataItem> GetRoundList(int count)
    {
        List<ExploreDataItem>  list=new List<ExploreDataItem>();
        List<GradeType>gradeLevelList=new List<GradeType>();

        // The pool is rebuilt for every pick, adding each grade once per unit of weight. With
        // weights A=3 and B=1, A is drawn 3 times in 4. A grade whose weight is zero or less is
        // never picked.
        for (int i = 0; i < count; i++)
        {
            gradeLevelList.Clear();
            foreach (KeyValuePair<GradeType, int> pair in dicWeight)
            {
                for (int j = 0; j < pair.Value; j++)
                {
                    gradeLevelList.Add(pair.Key);
                }
            }

            gradeLevelList = GameTools.RandomList(gradeLevelList);

            int index = GameTools.GetRandomForInt(0, gradeLevelList.Count);
            GradeType gradeType = gradeLevelList[index];

            // Picks are independent, so the same row can appear more than once in the result.
            int rowIndex = GameTools.GetRandomForInt(0, dicData[gradeType].Count);
            list.Add(dicData[gradeType][rowIndex]);
        }

        return list;
    }

    public List<ExploreDataItem> GetGuideList()
    {
        List<ExploreDataItem> list = new List<ExploreDataItem>();

        // The list holds null if no row has ID 1.
        list.Add(GetDataByID(1));

        return list;
    }
    #endregion
}
