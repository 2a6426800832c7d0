/*
 * Stores the player's sign-in history and first-week reward claims as local save data. Each
 * sign-in is a timestamp turned into a day number counted from 1970 in local time. OnReset sorts
 * the list by timestamp so the last entry is the latest, which GetLastSignStampDay and
 * GetCotinuesDay rely on. AddSignDataNow saves at once, while FixLastSignRecord and
 * GetFirstWeekAward only change the in-memory lists.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Sign
{
    [Serializable]
    public class SignData
    {
        public int _SignTimeStampSecond;
        public int Days
        {
            get { return TimeHelp.GetTimeSpanFrom1970Ticks(TimeHelp.GetDateTimeFrom1970Ticks_Local(_SignTimeStampSecond)).Days; }
        }
    }

    [Serializable]
    public class SignDataRecord : ILocalData
    {
        public List<SignData> _SignData = new List<SignData>();
        public List<FirstWeekAwardData> _FirstWeekAwardData = new List<FirstWeekAwardData>();

        public void Save()
        {
            LocalDataManager.Save(this);
        }

        public void OnReset()
        {
            _SignData = _SignData.OrderBy(x=>x._SignTimeStampSecond).ToList();
        }

        public int GetLastSignStampDay()
        {
            if(_SignData.Count == 0)
            {
                // -1 marks that there has never been a sign-in.
                return -1;
            }

            return TimeHelp.GetTimeSpanFrom1970Ticks(TimeHelp.GetDateTimeFrom1970Ticks_Local(_SignData[_SignData.Count - 1]._SignTimeStampSecond)).Days;
        }

        public int GetCotinuesDay(bool checkLastDayContinue)
        {
            if (_SignData.Count == 0) { return 0; }

            int m_lastDay = _SignData[_SignData.Count - 1].Days;

            if(checkLastDayContinue)
            {
                // The streak survives only if the current TimeHelp day count is at most one past
                // the last sign-in day; with a last day of 102 and a current day of 104 the result
                // is 0.
                if(TimeHelp.GetTimeSpanFrom1970Ticks().Days - m_lastDay > 1)
                {
                    return 0;
                }
            }

            int m_continueDay = 1;
            // Walks backwards from the second-to-last record while each is exactly one day before
            // the one after it. Days 100, 101, 102 give 3, while a second record on day 102 stops
            // the count at 1.
            for(int i = 0; i < _SignData.Count; i++)
            {
                int next_i = _SignData.Count - 2 - i;
                if (next_i < 0) { break; }

                SignData next_signData = _SignData[next_i];

                if(next_signData.Days != m_lastDay - 1)
                {
                    break;
                }else
                {
                    m_lastDay = next_signData.Days;
                    m_continueDay++;
                }
            }

            return m_continueDay;
        }
        public void AddSignDataNow()
        {
            _SignData.Add(new SignData { _SignTimeStampSecond = TimeHelp.NowTimeStampTicks });
            Save();
        }
        /// <summary>
        /// 如果最近登录了没有修改过签到时间，则修改一部分时间
        /// 为了防止玩家通过修改手机时间达到领取不同天奖励的目的
        /// </summary>
        public void FixLastSignRecord()
        {
            if(_SignData.Count == 0)
            {
                return;
            }

            // Without a synced server time the record is left as it is.
            if(TimeHelp.Instance.IsServerTimeSynced)
            {
                _SignData[_SignData.Count - 1]._SignTimeStampSecond = TimeHelp.NowTimeStampTicks;
            }
        }
        public void GetFirstWeekAward(int weekDayIndex)
        {
            // Adds a new record on every call, even for a weekday index already claimed.
            _FirstWeekAwardData.Add(new FirstWeekAwardData(weekDayIndex) { _HasGetFirstWeekBonus = true});
        }
    }

    [Serializable]
    public class FirstWeekAwardData
    {
        public int _Week;
        public bool _HasGetFirstWeekBonus;

        public FirstWeekAwardData(int week)
        {
            this._Week = week;
        }
    }
}
