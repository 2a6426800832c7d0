/*
 * Converts between a list and a dictionary keyed by a caller-supplied ID function.
 */
using System.Collections.Generic;
using UnityEngine;

public class Utility_DicSerializ<T_Type,T_ID>
{
    public delegate T_ID GetIDHandler(T_Type t);
    /// <summary>
    /// 将list转换成dictionary需要调用此方法
    /// </summary>
    public static void List2Dic(List<T_Type> list,out Dictionary<T_ID,T_Type> dic, GetIDHandler getID)
    {
        // The output is always assigned, so a null list yields an empty dictionary.
        dic = new Dictionary<T_ID, T_Type>();

        if (list == null)
        {
            Debug.LogError("Convert Fail:转换List时遇到null数据");
            return;
        }
        T_Type temp = default(T_Type);
        T_ID t_Id = default(T_ID);
        for (int i = 0, length = list.Count; i < length; i++)
        {
            temp = list[i];
            t_Id = getID(temp);

            // A null ID is logged and skipped; for a duplicate ID the first item is kept.
            if (t_Id == null)
            {
                Debug.LogError(string.Format("Convert Error:转换List时填写了nullID ,ID = {0}", t_Id));
            }
            else if (dic.ContainsKey(t_Id))
            {
                Debug.LogError(string.Format("Convert Warning:转换List时遇到重复数据 ,ID = {0}", t_Id));
            }
            else
            {
                dic.Add(t_Id, temp);
            }
        }
    }

    #region 将dictionary转换List的方法
	/// <summary>
	/// Copies only the values; the order follows dictionary enumeration, and a null dictionary
	/// gives an empty list.
	/// </summary>
	public static void Dic2List(Dictionary<T_ID, T_Type> dic, out List<T_Type> list)
	{
        list = new List<T_Type>();

        if (dic == null)
        {
            Debug.LogError("Convert Fail:转换Dic时遇到null数据");
            return;
        }

        foreach (KeyValuePair<T_ID, T_Type> pair in dic)
        {
            list.Add(pair.Value);
        }
    }
    #endregion
}
