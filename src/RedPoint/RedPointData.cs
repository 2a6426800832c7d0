/*
 * Keeps red-point notice records grouped by notice type, each record pairing a match condition
 * with a checked flag. AddUnCheck adds a record or marks an existing match unchecked again, and
 * both Find overloads read from the same grouped dictionary. Unity cannot serialize the
 * dictionary, so OnBeforeSerialize flattens it into _RedPointDatas and OnAfterDeserialize regroups
 * that list by each condition's type. _RedPoints is not set when it is declared, so OnReset or a
 * deserialization has to run before the add and find methods are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RedPoint
{
  [System.Serializable]
  public class RedPointData : UnityEngine.ISerializationCallbackReceiver, ILocalData
  {
    /// <summary>
    /// Runtime index by notice type; it is not serialized and is always rebuilt from
    /// _RedPointDatas.
    /// </summary>
    Dictionary<RedPointType, List<RedPointDataPair>> _RedPoints;

    /// <summary>
    /// Flat copy of every record, the only form Unity saves.
    /// </summary>
    [SerializeField]
    List<RedPointDataPair> _RedPointDatas;

    public void OnReset()
    {
      _RedPoints = new Dictionary<RedPointType, List<RedPointDataPair>>();
      _RedPointDatas = new List<RedPointDataPair>();
    }

    /// <summary>
    /// 使用还未检查的
    /// </summary>
    /// <param name="checkCondition"></param>
    public void AddUnCheck(RedPointDataCheck checkCondition)
    {
      List<RedPointDataPair> temp;

      if (!_RedPoints.TryGetValue(checkCondition._Type, out temp))
      {
        temp = new List<RedPointDataPair>();
        _RedPoints[checkCondition._Type] = temp;
      }

      // A match needs both the same type and the same message, so (type A, "x") does not match
      // (type A, "y").
      var findTemp = temp.FirstOrDefault((x) => { return x._Condition.Compare(checkCondition); });
      if (findTemp == null)
      {
        // A new record gets fresh args, whose _HasCheck defaults to false, so it starts out
        // unchecked.
        temp.Add(new RedPointDataPair(checkCondition, new RedPointDataArgs()));
      }
      else
      {
        // An existing match is reused and flagged unchecked again, so repeated notices never
        // create duplicate records.
        findTemp._Args._HasCheck = false;
      }
    }

    /// <summary>
    /// 移除某条已经检查过的
    /// </summary>
    /// <param name="checkCondition"></param>
    [Obsolete("重复使用的通知暂时没有必要移除")]
    public void RemoveChecked(RedPointDataCheck checkCondition)
    {
    }

    public RedPointDataArgs Find(RedPointDataCheck chekcArgs)
    {
      // Returns null when no record matches, which callers can treat as "no record yet".
      var find = Find(chekcArgs._Type).FirstOrDefault((x) => { return x._Condition.Compare(chekcArgs); });
      return find == null ? null : find._Args;
    }

    public List<RedPointDataPair> Find(RedPointType type)
    {
      List<RedPointDataPair> temp;
      // An unknown type gets an empty list stored under it, so lookups never return null but do
      // grow the dictionary.
      if (!_RedPoints.TryGetValue(type, out temp))
      {
        temp = new List<RedPointDataPair>();
        _RedPoints[type] = temp;
      }

      return temp;
    }

    public void OnBeforeSerialize()
    {
      // Rebuilt from scratch on each save, so the list mirrors the dictionary exactly, with no
      // leftovers.
      _RedPointDatas = new List<RedPointDataPair>();
      foreach (var pair in _RedPoints)
      {
        //Key is not seriz
        foreach (var data in pair.Value)
        {
          _RedPointDatas.Add(new RedPointDataPair(data._Condition, data._Args));
        }
      }
    }

    public void OnAfterDeserialize()
    {
      _RedPoints = new Dictionary<RedPointType, List<RedPointDataPair>>();

      // The type key is not saved separately, so grouping is recovered from each condition's own
      // _Type.
      for (int i = 0, length = _RedPointDatas.Count; i < length; i++)
      {
        var condition = _RedPointDatas[i]._Condition;
        List<RedPointDataPair> temp;
        if (!_RedPoints.TryGetValue(condition._Type, out temp))
        {
          temp = new List<RedPointDataPair>();
          _RedPoints[condition._Type] = temp;
        }

        _RedPoints[condition._Type].Add(new RedPointDataPair(condition, _RedPointDatas[i]._Args));
      }
    }
  }

  [System.Serializable]
  public class RedPointDataPair
  {
    public RedPointDataCheck _Condition;
    public RedPointDataArgs _Args;

    public RedPointDataPair(RedPointDataCheck condition, RedPointDataArgs args)
    {
      this._Condition = condition;
      this._Args = args;
    }
  }

  /// <summary>
  /// 匹配的条件
  /// </summary>
  [System.Serializable]
  public class RedPointDataCheck
  {
    public RedPointType _Type;
    public string _Message;

    public RedPointDataCheck(RedPointType type, string message)
    {
      this._Type = type;
      this._Message = message;
    }

    public bool Compare(RedPointDataCheck instance)
    {
      return this._Type == instance._Type
             && this._Message == instance._Message
        ;
    }
  }

  /// <summary>
  /// 检查的参数
  /// </summary>
  [System.Serializable]
  public class RedPointDataArgs
  {
    public bool _HasCheck;
  }
}
