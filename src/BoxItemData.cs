/*
 * Loads every box table row into a BoxItemDataItem, keeps them in table order and finds one by a
 * linear ID scan that returns null when nothing matches. At construction each item parses two text
 * fields. The box contents go into listData and the displayed description into listDes, both as
 * BoxData entries of probability, grade and count.
 */
using LocalModels.Bean;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 掉落物数据
/// </summary>
public class BoxItemDataModule : DataModuleBase
{
    IList<BoxItem_Item> list;
    public List<BoxItemDataItem> listData = new List<BoxItemDataItem>();
    public BoxItemDataModule() : base()
    {
        list = Singletons<DataModuleManger>.Instance.localModelManager.GetBoxItem_ItemModelInstance().GetAllElements();
        for (int i = 0; i < list.Count; i++)
        {
            BoxItemDataItem temp = new BoxItemDataItem(list[i]);
            listData.Add(temp);
        }
    }

    /// <summary>
    /// 根据对应的id获取对应的宝箱
    /// </summary>
    public BoxItemDataItem GetDataByID(int id)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].Data.ID == id)
            {
                return listData[i];
            }

        }
        return null;
    }
}
/// <summary>
/// 掉落物数据
/// </summary>
public class BoxItemDataItem : DataItemBase
{
    BoxItem_Item data;
    GradeType boxType;
    public List<BoxData> listData = new List<BoxData>();
    public List<BoxData> listDes = new List<BoxData>();
    public BoxItemDataItem(BoxItem_Item data) : base()
    {
        this.data = data;
        boxType = (GradeType)data.BoxType;
        GetData();
    }

    public BoxItem_Item Data
    {
        get
        {
            return data;
        }
    }

    public GradeType BoxType
    {
        get
        {
            return boxType;
        }
    }

    /// <summary>
    /// 生成概率
    /// </summary>
    private void GetData()
    {
        // Both fields use the form 'probability,grade,count' with entries joined by ';', so
        // '0.5,1,2;0.5,2,1' gives two entries. Entries without exactly three parts are skipped,
        // including the empty piece after a trailing ';'. A malformed number throws instead.
        string[] array1 = Data.BoxInfo.Split(';');
        string[] array2 = null;
        for (int i = 0; i < array1.Length; i++)
        {
            array2 = array1[i].Split(',');
            if (array2.Length == 3)
            {
                // float.Parse follows the current culture, so the decimal separator in the table
                // must match it.
                float probability = float.Parse(array2[0]);
                GradeType cardType = (GradeType)int.Parse(array2[1]);
                int num = int.Parse(array2[2]);
                BoxData boxData = new BoxData(probability, cardType, num);
                listData.Add(boxData);
            }
        }

        // 生成描述
        string[] des1 = Data.BoxDes.Split(';');
        // Parsed exactly like BoxInfo but kept in its own list, so the shown text comes from a
        // separate column from the contents.
        string[] des2 = null;
        for (int i = 0; i < des1.Length; i++)
        {
            des2 = des1[i].Split(',');
            if (des2.Length == 3)
            {
                float probability = float.Parse(des2[0]);
                GradeType cardType = (GradeType)int.Parse(des2[1]);
                int num = int.Parse(des2[2]);
                BoxData boxData = new BoxData(probability, cardType, num);
                listDes.Add(boxData);
            }
        }
    }
    public class BoxData
    {
        public float probability;
        public GradeType cardType;
        public int num;
        public BoxData(float probability, GradeType cardType, int num)
        {
            this.probability = probability;
            this.cardType = cardType;
            this.num = num;
        }
    }
}
