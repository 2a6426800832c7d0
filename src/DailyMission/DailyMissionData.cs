/*
 * Tracks daily mission progress and parses mission config fields on demand. DailyMissionState
 * keeps progress records in a dictionary keyed by mission ID, mirrored to a list for Unity
 * serialization. CheckPassDay wipes the records and today's mission list once the stamp day
 * advances, and Get creates any missing record so callers never receive null.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using HangupGame;
using System;

namespace DailyMission
{
    [System.Serializable]
    public class DailyMissionState : ISerializationCallbackReceiver
    {
        public int LastTimeStampRecorded;

        public List<DailyMissionDataBasic> _Datas;
        public Dictionary<int, DailyMissionDataBasic> _DatasDic;

        //每天任务
        public List<string> _TodayMissionsID;

        public DailyMissionState()
        {
            _Datas = new List<DailyMissionDataBasic>();
            _DatasDic = new Dictionary<int, DailyMissionDataBasic>();
            _TodayMissionsID = new List<string>();
        }

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<DailyMissionDataBasic, int>.List2Dic(_Datas, out _DatasDic, x => x.ID);
        }

        public void OnBeforeSerialize()
        {
            // _Datas is replaced from the dictionary here, so records dropped by OnPassDay also
            // leave the saved list.
            Utility_DicSerializ<DailyMissionDataBasic, int>.Dic2List(_DatasDic, out _Datas);
        }

        public bool CheckPassDay()
        {
            // Reads the stamp from the DailyMissionCtrl singleton's state rather than from this
            // instance. It resets and returns true when the current day is later, or when the
            // stamp is still 0 because no day was ever recorded.
            var oldSD = TimeHelp.GetStampDay(Singleton<DailyMissionCtrl>.Instance._DailyMissionState.LastTimeStampRecorded);
            var newSD = TimeHelp.GetStampDay(TimeHelp.NowTimeStampTicks);

            if ((newSD > oldSD) || (Singleton<DailyMissionCtrl>.Instance._DailyMissionState.LastTimeStampRecorded == 0))
            {
                OnPassDay();
                return true;
            }

            return false;
        }

        void OnPassDay()
        {
            LastTimeStampRecorded = TimeHelp.NowTimeStampTicks;
            // New collections replace the old ones, so every record from the previous day is
            // dropped; Get recreates records on demand.
            _DatasDic = new Dictionary<int, DailyMissionDataBasic>();
            _TodayMissionsID = new List<string>();
        }

        public DailyMissionDataBasic Get(int id)
        {
            DailyMissionDataBasic dailyMissionDataBasic;

            //没有找到则增加
            if (!_DatasDic.TryGetValue(id, out dailyMissionDataBasic))
            {
                // The first request for an ID, e.g. Get(1004), creates a record with that ID and
                // stores it, so later calls return the same object.
                dailyMissionDataBasic = new DailyMissionDataBasic(id);
                _DatasDic.Add(id, dailyMissionDataBasic);
            }

            return dailyMissionDataBasic;
        }

    }

    [System.Serializable]
    public class DailyMissionDataBasic : GameDataBase
    {
        public int CurrentCount;

        public bool IsComplete;

        public DailyMissionDataBasic(int missionID) : base()
        {
            ID = missionID;
        }

        /// <summary>
        /// 重置任务进度
        /// </summary>
        public void Reset()
        {
            CurrentCount = 0;
            IsComplete = false;
        }
    }

    public class DailyMissionConfigs
    {
        public List<DailyMissionConfig> dailyMissionConfigs;
    }

    [System.Serializable]
    public class DailyMissionConfig
    {
        

        public string ID;
        public string Name;
        public string AliasID;
        public string CanDouble;

        public string BonusHP;
        public string BonusStar;

        public string NeedValue;

        public bool CanDouble_Bool {
            get {
                // Any non-empty value other than "0" counts as true: "1" gives true, while "" or
                // "0" gives false.
                return !string.IsNullOrEmpty(CanDouble) && CanDouble != "0";
            }
        }

        public int BonusHP_Int {
            get {
                // int.Parse throws on null, empty or non-numeric text, so this config field must
                // hold an integer.
                return int.Parse(BonusHP);
            }
        }

        public int BonusStar_Int {
            get
            {
                return int.Parse(BonusStar);
            }
        }

        public int NeedValue_Int {
            get {
                return int.Parse(NeedValue);
            }
        }
    }
}
