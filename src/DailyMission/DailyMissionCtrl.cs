/*
 * Manages the daily mission set. After server time is synced, it builds a pool with one instance
 * per BaseDailyMissionInfo subclass, keyed by config ID text. It draws today's IDs when the stored
 * state reports a passed day or holds none, then turns those IDs into the executing list. Mission
 * 1001 is put first in each fresh draw and appended to a stored list that lacks it. A day change
 * during play resets every mission and redraws the list, and completion events are turned into HP
 * and star rewards, optionally doubled through a popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using Emoji;
using RedPoint;
using UnityEngine;

namespace DailyMission
{
    public class DailyMissionCtrl : BaseCtrl<DailyMissionCtrl>
    {
        /// <summary>
        /// Holds every mission class, not only today's; keyed by the config ID as a string.
        /// </summary>
        public Dictionary<string, BaseDailyMissionInfo> _DailyMissionsPool { get; private set; } = new Dictionary<string, BaseDailyMissionInfo>();

        /// <summary>
        /// Replaced by a new list on each rebuild, so code holding the old reference keeps seeing
        /// the previous set.
        /// </summary>
        public List<BaseDailyMissionInfo> _ExcutingDailyMissions { get; private set; } = new List<BaseDailyMissionInfo>();

        bool _MissionIsInited;
        public DailyMissionConfigs _DailyMissionConfigs
        {
            get
            {
                return Singleton<LocalConfigsCtrl>.Instance._DailyMissionConfigs;
            }
        }

        public DailyMissionState _DailyMissionState
        {
            get
            {
                return Singleton<LocalDataCtrl>.Instance._PlayState.DailyMissionState;
            }
        }

        public DailyMissionConfig GetConfig(int id)
        {
            string strID = id.ToString();
            // Linear search on string IDs; yields the default value when no config row matches.
            return _DailyMissionConfigs.dailyMissionConfigs.FirstOrDefault(x => x.ID == strID);
        }
        protected override void Initialize()
        {

        }


        protected override void OnGameStart()
        {
            EventCentre.AddListener<OnMissionCompleteArgs>(GameEventType.OnMissionComplete, OnMissionComplete);
            EventCentre.AddListener(GameEventType.OnPassDayInGame_NoArgs, OnPassDayInGame);
            // The random value in the key keeps coroutine keys distinct between calls.
            CoroutineManager.Instance.AddCoroutine(GetHashCode() + "IWaitServerTimeSync" + UnityEngine.Random.value, IWaitServerTimeSync());
        }

        IEnumerator IWaitServerTimeSync()
        {
            // Until the server time is synced, InitMission does not run, _MissionIsInited stays
            // false, and day-change events are ignored.
            yield return new WaitUntil(() =>
            {
                return TimeHelp.Instance.IsServerTimeSynced;
            });
            InitMission();
        }



        void InitMission()
        {
            //创建任务工具
            Utility.ReflectionHelp.CreateInherit<BaseDailyMissionInfo>((x) =>
            {
                // Dictionary.Add throws if two subclasses return the same config ID.
                _DailyMissionsPool.Add(x.GetMissionConfigID.ToString(), x);
            });



            //----存储规则
            if (CheckMissionIfReset())
            {
                ReGenerationMissionID();
            }
            //生成今日正在执行的任务
            GenNowMissionsByID();

            _MissionIsInited = true;
        }

        void OnPassDayInGame()
        {
            if (!_MissionIsInited)
            {
                return;
            }
            _DailyMissionState.LastTimeStampRecorded = TimeHelp.NowTimeStampTicks;
            // Unlike start-up, this path redraws without consulting CheckMissionIfReset.
            ReGenerationMissionID();
            GenNowMissionsByID();
        }

        #region 核心应用1

        public bool CheckMissionIfReset()
        {
            bool result = _DailyMissionState.CheckPassDay();
            // A null or empty stored list forces a reset even when no day has passed.
            if (_DailyMissionState._TodayMissionsID == null || _DailyMissionState._TodayMissionsID.Count == 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 重置任务进度和完成状态
        /// 重新生成今日任务id
        /// </summary>
        /// <returns></returns>
        public void ReGenerationMissionID()
        {
            // Clears progress for every pooled mission, not only the current ones, before new IDs
            // are drawn and saved.
            ResetAllMissions();
            _DailyMissionState._TodayMissionsID = GenNewMissionsByRandom();
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }
        /// <summary>
        /// 重置所有id对应类的完成状态为未完成
        /// </summary>
        void ResetAllMissions()
        {
            var redP = Singleton<RedPointManager>.Instance._RedPointData.Find(RedPointType.MissionComplete);
            // Every pending MissionComplete red point is marked as checked before the mission
            // states are reset.
            foreach (var mission in redP)
            {
                mission._Args._HasCheck = true;
            }

            foreach (var mission in _DailyMissionsPool.ToArray())
            {
                mission.Value.ResetLocalMissionState();
            }
        }

        /// <summary>
        /// 查找id对应的任务类
        /// </summary>
        /// <param name="missionID"></param>
        BaseDailyMissionInfo FindMissionClass(string missionID)
        {
            return _DailyMissionsPool.TryGetDicValue(missionID);
        }
        /// <summary>
        //生成新的id对应任务
        /// </summary>
        /// <returns></returns>
        List<string> GenNewMissionsByRandom()
        {
            // Candidates leave out 1001, which is added separately, and any mission whose
            // IsConditionToActive is false at this moment.
            List<KeyValuePair<string, BaseDailyMissionInfo>> _TempGenList = _DailyMissionsPool.Where(x => x.Key != "1001" && x.Value.IsConditionToActive).ToList();
            int _GenCount = 6;
            List<string> _Nmissions = new List<string>();
            _Nmissions.Add("1001");
            // Draws up to six distinct missions without replacement. Example: with four eligible
            // candidates, the loop stops early and the result is 1001 plus those four, five IDs in
            // all.
            for (int i = 0; i < _GenCount; i++)
            {
                if (_TempGenList.Count == 0)
                {
                    break;
                }
                var ran = _TempGenList[UnityEngine.Random.Range(0, _TempGenList.Count)];
                var missionClass = ran.Value;
                _TempGenList.Remove(ran);
                _Nmissions.Add(missionClass.GetMissionConfigID.ToString());
            }
            return _Nmissions;
        }

        /// <summary>
        /// 创建今日任务信息
        /// </summary>
        void GenNowMissionsByID()
        {
            GenNowMissionsByID(_DailyMissionState._TodayMissionsID);
        }

        private void GenNowMissionsByID(List<string> missionIDs)
        {
            // A null or empty list leaves the previous executing list untouched.
            if (missionIDs == null || missionIDs.Count == 0)
            {
                return;
            }

            _ExcutingDailyMissions = new List<BaseDailyMissionInfo>();
            BaseDailyMissionInfo _TempMissionInfo = null;
            if (!missionIDs.Contains("1001"))
            {
                // Appends to the stored list in place, so the added 1001 is saved with play state
                // below.
                missionIDs.Add("1001");
            }
            for (int i = 0; i < missionIDs.Count; i++)
            {
                _TempMissionInfo = FindMissionClass(missionIDs[i]);
                // IDs with no pooled class are skipped.
                if (_TempMissionInfo == null)
                {
                    continue;
                }
                _ExcutingDailyMissions.Add(_TempMissionInfo);
                // Init runs InitInfo only once, so missions kept across a day change do not
                // subscribe again.
                _TempMissionInfo.Init();
            }
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }

        /// <summary>
        /// 以ID取值
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BaseDailyMissionInfo GetMissionInfo(string id)
        {
            return _DailyMissionsPool.TryGetDicValue(id);
        }
        #endregion

        void OnMissionComplete(OnMissionCompleteArgs args)
        {
            // Reward logic sits in a callback so it can run at once or later, when the
            // double-bonus popup closes.
            Action<bool> callback = (doubleBonus) =>
             {
                 //设置奖励加成翻倍
                 int _TempBonusDoubleA = doubleBonus ? 2 : 1;
                 int _TempHP = args._Info._Config.BonusHP_Int * _TempBonusDoubleA;
                 int _TempStar = args._Info._Config.BonusStar_Int * _TempBonusDoubleA;
                 StringBuilder builder = new StringBuilder();
                 if (_TempHP > 0)
                 {
                     Singleton<PlayerDataCtrl>.Instance.AppendHp(_TempHP);
                     builder.Append($"[{EmojiID.HeartPoint}]+{_TempHP}");
                 }
                 if (_TempStar > 0)
                 {
                     Singleton<PlayerDataCtrl>.Instance.AppendStarPoint(_TempStar);
                     builder.Append($"[{EmojiID.StarPoint}]+{_TempStar}");
                 }
                 UIRoot.Instance.ShowMessageCenter(builder.ToString());
             };

            if (args._Info._Config.CanDouble_Bool)
            {
                // For doubleable missions, the reward waits for the popup to close and uses its
                // _IsDouble choice; the mission list popup is closed meanwhile.
                var pop_BonusDouble = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_MissionBonusDouble>(PopWindowName.Pop_MissionBonusDouble);
                pop_BonusDouble._MessageAD_ID = args._Info._Config.AliasID;
                pop_BonusDouble._MissionRect.SetBonus(args._Info._Config);
                pop_BonusDouble.onCloseDoOnce.AddListener(() =>
                {
                    callback(pop_BonusDouble._IsDouble);
                });
                var mp = MonoSingleton<PopWindowManager>.Instance.GetWindow<Pop_Mission>(PopWindowName.Pop_Mission);
                mp.Close();
            }
            else
            {
                callback(false);
            }
        }
    }

}
