/*
 * Tracks teacher characters for a fixed roster of six IDs. Teachers are unlocked from cleared
 * riddle levels, and level-ups cost points and are gated by a cooldown and a global professional
 * cap. Teachers also run timed prepare rounds that store bonus points. Per-teacher state lives in
 * the saved play state, and configs come from the local configs; both are fetched on each access.
 * OnGameStart wires event listeners and a per-second tick that settles finished prepare rounds.
 * Picking up a bulb, or a prepare the player starts actively, collects the stored bonus. Unlocks
 * are queued for a popup shown later by CheckUnmakesurePop, and the time machine completes every
 * teacher's current round on an eight-hour cooldown.
 */
namespace Teacher
{
    using System.Collections.Generic;
    using DG.Tweening;
    using System;
    using Newtonsoft.Json;
    using System.Linq;
    using System.Collections.Concurrent;
    using UnityEngine;

    public class TeacherCharacterCtrl : BaseCtrl<TeacherCharacterCtrl>
    {
        /// <summary>
        /// Fixed roster used by every all-teacher loop here; GetAllActiveTeacherID returns this
        /// same array.
        /// </summary>
        public string[] _TeachersInstanceID { get; } = new string[] { "1001", "1002", "1003", "1004", "1005", "1006" };//炬穆(关底第一个助手)、迈尔(先修课程第一个助手)、荧尔俊(地窖出现)、小凯(食堂出现)、灰大人(床下探索第10个宝箱)、阿水(S2-23)

        /// <summary>
        /// _State and _Config are fetched anew on each access, so they always reflect the objects
        /// currently held by LocalDataCtrl and LocalConfigsCtrl.
        /// </summary>
        public TeacherState _State { get { return LocalDataCtrl.Instance._PlayState.TeacherState; } }
        public TeacherCharacterConfigs _Config { get { return LocalConfigsCtrl.Instance._TeacherCharacterConfigs; } }

        public int PreparePoint { get { return LocalDataCtrl.Instance._PlayerData.preparePoint; } }
        public int StarPoint { get { return LocalDataCtrl.Instance._PlayerData.starPoint; } }


        /// <summary>
        /// 解锁按钮提示: 未读的新老师解锁事件
        /// </summary>
        private Queue<string> _UncheckedNewCharacterID = new Queue<string>();

        protected override void Initialize()
        {
            // Guarantees an entry for "1001" on first run, and raises its level to at least 1 on
            // every start.
            if (_State._Dic.TryGetDicValue("1001") == null)
            {
                _State._Dic["1001"] = new TeacherCharacterData("1001", 1);
            }

            _State._Dic["1001"].Lv = Mathf.Max(1, _State._Dic["1001"].Lv);
        }

        protected override void OnGameStart()
        {
            EventCentre.AddListener<OnCompleteRiddleGameArgs>(GameEventType.OnCompleteRiddleGame, OnCompleteRiddle);
            EventCentre.AddListener<OnTeacherStartPrepareArgs>(GameEventType.OnTeacherStartPrepare, OnTeacherStartPrepare);
            EventCentre.AddListener<OnPlayerPickUpBulbArgs>(GameEventType.OnPlayerPickUpBulb, OnPickUpBulb);
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, Persecond);
            // Runs once right away, so rounds whose time has already run out are settled before
            // the first per-second tick.
            CheckPrepareBonusStateAll();
        }

        private void Persecond()
        {
            CheckPrepareBonusStateAll();
        }

        private void OnPickUpBulb(OnPlayerPickUpBulbArgs args)
        {
            // Picking up a bulb collects the teacher's whole stored bonus in one call.
            GetStorePrepareBonus(args._TeacherID);
        }

        void OnCompleteRiddle(OnCompleteRiddleGameArgs args)
        {
            bool stateChangedFlag = false;
            foreach (var item in _Config.CharacterDic) // 遍历所有老师ID
            {
                // Only locked teachers with a level unlock type are tested; the level ID is
                // UnlockValue_Int plus 1000 as text, so an unlock value of 23 matches level
                // "1023".
                if (!(FindState(item.Value.ID).IsUnlock) && item.Value._UnlockType == TeacherUnlockType.Level)
                {
                    string unlockLevelID = (item.Value.UnlockValue_Int + 1000).ToString();
                    if (unlockLevelID.Equals(args.LevelID))
                    {
                        stateChangedFlag |= UnlockCharacter(item.Value.ID);
                        // At most one teacher unlocks per completed level, and the first match in
                        // iteration order wins.
                        break;
                    }
                }
            }

            if (stateChangedFlag)
            {
                LocalDataCtrl.Instance.SavePlayState();
            }
        }

        void OnTeacherStartPrepare(OnTeacherStartPrepareArgs args)
        {
            if (args._PlayerActiveWork)
            {
                // Only a prepare the player started actively collects the stored bonus; a passive
                // start leaves it stored.
                GetStorePrepareBonus(args._TeacherID);
            }
        }

        public TeacherCharacterData FindState(string id)
        {
            // For an id with no entry, the factory builds a fresh TeacherCharacterData, so callers
            // here use the result without a null check.
            return _State._Dic.TryGetDicValueAndNew(id, () => { return new TeacherCharacterData(id); });
        }

        public TeacherCharacterConfig FindConfig(string id)
        {
            // Can yield null for an ID that has no config.
            return _Config.CharacterDic.TryGetDicValue(id);
        }

        /// <summary>
        /// 已开放的全部老师ID
        /// </summary>
        /// <returns></returns>
        public string[] GetAllActiveTeacherID()
        {
            return _TeachersInstanceID;
        }

        /// <summary>
        /// 尝试 返回老师是否已解锁
        /// </summary>
        /// <param name="teacherID"></param>
        /// <returns></returns>
        public bool IsTeacherUnlocked(string teacherID)
        {
            var state = FindState(teacherID);
            return state.IsUnlock;
        }

        /// <summary>
        /// 解锁角色
        /// </summary>
        /// <param name="teacherID"></param>
        public bool UnlockCharacter(string teacherID)
        {
            var state = FindState(teacherID);
            if (state == null) return false;
            // An already unlocked teacher returns false, so the popup, event and save happen once
            // per unlock.
            if (state.IsUnlock) return false;

            // Raises a negative level to 0 and leaves any higher level unchanged.
            state.Lv = Mathf.Max(0, state.Lv);
            _UncheckedNewCharacterID.Enqueue(teacherID);
            EventCentre.Broadcast<OnTeacherUnlockedArgs>(GameEventType.OnTeacherUnlocked, new OnTeacherUnlockedArgs(teacherID));

            LocalDataCtrl.Instance.SavePlayState();
            return true;
        }

        public void CheckUnmakesurePop()
        {
            // 有伙伴解锁时弹窗(有些时候会在安全屋未就绪时执行解锁操作，队列中保存伙伴ID)
            while (_UncheckedNewCharacterID.Count > 0)
            {
                string newCharacterID = _UncheckedNewCharacterID.Dequeue();
                // newCharacterID is declared inside the loop, so each window's callback captures
                // its own ID; one window opens per queued unlock.
                PopWindowManager.Instance.OpenWindow<Pop_NewTeacherUnlock>(PopWindowName.Pop_NewTeacherUnlock, (PopWindowBase x) => { ((Pop_NewTeacherUnlock)x).SetStyle(newCharacterID); });
            }
        }

        /// <summary>
        /// 角色解锁补偿
        /// </summary>
        public void CharacterSupply()
        {
            // Catches up roster teachers whose unlock level was already cleared (ClearCount above
            // 0) but who are still locked, unlocking each one and paying its SupplyCompensation as
            // prepare points.
            var teacherIDs = GetAllActiveTeacherID();

            //监测所有老师预制件
            TeacherCharacterConfig data;
            int preparePoint = 0; //准备点奖励
            foreach (var item in teacherIDs)
            {
                data = FindConfig(item);
                // FindConfig may return null for a roster ID; such an ID is skipped here.
                if (data != null && data._UnlockType == TeacherUnlockType.Level)
                {
                    int unlockLv = data.UnlockValue_Int;
                    string lvID = (unlockLv + 1000).ToString();
                    var lvData = GameView.RiddleCtrl.Instance.FindRiddlePlayState(lvID);
                    if (lvData != null && lvData.ClearCount > 0 && !FindState(item).IsUnlock)
                    {
                        UnlockCharacter(item);
                        if (data != null)
                        {
                            var compensation = data.SupplyCompensation.ToInt(0);
                            // Negative compensations count as 0; for example, values 50 and -5 for
                            // two caught-up teachers sum to 50, which is granted in one
                            // AppenPreparePoint call with one message.
                            preparePoint += Mathf.Max(0, compensation);
                        }
                    }
                }
            }

            if (preparePoint > 0)
            {
                PlayerDataCtrl.Instance.AppenPreparePoint(preparePoint, true);
                UIRoot.Instance.ShowMessageCenter(string.Format("Msg_TeacherSupplyCompensation_PreparePoint_Format1".ToLanguage(), $"[{Emoji.EmojiID.PreparePoint}]+{preparePoint}"));
                preparePoint = 0;
            }
        }

        public LevelData GetTeacherLevelData(string teacherID, int? lv = null)
        {
            TeacherCharacterConfig config = FindConfig(teacherID);
            if (config == null) return null;
            if (lv == null)
            {
                var state = FindState(teacherID);
                // Without an explicit level, the teacher's current Lv is used.
                lv = (state == null) ? 0 : state.Lv;
            }
            var result = config.FindLevelUpData(lv.Value);

            return result;
        }

        public LevelData GetTeacherNextLevelData(string teacherID)
        {
            TeacherCharacterConfig config = FindConfig(teacherID);
            if (config == null) return null;
            TeacherCharacterData state = FindState(teacherID);
            if (state == null) return null;

            // A null result at Lv+1 means no further level is configured; SimulateLevelUpResult
            // reports that as Fail_SelfLvLimit.
            int lv = state.Lv + 1;
            return config.FindLevelUpData(lv);

        }

        public Sprite GetHeadIcon(string teacherID)
        {
            return AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "TeacherHeadIcon_" + teacherID);
        }

        public bool CheckLevelCanUnlock(string levelID, out string teacherID)
        {

            teacherID = "";

            List<string> idArr = GetAllActiveTeacherID().ToList();
            foreach (var item in idArr)
            {
                var config = FindConfig(item);
                if (config != null)
                {
                    if (config._UnlockType == TeacherUnlockType.Level)
                    {
                        // Uses the same level rule as OnCompleteRiddle but reads UnlockValue
                        // through ToInt(0); returns the first locked roster teacher whose unlock
                        // level equals levelID, and leaves teacherID as "" when none matches.
                        string unclockLvID = (config.UnlockValue.ToInt(0) + 1000).ToString();
                        if (unclockLvID == levelID && !IsTeacherUnlocked(item))
                        {
                            teacherID = item;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool HasSbLevelNotFull()
        {
            List<string> allTeacherID = GetAllActiveTeacherID().ToList();
            foreach (var item in allTeacherID)
            {
                // IsMaxLevel returns false for an ID without config, so such an ID counts as not
                // full.
                if (!IsMaxLevel(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsMaxLevel(string teacherID)
        {
            TeacherCharacterConfig config = FindConfig(teacherID);
            if (config == null) return false;
            TeacherCharacterData state = FindState(teacherID);
            if (state == null) return false;
            return state.Lv >= config.MaxLevel;
        }

        public int GetLevelUpCD(string tID)
        {
            // The default of 86400, a day counted in seconds, is used when there is no level data
            // and is passed as the fallback to ToInt.
            var defaultCD = 1 * 24 * 60 * 60;
            var conf = GetTeacherLevelData(tID);
            if (conf == null)
            {
                return defaultCD;
            }
            return conf.LevelUpCD.ToInt(defaultCD);
        }

        public bool GetPassTimeFromLevelUp(string tID, out int passTime)
        {
            var data = this.FindState(tID);

            passTime = 0;
            // A timestamp of 0 or less means no level-up has been recorded, so passTime stays 0
            // and false is returned.
            if (data.LastLevelUpTimestamp <= 0) return false;

            var now = TimeHelp.NowTimeStampTicks;

            // Released time counts as already passed: now 5000, last 1000 and released 300 give
            // 4300; the clamp stops a clock that moved back from giving a negative result.
            passTime = now - data.LastLevelUpTimestamp + data.ReleaseLevelUpTime;
            passTime = Mathf.Max(0, passTime);
            return true;
        }

        public int CheckLvUpCdRemain(string dataID)
        {
            var state = FindState(dataID);
            return CheckLvUpCdRemain(state);
        }

        public int CheckLvUpCdRemain(TeacherCharacterData data)
        {
            if (data.LastLevelUpTimestamp <= 0) return 0;

            // Released time moves the finish earlier: last 1000, cooldown 86400 and released 400
            // give a finish of 87000, so at now 50000 the remaining time is 37000.
            var finishStamp = data.LastLevelUpTimestamp + this.GetLevelUpCD(data.ID) - data.ReleaseLevelUpTime;

            var nows = TimeHelp.NowTimeStampTicks;
            return Mathf.Max(0, finishStamp - nows);
        }

        public bool GetLargestLevelUpCd(out int largestSecond)
        {
            var allTeachers = Singleton<TeacherCharacterCtrl>.Instance.GetAllActiveTeacherID();
            largestSecond = 0;
            foreach (var tID in allTeachers)
            {
                var remainSecond = Singleton<TeacherCharacterCtrl>.Instance.CheckLvUpCdRemain(tID);
                // Keeps the longest remaining cooldown; the method returns true only when at least
                // one roster teacher is still cooling down.
                largestSecond = Mathf.Max(largestSecond, remainSecond);
            }
            return largestSecond > 0;
        }

        public bool GetMinLevelUpCd(out int minSecond)
        {
            var allTeachers = Singleton<TeacherCharacterCtrl>.Instance.GetAllActiveTeacherID();
            minSecond = int.MaxValue;

            bool hasCD = false;
            foreach (var tID in allTeachers)
            {
                var remain = Singleton<TeacherCharacterCtrl>.Instance.CheckLvUpCdRemain(tID);
                if (remain > 0)
                {
                    // Teachers with no remaining cooldown are skipped, so when none is cooling
                    // down minSecond stays int.MaxValue and false is returned.
                    minSecond = Mathf.Min(remain, minSecond);
                    hasCD = true;
                }
            }
            return hasCD;
        }

        public void RewardClearLvUpCd(string teacherID, Action callBack = null)
        {
            var data = this.FindState(teacherID);

            // The state is fetched before the ad plays; the cooldown is cleared, the state saved
            // and callBack run only inside the reward callback.
            AdPlayManager.Instance.PlayReward(() =>
            {
                data.ClearLvupCd();
                LocalDataCtrl.Instance.SavePlayState();
                callBack?.Invoke();

            }, new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1017" });
        }

        public bool SimulateLevelUpResult(string tID, bool withConsume, out LevelUpResult result)
        {
            // Checks run in a fixed order and the first failure is returned: level data, lock,
            // next level configured, global cap, cooldown, then cost. With withConsume false only
            // affordability is checked; with true the points are also deducted. Paying is the last
            // check, so a deduction is never followed by a failure here.
            LevelData lvData = GetTeacherLevelData(tID);
            if (lvData == null)
            {
                Debug.LogError("Lv Up Null LvData " + tID);
                result = LevelUpResult.Error;
                return false;
            }
            var chaData = this.FindState(tID);
            if (!chaData.IsUnlock)
            {
                result = LevelUpResult.Fail_Locked;
                return false;
            }
            if (GetTeacherNextLevelData(tID) == null)
            {
                result = LevelUpResult.Fail_SelfLvLimit;
                return false;
            }
            var conf = Singleton<Teacher.Professional.TeacherProfessionalCtrl>.Instance.TpcGlobal();
            // int.Parse throws when PLimitTeacherLevel is not an integer, unlike the ToInt
            // conversions elsewhere.
            int globalLvLimit = int.Parse(conf.PLimitTeacherLevel);
            // The cap is compared with the current level, so with a cap of 10 a teacher already at
            // level 10 cannot level up.
            if (lvData.Level >= globalLvLimit)
            {
                result = LevelUpResult.Fail_GlobalLvLimit;
                return false;
            }

            int cost = lvData.Consume.ToInt(0);

            if (CheckLvUpCdRemain(chaData) > 0)
            {
                result = LevelUpResult.Fail_CD;
                return false;
            }

            switch (lvData._ConsumeType)
            {
                case LevelUpConsumeType.StarPoint:
                    // The balance is checked first, so a failed check never calls
                    // ReleaseStarPoint; a false return from ReleaseStarPoint also fails.
                    if (cost > StarPoint
                        || (withConsume && !PlayerDataCtrl.Instance.ReleaseStarPoint(cost)))
                    {
                        result = LevelUpResult.Fail_PayStarPoint;
                        return false;
                    }
                    break;
                case LevelUpConsumeType.PreparePoint:
                    if (cost > PreparePoint
                        || (withConsume && !PlayerDataCtrl.Instance.ReleasePreparePoint(cost)))

                    {
                        result = LevelUpResult.Fail_PayPreparePoint;
                        return false;
                    }
                    break;
                // Any other consume type costs nothing.
                default:
                    break;
            }
            result = LevelUpResult.Suc;
            return true;
        }

        public LevelUpResult TryLevelUp(string tID)
        {
            LevelUpResult result;

            if (SimulateLevelUpResult(tID, true, out result))
            {
                var chaData = FindState(tID);
                // The level before LevelUp is captured for the event arguments.
                int lastLv = chaData.Lv;
                chaData.LevelUp();
                // Player data is saved as well because the level-up cost was deducted from the
                // player's points.
                PlayerDataCtrl.Instance.SavePlayerData();
                LocalDataCtrl.Instance.SavePlayState();
                EventCentre.Broadcast<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, new OnTeacherLevelUpArgs(tID, lastLv));
            }

            return result;
        }

        public void ShowMessageWithResult(LevelUpResult result)
        {
            switch (result)
            {
                case LevelUpResult.Error:
                    UIRoot.Instance.ShowMessageCenter("Msg_TeacherLevelUpFail_UnknownError"); break;

                case LevelUpResult.Fail_GlobalLvLimit: UIRoot.Instance.ShowMessageCenter("Msg_TeacherLevelUpFail_ProfessionalLimited".ToLanguage()); break;

                case LevelUpResult.Fail_Locked: UIRoot.Instance.ShowMessageCenter("Msg_TeacherLevelUpFail_Locked"); break;
                case LevelUpResult.Fail_PayStarPoint: UIRoot.Instance.ShowMessageCenter("Msg_TeacherLevelUpFail_PayStarFail"); break;
                case LevelUpResult.Fail_PayPreparePoint: UIRoot.Instance.ShowMessageCenter("Msg_TeacherLevelUpFail_PayPreparePointFail"); break;
                case LevelUpResult.Fail_SelfLvLimit: UIRoot.Instance.ShowMessageCenter("Msg_TeacherLevelUpFail_LevelMax"); break;
                case LevelUpResult.Suc: UIRoot.Instance.ShowMessageCenter("Msg_TeacherLevelUp_Suc"); break;
                case LevelUpResult.Fail_CD: UIRoot.Instance.ShowMessageCenter("Msg_TeacherLevelUpFail_LevelUpCD"); break;
                // Results without a message key are only logged.
                default: Debug.LogError(result + " 未实现Message"); break;
            }
        }

        public Emoji.EmojiID GetConsumeIconEmoji(LevelUpConsumeType type)
        {
            switch (type)
            {
                case LevelUpConsumeType.StarPoint: return Emoji.EmojiID.StarPoint;
                case LevelUpConsumeType.PreparePoint: return Emoji.EmojiID.PreparePoint;
            }
            // Any type without a mapping yields Emoji.EmojiID.Null.
            return Emoji.EmojiID.Null;
        }

        public int GetTotalLv()
        {
            int result = 0;
            // Sums the levels of every stored entry that is unlocked, including any entry outside
            // the roster.
            foreach (var item in _State._Dic)
            {
                if (item.Value.IsUnlock)
                {
                    result += item.Value.Lv;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取 当前等级的准备所需总时间
        /// </summary>
        /// <param name="teacherID"></param>
        /// <param name="withBuff"></param>
        /// <returns></returns>
        public int GetPrepareTimeNeedTotal(string teacherID, bool withBuff = true)
        {
            // 10000 is used both when level data is missing and as the ToInt fallback for
            // PrepareTime.
            int result = 10000;
            LevelData data = GetTeacherLevelData(teacherID);
            if (data == null) return result;
            result = data.PrepareTime.ToInt(10000);
            return result;
        }

        /// <summary>
        /// 获取 储存的灯泡 
        /// </summary>
        public int GetBulbCreateCount(string teacherID)
        {
            return _State._Dic.TryGetDicValue(teacherID).GetStoreBulbsCount();
        }

        /// <summary>
        /// 获取 当前的灯泡数 
        /// </summary>
        public int GetCurrentPrepareBonusCount(string teacherID)
        {

            return GetTeacherLevelData(teacherID).TotalBulbBonusValue.ToInt(0);
        }

        public int GetTotalPrepareBonus(string teacherID)
        {
            return _State._Dic.TryGetDicValue(teacherID).GetStoreAllBonus();
        }

        public bool StartPrepare(string teacherID, bool showMessage = true,bool playerActiveWork = true)
        {
            // A running round is never restarted; false tells the caller that nothing changed.
            if (IsPreparing(teacherID)) return false;

            // Settles a finished previous round first, so its bonus is stored before Prepare
            // starts the new round.
            CheckPrepareBonusState(teacherID);

            _State._Dic.TryGetDicValue(teacherID).Prepare();
            // OnTeacherStartPrepare in this class listens for this event and collects the stored
            // bonus when playerActiveWork is true.
            EventCentre.Broadcast(GameEventType.OnTeacherStartPrepare,new OnTeacherStartPrepareArgs(teacherID,playerActiveWork));
            return true;
        }

        /// <summary>
        /// 获取 当前老师的准备时间
        /// </summary>
        /// <param name="teacherID"></param>
        /// <param name="prepareTime"></param>
        /// <returns></returns>
        public bool GetPrepareTime(string teacherID, out (long prepareTime, long prepareNeedTotalTime) prepareTime)
        {
            // Without synced server time no progress is reported, so IsPreparing returns false and
            // CheckPrepareBonusState does nothing.
            if (!TimeHelp.Instance.IsServerTimeSynced)
            {
                prepareTime = default;
                return false;
            }
            prepareTime = default;
            var state = this.FindState(teacherID);
            var needTotal = this.GetPrepareTimeNeedTotal(teacherID);

            TeacherPrepareInfo info = state.HandingPrepareInfos;
            if (info != null && info.IsPreparing && info.StartTimeStamp != 0)
            {
                long result = TimeHelp.NowTimeStampTicks + info.CurPrepareReleaseTime - info.StartTimeStamp;//开服使用的情况 : 当前绝对时间 - 开始绝对时间 + 道具赠送时间
                // Out-of-range progress is rewritten in the saved info. For example, total 3600,
                // start 1000, released 600 and now 4500 give 4100, so start becomes 900, released
                // becomes 0 and 3600 is returned. A negative value from a clock that moved back is
                // handled the same way.
                if (result > needTotal || result < 0)
                {
                    info.StartTimeStamp = TimeHelp.NowTimeStampTicks - needTotal;
                    info.CurPrepareReleaseTime = 0;
                    result = needTotal;
                }
                prepareTime.prepareTime = result;
                prepareTime.prepareNeedTotalTime = needTotal;
                return true;
            }
            // Returns false when no round is active or the round has no start timestamp.
            return false;
        }

        public bool IsPreparing(string teacherID)
        {
            TeacherCharacterData characterState = this._State._Dic.TryGetDicValue(teacherID);
            // A locked teacher is never reported as preparing.
            if (!characterState.IsUnlock) return false;

            if (GetPrepareTime(teacherID, out var preTime) && preTime.prepareTime < preTime.prepareNeedTotalTime)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        //刷新所有老师的准备情况
        private void CheckPrepareBonusStateAll()
        {
            // Called once at game start and then every second through Persecond.
            foreach (var item in _TeachersInstanceID)
            {
                CheckPrepareBonusState(item);
            }
        }

        /// <summary>
        /// 计算并更新当前准备状态 (此方法被调用导致状态变更的情况为 ：进入游戏重连，挖宝引擎关闭，通过时间异常获取灯泡)
        /// </summary>
        public void CheckPrepareBonusState(string teacherID)
        {
            //当前准备时间小于最大时间则 非准备完成
            if (!TimeHelp.Instance.IsServerTimeSynced) return;

            // A round still short of its total is left alone. A finished round, or no active
            // round, goes on to CompleteCurrentPrepare, and a true result from it broadcasts
            // OnPrepareComplete.
            if (GetPrepareTime(teacherID, out var preTime) && preTime.prepareTime < preTime.prepareNeedTotalTime)
            {
                return;
            }

            //杜绝灯泡数为负数的情况
            if (this._State._Dic.TryGetDicValue(teacherID).CompleteCurrentPrepare())
            {
                EventCentre.Broadcast(GameEventType.OnPrepareComplete, new OnPrepareCompleteArgs(teacherID));
            }
        }

        /// <summary>
        /// 获取 是否存在时间差 已结算但未领取的灯泡
        /// </summary>
        /// <returns></returns>
        public bool HasAnyUncheckStorePrepareBonus()
        {
            var results = this.GetAllActiveTeacherID();
            foreach (var item in results)
            {
                if (HasUncheckStorePrepareBonus(item)) return true;
            }
            return false;
        }

        public bool HasUncheckStorePrepareBonus(string teacherID)
        {
            return this._State._Dic.TryGetDicValue(teacherID).HasStorePrepareBonus();

        }

        public void GetStorePrepareBonus(string teacherID)
        {
            // The total is read before the entry is marked collected. The marking happens even
            // when the total is 0, and only a positive total is broadcast, added as prepare points
            // and saved.
            var count = Singleton<TeacherCharacterCtrl>.Instance.GetTotalPrepareBonus(teacherID);
            this._State._Dic.TryGetDicValue(teacherID).SetStoreBonusGeted();
            if (count <= 0) return;


            EventCentre.Broadcast(GameEventType.OnGetPreparePointBonus, new OnGetPreparePointBonusArgs(teacherID, count.ToString()));
            PlayerDataCtrl.Instance.AppenPreparePoint(count, false);

            LocalDataCtrl.Instance.SavePlayState();
        }

        /// <summary>
        /// 获取 所有正在准备的老师
        /// </summary>
        /// <returns></returns>
        public List<string> GetPreparingTeacher()
        {
            var teachers = GetAllActiveTeacherID();
            List<string> result = new List<string>();
            foreach (var item in teachers)
            {
                if (IsPreparing(item))
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取 正在准备的老师中 剩余时间最多的teacher ID
        /// </summary>
        /// <returns></returns>
        public bool GetPreparingTimeLargest(out string resultID)
        {
            var ids = GetPreparingTeacher();
            long largestRemainTime = 0;
            resultID = "";

            foreach (var item in ids)
            {
                if (GetPrepareTime(item, out var preTime))
                {
                    var remain = preTime.prepareNeedTotalTime - preTime.prepareTime;
                    // The comparison is strictly greater, so ties keep the earlier roster teacher;
                    // a teacher with no remaining time never becomes the result, and false is
                    // returned when none has any.
                    if (remain > largestRemainTime)
                    {
                        largestRemainTime = remain;
                        resultID = item;
                    }
                }
            }
            return !string.IsNullOrEmpty(resultID);
        }

        /// <summary>
        /// 减少当前老师的准备时间
        /// </summary>
        /// <param name="teacherID"></param>
        /// <returns></returns>
        public bool ReleaseTeacherPrepareTime(string teacherID, int releaseTimeSecond)
        {
            TeacherCharacterData data = FindState(teacherID);
            TeacherPrepareInfo info = data.HandingPrepareInfos;
            if (info == null)
            {
                return false;
            }
            // Released seconds are added to the elapsed time in GetPrepareTime, so they shorten
            // the current round; repeated calls accumulate.
            data.HandingPrepareInfos.CurPrepareReleaseTime += releaseTimeSecond;
            return true;
        }

        /// <summary>
        /// 减少当前老师的准备时间
        /// </summary>
        /// <param name="teacherID"></param>
        /// <returns></returns>
        public void ClearPrepareCD(string teacherID)
        {
            // Releasing a full round's total pushes elapsed time to at least the total, so the
            // following check completes the round at once when server time is synced. For example,
            // a 3600 round started 100 ago ends immediately.
            ReleaseTeacherPrepareTime(teacherID, this.GetPrepareTimeNeedTotal(teacherID));
            this.CheckPrepareBonusState(teacherID);
        }

        public int GetTimeMachineCDTotal()
        {
            // 28800, which is eight hours when counted in seconds.
            return 8 *60 * 60;
        }

        public bool CheckTimeMachineCDFinish(out int cd)
        {
            return _State.CheckTimeMachineCDFinish(out cd);
        }

        public void ClearTimeMachineCD()
        {
            _State.TimeMachineSkillFinishCDStamp = 0;
        }

        /// <summary>
        /// 是否可以使用时间机器 (所有老师没有准备中的则无法使用)
        /// </summary>
        /// <returns></returns>
        public bool CanUseMachine(bool showMessage)
        {
            // The cooldown must be finished and at least one roster teacher must be preparing; the
            // message appears only when showMessage is set, the cooldown is over and nobody is
            // preparing.
            if (CheckTimeMachineCDFinish(out _))
            {
                int preCount = 0;
                var teachers = GetAllActiveTeacherID();
                foreach (var item in teachers)
                {
                    if (IsPreparing(item)) preCount++;
                }
                if (showMessage && 0 == preCount)
                {
                    UIRoot.Instance.ShowMessageCenter("Msg_TimeMachine_UseFail_TeacherNoPrepare".ToLanguage());
                }

                return preCount > 0;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 启用时间机器
        /// </summary>
        /// <returns></returns>
        public bool UseTimeMachine()
        {
            // Does not itself require a preparing teacher; the cooldown starts now, and then every
            // roster teacher's current round is completed through ClearPrepareCD.
            if (!_State.CheckTimeMachineCDFinish(out int _)) return false;

            _State.TimeMachineSkillFinishCDStamp = TimeHelp.NowTimeStampTicks + GetTimeMachineCDTotal();
            var ids = GetAllActiveTeacherID();
            foreach (var id in ids)
            {
                ClearPrepareCD(id);
            }
            return true;
        }
    }
}
