/*
 * Holds the daily sign-in bonus table. Entries are found by a Day string, and each can carry an
 * optional one-time first-week bonus.
 */
using System.Linq;
using UnityEngine;

namespace Sign
{
  public class SignBonusConfigs
  {
    public SignBonusConfig[] signBonusConfigs;

    public SignBonusConfig GetConfigByWeek(int weekDay)
    {
      //因为这是默认的签到,所以按周的配置
      //但是当前逻辑是到了长度时继续签到沿用之前的状态
      weekDay = Mathf.Clamp(weekDay, 0, signBonusConfigs.Length);

      string dayStr = weekDay.ToString();
      // The search uses SingleOrDefault, so two entries with the same Day make it throw.
      var find = signBonusConfigs.SingleOrDefault(x => x.Day == dayStr);
      if (find == null)
      {
        Debug.LogError("GetSignConfig Fail " + dayStr);
      }

      return find;
    }
  }

  [System.Serializable]
  public class SignBonusConfig
  {
    public const string BonutTypeHP = "HeartPoint";
    public const string BonutTypeStar = "StarPoint";
    public const string BonutTypeKey = "Key";

    public string Day;
    public string BonusType;
    public string BonusValue;
    //特殊的周奖励类型,需要配置两个东西
    public string FirstWeekBonusType;
    public string FirstWeekBonusValue;

    public string BonusCharacterID;


    /// <summary>
    /// A first-week bonus counts only when a type is set and its value is neither empty nor "0".
    /// </summary>
    public bool FirstWeekBonusIsConfiged()
    {
      if (string.IsNullOrEmpty(FirstWeekBonusType))
        return false;
      if (string.IsNullOrEmpty(FirstWeekBonusValue) || FirstWeekBonusValue == "0")
        return false;
      return true;
    }
  }
}
