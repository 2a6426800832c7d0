/*
 * Runs the riddle levels: the loaded level, its HP costs, unlock state, gift bonuses and clearing.
 * LoadLevel stores a RiddleGameData in _CurrentRiddleData, and most methods here read it, so a
 * level must be loaded before they are called. Per-level progress lives in LocalDataCtrl's play
 * state and is saved with SavePlayState, while level settings come from LocalConfigsCtrl. Entering
 * a level costs HP only on its first play, through the OnEnterRiddleGame event. Clearing a level
 * unlocks ID + 1 and broadcasts completion events.
 */
using DG.Tweening;
using Character;
using HangupGame;
using UnityEngine;
using Utility;

namespace GameView {
    public class RiddleCtrl : BaseCtrl<RiddleCtrl> {
        public RiddleGameData _CurrentRiddleData { get; set; }
        public int _RiddleExposeFail_ContinuesTimes;
        public PlayRiddleStates _PlayRiddleStates => LocalDataCtrl.Instance._PlayState.PlayRiddleStates;
        public RiddleLevelConfigs _RiddleLevelConfigs => LocalConfigsCtrl.Instance._RiddleLevelConfigs; 

        protected override void Initialize() { }

        protected override void OnGameStart() {
            EventCentre.AddListener<OnEnterRiddleGameArgs>(GameEventType.OnEnterRiddleGame, OnEnterRiddleGame);
        }

        #region 事件



        // 进入游戏消耗体力
        void OnEnterRiddleGame(OnEnterRiddleGameArgs args) {
            // HP is released only while PlayCount is 0. PlayCount is then incremented and saved,
            // so later entries to the same level are free.
            var lv = _CurrentRiddleData.ID;
            var playS = _CurrentRiddleData._RiddleLevelState;
            if (playS.PlayCount == 0) {
                var hp = GetEnterLvParHp(lv);
                PlayerDataCtrl.Instance.ReleaseHP(hp, true);
            }

            playS.PlayCount += 1;
            LocalDataCtrl.Instance.SavePlayState();
        }

        #endregion

        #region 本地数据读取
        public RiddleLevelConfig FindLevelConfig(string levelID) {
            // Level IDs arrive as strings and are turned into dictionary keys with ToInt; callers
            // in this class treat a null result as an unknown level.
            return _RiddleLevelConfigs.DataDic.TryGetDicValue(levelID.ToInt());
        }

        public RiddleLevelState FindRiddlePlayState(string levelID) {
            // Unlike FindLevelConfig, a missing play state is replaced by a new RiddleLevelState
            // carrying the level ID.
            return _PlayRiddleStates.DataDic.TryGetDicValueAndNew(levelID.ToInt(), () => new RiddleLevelState() {
                ID = levelID.ToInt()
            });
        }

        public string GetCurPlayingLevelID() {
            return _CurrentRiddleData._RiddleLevelConfig.ID.ToString();
        }

        public RiddleLevelConfig GetCurRiddleLevelConfig() {
            // Returns null when no level is loaded, whereas GetCurPlayingLevelID dereferences
            // _CurrentRiddleData directly.
            return _CurrentRiddleData?._RiddleLevelConfig;
        }

        public RiddleLevelState GetCurRiddleLevelState() {
            return _CurrentRiddleData?._RiddleLevelState;
        }
        #endregion

        #region 进入关卡
        public void EnterLevel(int levelID) {
            // LoadLevel must come first because CanPayForLevel reads PlayCount from
            // _CurrentRiddleData. A failed check therefore still leaves the level loaded.
            RiddleCtrl.Instance.LoadLevel(levelID);

            if (RiddleCtrl.Instance.CanPayForLevel(levelID) == false) return;
            SceneUtility.GotoRiddle();
        }

        public void LoadLevel(int levelID) {
            _CurrentRiddleData = new RiddleGameData(levelID);
        }

        public int GetEnterLvParHp(int levelID) {
            var cf = FindLevelConfig(levelID.ToString());
            if (cf == null) {
                // An unknown level reports -1 as its cost.
                return -1;
            }
            return cf.PayHpFristEnter.ToInt(1);
        }

        public bool CanPayForLevel(int levelID) {
            var hp = GetEnterLvParHp(levelID);

            //只有第一次进入需要判断体力
            if (PlayerDataCtrl.Instance.HeartPoint < hp
                && RiddleCtrl.Instance._CurrentRiddleData._RiddleLevelState.PlayCount == 0)
            {
                UIRoot.Instance.ShowMessageCenter("体力不足 无法进入");
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AwardByAds_HP>(PopWindowName.Pop_AwardByAds_HP)._ShopOpenInfo = new Pop_AwardByAds_HP.PopShopHpInfo("进入解密");
                return false;
            }
            return true;
        }

        //曝光惩罚的体力
        public int GetExposeHp(int? levelID = null) {
            if(levelID == null) {
                // Defaults to the loaded level's ID.
                levelID = RiddleCtrl.Instance._CurrentRiddleData.ID;
            }
            var cf = FindLevelConfig(levelID.ToString());
            if(cf == null) {
                return -1;
            }
            return cf.ExposeFailReleaseHp.ToInt(1);
        }

        public bool CanPayForExpose(int? levelID = null) {
            if (levelID == null) {
                levelID = RiddleCtrl.Instance._CurrentRiddleData.ID;
            }
            // True when HP covers the cost exactly or more. Example: HP 5 and cost 5 gives 0 >= 0,
            // which is true. A missing config gives a cost of -1.
            var result =  PlayerDataCtrl.Instance.HeartPoint - GetExposeHp(levelID) >= 0;
            return result;
        }

        //关卡解锁
        public bool IsLevelUnlock(int levelID) {
            // Level 1001 counts as unlocked regardless of its stored state; every other ID reads
            // IsUnlock from the play state.
            if (levelID == 1001) {
                return true;
            }
            return _PlayRiddleStates.Get(levelID).IsUnlock;
        }

        public void UnlockLevel(int levelID) {
            _PlayRiddleStates.Get(levelID).IsUnlock = true;
            SaveStatus();
        }

        private void SaveStatus() {
            LocalDataCtrl.Instance.SavePlayState();
        }

        public int GetLastUnlockLevelID() {
            return _PlayRiddleStates.FindLastUnlockID();
        }

        public bool IsFullClearnLevel() {
            // True once the last unlocked ID is at or past MaxLevelID.
            var maxLevelID = LocalConfigsCtrl.Instance._RiddleLevelConfigs.MaxLevelID;
            var get = RiddleCtrl.Instance.GetLastUnlockLevelID(); 
            if (get >= maxLevelID) {
                return true;
            }
            return false;
        }

        public int GetTotalLevelCount() {
            return LocalConfigsCtrl.Instance._RiddleLevelConfigs.DataDic.Count;
        }

        public void BackMapAndGetRiddleClearBonus() {
            // The pass bonus is granted inside the scene-change callback, guarded by HasGetFreeHP
            // so each level grants it only once.
            SceneUtility.GotoChooseLevel(() => {
                if (RiddleCtrl.Instance._CurrentRiddleData._RiddleLevelState.HasGetFreeHP == false)
                {
                    RiddleCtrl.Instance._CurrentRiddleData._RiddleLevelState.HasGetFreeHP = true; 
                    PlayerDataCtrl.Instance.AppendHp(LocalConfigsCtrl.Instance._GameConfig.PassLvBonus);
                }
            }); 
        }

        #endregion

        #region 礼包
        /// <summary>
        /// A gift is offered only if the config enables a bonus and the level has never had its
        /// gift taken, shown, or cleared.
        /// </summary>
        public bool HasGift(string levelID) {
            var cf = FindLevelConfig(levelID);
            if (cf == null) return false;
            var temp2 = cf.BonusIsEnable();
            var playS = FindRiddlePlayState(levelID);
            return temp2
                   && playS.HasGetGift == false
                   && playS.SucShowGiftTimes <= 0
                   && playS.ClearCount <= 0;
        }

        /// <summary>
        /// Does not check HasGift itself. It returns false only when the config or its Awards is
        /// missing, otherwise it grants the awards and marks the gift taken.
        /// </summary>
        public bool GetGift(string levelID) {
            var cf = FindLevelConfig(levelID);
            if (cf == null) return false;

            var awards = cf.Awards;
            if (awards == null) return false;

            PlayerDataCtrl.Instance.GetAwards(awards);
            FindRiddlePlayState(levelID).HasGetGift = true;
            return true;
        }

        public bool GetGiftProgress(string curLevel, out (int curOffset, int nextOffset) result) {
            result = default;
            if (FindHasGiftLevelIndex(curLevel, out var curId, next: true)) {
                // Offsets are level IDs minus 1000. Example: current "1003" with the next gift at
                // "1005" gives (3, 5).
                result.curOffset = curLevel.ToInt() - 1000;
                result.nextOffset = curId.ToInt() - 1000;

                return true; 
            } 
            return false; 
        }
        
        /// <summary>
        /// Checks curLevel itself first, then steps up (next) or down one ID at a time, returning
        /// the first level with HasGift. It returns false with levelID "" if curLevel isn't an
        /// integer, an ID has no config, or DataDic.Count checks pass without a match.
        /// </summary>
        public bool FindHasGiftLevelIndex(string curLevel, out string levelID, bool next) {
            levelID = "";
            if (int.TryParse(curLevel, out var id)) {
                var total = _RiddleLevelConfigs.DataDic.Count;
                while (--total >= 0) {
                    var lv = id.ToString();
                    var config = FindLevelConfig(lv);
                    if (config == null) return false;
                    if (HasGift(lv)) {
                        levelID = id.ToString();
                        return true;
                    }
                    if (next) {
                        id++;
                    }
                    else {
                        id--; 
                    }
                }
            }

            return false; 
        }
        
        // 清除
        public void OnClearLevel() {
            // Progress is reset before the counters change, and ClearCount is tested at 0 before
            // its increment, so the first-clear rewards (student, character unlock, event) happen
            // once per level.
            var curLv = _CurrentRiddleData._RiddleLevelState;
            curLv.PlayProgress = 0;
            var id = curLv.ID.ToString();
            //第一次完成该关卡，解锁角色
            if (curLv.ClearCount == 0) {
                //新增一个学生
                StudentCtrl.Instance.AddStudent();
                var cc = CharacterCtrl.Instance.CheckLevel(id);
                if (cc != null) {
                    CharacterCtrl.Instance.UnlockCharacter(cc.ID, isFirstTime: true);
                }
                EventCentre.Broadcast(GameEventType.OnFirstCompleteRiddleGame_NoArgs);
            }
            curLv.ClearCount += 1;

            //通关进入下一关
            var nextId = RiddleCtrl.Instance._CurrentRiddleData.ID + 1;
            RiddleCtrl.Instance.UnlockLevel(nextId);

            EventCentre.Broadcast(GameEventType.OnCompleteRiddleGame_NoArgs);
            EventCentre.Broadcast(GameEventType.OnCompleteRiddleGame, new OnCompleteRiddleGameArgs() {
                LevelID = id
            });
        }
        #endregion
    }
}
