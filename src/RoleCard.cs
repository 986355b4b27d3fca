/*
 * Tracks one role card's level and progress count. Level only accepts levels that have a level
 * table row, and it refreshes MaxNum from that row's Count. Setting NowNum carries any overflow
 * into further levels until the count fits or the top level is reached. The save string stores the
 * raw fields, and ReadData writes them back without going through the setters.
 */
using LocalModels.Bean;
using System;
using UnityEngine;

public class RoleCard  {
    private RoleCardDataItem dataTemp;
    private int nowNum;
    private int maxNum;
    private int level;
    private bool isUse;
    public RoleCard(RoleCardDataItem temp)
    {
        dataTemp = temp;
        // Through the setter, so MaxNum is the first level's count.
        Level = 0;
        isUse = false;
    }
    public RoleCard(string saveStr)
    {
        ReadData(saveStr);
    }

    public RoleCardLevelDataItem LevelDataTemp
    {
        get
        {
            return Singletons<DataModuleManger>.Instance.GetDataModule<RoleCardLevelDataModule>().GetDataByLevel(dataTemp.Data.ID,level);
        }
    }

    public RoleCardLevelDataItem NextLevelDataTemp
    {
        get
        {
            return Singletons<DataModuleManger>.Instance.GetDataModule<RoleCardLevelDataModule>().GetDataByLevel(dataTemp.Data.ID,level+1);
        }
    }

    public RoleCardLevelDataItem GetLevelDataTemp(int level)
    {
        return Singletons<DataModuleManger>.Instance.GetDataModule<RoleCardLevelDataModule>().GetDataByLevel(dataTemp.Data.ID,level);
    }

    public RoleCardDataItem DataTemp
    {
        get
        {
            return dataTemp;
        }
    }

    /// <summary>
    /// 当前次数
    /// </summary>
    public int NowNum
    {
        get
        {
            return nowNum;
        }

        set
        {
            nowNum = value;
            AddNum();
        }
    }

    /// <summary>
    /// 增加当前次数
    /// </summary>
    private void AddNum()
    {
        // 如果满了,判断下一级存不存在
        if (nowNum >= MaxNum)
        {
            // 如果存在,减去最大次数,加一级
            if (NextLevelDataTemp!=null)
            {
                // Example: at level 0 with MaxNum 5 and a level 1 Count of 10, setting NowNum to
                // 17 leaves 12 and moves to level 1 with MaxNum 10, then recurses. If level 2 has
                // no row, NowNum is capped at 10.
                nowNum -= MaxNum;
                Level += 1;
                AddNum();
            }
            else // 如果不存在,设置为最大等级的最大次数
            {
                nowNum = MaxNum;
            }
        }
    }

    /// <summary>
    /// 最大可执行次数
    /// </summary>
    public int MaxNum
    {
        get
        {
            return maxNum;
        }

        set
        {
            maxNum = value;
        }
    }



    /// <summary>
    /// 等级
    /// </summary>
    public int Level
    {
        get
        {
            return level;
        }

        set
        {
            // An unknown level is ignored silently, keeping the current level and MaxNum.
            if (GetLevelDataTemp(value) != null)
            {
                level = value;
                MaxNum = LevelDataTemp.Data.Count;
            }
        }
    }


    public bool IsUse
    {
        get
        {
            return isUse;
        }

        set
        {
            isUse = value;
        }
    }

    #region 保存和读取

    public string GetSaveStr()
    {
        // Layout is 'id;now;max;level;use|', as in '3;4;10;1;1|'.
        string strId = DataTemp.Data.ID + ";";
        string strNowNum = NowNum + ";";
        string strMaxNum = MaxNum + ";";
        string strLevel = Level + ";";
        string strIsUse = isUse?"1":"0";
        return strId + strNowNum + strMaxNum + strLevel + strIsUse+"|";
    }

    public void ReadData(string saveStr)
    {
        string[] strArray = saveStr.Split(';');
        // A string with fewer than five parts leaves the card unfilled.
        if (strArray.Length>=5)
        {
            string strId = strArray[0];
            string strNowNum = strArray[1];
            string strMaxNum = strArray[2];
            string strLevel = strArray[3];
            string strIsUse = strArray[4];
            // Fields are set directly, so loading runs no level-up or carry and MaxNum keeps its
            // saved value.
            dataTemp = Singletons<DataModuleManger>.Instance.GetDataModule<RoleCardDataModule>().GetDataByID(int.Parse(strId));
            nowNum = int.Parse(strNowNum);
            maxNum = int.Parse(strMaxNum);
            level = int.Parse(strLevel);
            isUse = strIsUse == "1";
        }
    }
    #endregion
}
