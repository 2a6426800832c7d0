/*
 * Runs daily sign-in over the saved sign record and the bonus table. A day is the whole number of
 * days since 1970 as reported by TimeHelp. Signing is allowed only after server time has synced
 * and when the last sign day is not today. TrySign records a sign when today is later than the
 * last sign day. GetCurSignWeek derives the cycle slot from the total sign count. GetSignBonus
 * pays the bonus for a slot, preferring an unclaimed first-week bonus and then marking it claimed.
 */
using System.Linq;
using UnityEngine;

namespace Sign
{
  public class SignCtrl : BaseCtrl<SignCtrl>
  {
    public SignDataRecord signRecord
    {
      get { return Singleton<LocalDataCtrl>.Instance._SignRecord; }
    }

    public SignBonusConfigs signBonusConfig
    {
      get { return Singleton<LocalConfigsCtrl>.Instance._SignBonusConfig; }
    }

    protected override void Initialize()
    {
    }

    protected override void OnGameStart()
    {
    }

    private int GetTodayDays()
    {
      // Uses only the Days part of the span, so any time within the same calendar day gives the
      // same number.
      return TimeHelp.GetTimeSpanFrom1970Ticks(TimeHelp.NowDateTime).Days;
    }

    public SignBonusConfig FindConfigByWeekIndex(int week)
    {
      return signBonusConfig.GetConfigByWeek(week);
    }

    public bool CanSign()
    {
      // Until server time syncs, signing is reported as unavailable.
      if (!TimeHelp.Instance.IsServerTimeSynced)
      {
        return false;
      }

      // CheckSign runs first, so a last sign day set in the future is repaired before HasSign
      // compares it with today.
      CheckSign();
      return !HasSign();
    }

    private void CheckSign()
    {
      int lastSignStampDay = signRecord.GetLastSignStampDay();
      int today = this.GetTodayDays();
      // The last sign day being ahead of today means the clock went back, so the record is
      // repaired and saved at once.
      if (today < lastSignStampDay)
      {
        // 特殊情况时间重置则自动清空
        signRecord.FixLastSignRecord();
        signRecord.Save();
      }
    }

    public bool HasSign()
    {
      int lastSignStampDay = signRecord.GetLastSignStampDay();
      int today = GetTodayDays();
      if (today == lastSignStampDay)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Checks every recorded sign day, not only the most recent one.
    /// </summary>
    public bool HasSign(int stampDay)
    {
      foreach (SignData data in signRecord._SignData)
      {
        if (stampDay == data.Days)
        {
          return true;
        }
      }

      return false;
    }

    public bool TrySign()
    {
      int lastSignStampDay = signRecord.GetLastSignStampDay();
      int today = this.GetTodayDays();
      // A future last sign day is logged and treated as today, so this call records nothing and
      // returns false.
      if (lastSignStampDay > today)
      {
        Debug.LogError(string.Format("签到日期异常 lastDay={0},nowDays={1},timestamp = {2}", lastSignStampDay, today,
          TimeHelp.NowTimeStampTicks));
        lastSignStampDay = today;
      }

      if (today > lastSignStampDay)
      {
        SignNow();
        return true;
      }

      return false;
    }

    private void SignNow()
    {
      signRecord.AddSignDataNow();
    }

    //The signing calculation 
    //Take the count remainder as the current subscript
    public int GetCurSignWeek()
    {
      // The slot cycles from 0 to 6; for example, 9 signs give slot 2.
      return signRecord._SignData.Count % 7;
    }

    public int GetTotalSign()
    {
      return signRecord._SignData.Count;
    }

    public bool HasFirstWeekBonus(int week)
    {
      SignBonusConfig bonus = FindConfigByWeekIndex(week);
      if (bonus == null)
      {
        return false;
      }

      if (!bonus.FirstWeekBonusIsConfiged())
      {
        return false;
      }

      if (HasGetFirstWeekBonus(week))
      {
        return false;
      }

      return true;
    }

    public bool HasGetFirstWeekBonus(int week)
    {
      // SingleOrDefault throws if two award entries share the same week.
      FirstWeekAwardData temp = signRecord._FirstWeekAwardData.SingleOrDefault(x => x._Week == week);
      if (temp != null && temp._HasGetFirstWeekBonus)
        return true;
      return false;
    }

    public void GetSignBonus(bool isDouble, int dayWeek)
    {
      SignBonusConfig bonus = FindConfigByWeekIndex(dayWeek);

      string bonusType;
      string bonusValue;
      bool setFirstWeekStamp = false;
      // An unclaimed, configured first-week bonus replaces the regular bonus for this payout only.
      if (bonus.FirstWeekBonusIsConfiged() && !HasGetFirstWeekBonus(dayWeek))
      {
        bonusType = bonus.FirstWeekBonusType;
        bonusValue = bonus.FirstWeekBonusValue;
        setFirstWeekStamp = true;
      }
      else
      {
        bonusType = bonus.BonusType;
        bonusValue = bonus.BonusValue;
      }

      // The reward is paid before the first-week bonus is marked as claimed.
      GetBonus(bonusType, bonusValue, isDouble);


      if (setFirstWeekStamp)
      {
        signRecord.GetFirstWeekAward(dayWeek);
      }
    }

    private void GetBonus(string bonusType, string bonusValue, bool isDouble)
    {
      int addValue = bonusValue.ToInt(0);
      if (isDouble)
      {
        // A doubled payout uses twice the parsed amount, for example "5" becomes 10.
        addValue *= 2;
      }

      var messageBuilder = new System.Text.StringBuilder();
      // An unrecognised bonus type matches no case and grants nothing.
      switch (bonusType)
      {
        case SignBonusConfig.BonutTypeHP:
        {
          Singleton<PlayerDataCtrl>.Instance.AppendHp(addValue, true);
          messageBuilder.Append(string.Format("[{0}] +{1}", Emoji.EmojiID.HeartPoint, bonusValue));
          break;
        }
        case SignBonusConfig.BonutTypeStar:
        {
          Singleton<PlayerDataCtrl>.Instance.AppendStarPoint(addValue, true);
          messageBuilder.Append(string.Format("[{0}] +{1}", Emoji.EmojiID.StarPoint, bonusValue));
          break;
        }
        case SignBonusConfig.BonutTypeKey:
        {
          Singleton<PlayerDataCtrl>.Instance.AddKey(addValue, true);
          messageBuilder.Append(string.Format("[{0}] +{1}", Emoji.EmojiID.Key, bonusValue));
          break;
        }
      }
    }
  }
}
