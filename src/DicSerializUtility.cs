/*
 * Converts a list of records into a dictionary keyed by an ID that a caller-supplied delegate
 * reads from each record, and converts a dictionary back into a list. Both methods always assign a
 * new collection to the out parameter, so a null input gives an empty result rather than null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// T_Type 数据、 T_ID 数据索引ID
public class DicSerializUtility<T_Type, T_ID>
{
    public delegate T_ID GetIDHandler(T_Type t);

    /// <summary>
    /// 将List<T_Type>改为字典 
    /// </summary>
    /// <param name="list">需要转换的数据</param>
    /// <param name="dic">输出的字典结果</param>
    /// <param name="getID">获取数据ID的方法</param>
    public static void List2Dic(List<T_Type> list, out Dictionary<T_ID, T_Type> dic, GetIDHandler getID)
    {
        int iLength = 0;
        dic = new Dictionary<T_ID, T_Type>();
        if (null == list)
        {
            Debug.LogError("Convert Fail:转换List时遇到null数据");
            return;
        }

        T_Type temp = default(T_Type);
        T_ID key = default(T_ID);

        iLength = list.Count;

        for (int i = 0; i < iLength; ++i)
        {
            temp = list[i];

            key = getID(temp);

            // This check can only fire when T_ID is a reference or nullable type; such records are
            // logged and left out.
            if (key == null)
            {
                Debug.LogError(string.Format("Convert Error:转换List时填写了nullID ,ID = {0}", key));
                continue;
            }

            // The first record for an ID wins: for IDs 3, 5, 3 the result holds the records at
            // index 0 and 1, and the third is logged and dropped.
            if (dic.ContainsKey(key))
            {
                Debug.LogError(string.Format("Convert Warning:转换List时遇到重复数据 ,ID = {0}", key));
                continue;
            }

            dic.Add(key, temp);
        }
    }

    /// <summary>
    /// 将字典转换成List
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="list"></param>
    public static void Dic2List(Dictionary<T_ID, T_Type> dic, out List<T_Type> list)
    {
        list = new List<T_Type>();
        if (null == dic)
        {
            Debug.LogError("Convert Fail:转换Dic时遇到null数据");
            return;
        }

        // The list follows the dictionary's enumeration order and keeps only the values, so the
        // IDs are lost.
        foreach (KeyValuePair<T_ID, T_Type> item in dic)
        {
            list.Add(item.Value);
        }
    }
}
