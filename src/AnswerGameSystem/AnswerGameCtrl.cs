/*
 * Runs the answer quiz's rules: whether it is unlocked, how many plays a day are allowed and used,
 * the cooldown between plays, how many questions a round has, and which question to draw for each
 * round slot. Most values are not cached but read on each call from the shared config and save
 * singletons, so they always reflect current progress. Character bonuses feed in through
 * CharacterCtrl.GetCharacterBonus. StartGame opens the quiz window and FinishGame drops the
 * reference to it, which bounds when SetViewPause has any effect.
 */
using System;
using System.Collections.Generic;
using Character;
using UnityEngine;

namespace AnswerGameSystem
{
    public class AnswerGameCtrl : BaseCtrl<AnswerGameCtrl>
    {
        public Dictionary<int, AnswerStatistics> _AnswerStatistics;

        /// <summary>
        /// True once the collected student count reaches the configured requirement; equal counts
        /// unlock.
        /// </summary>
        public bool _GameUnlocked
        {
            get
            {
                int needStudent = Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerNeedStudent;
                return Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count >=needStudent;
            }
        }

        public AnswerConfigs _AnswerConfigs => Singleton<LocalConfigsCtrl>.Instance._AnswerConfigs;
        public AnswerDatabase _AnswerDataBase => Singleton<LocalConfigsCtrl>.Instance._AnswerDataBase;

        public GameView_Answer _View { get; private set; }

        public AnswerGameState _State => Singleton<LocalDataCtrl>.Instance._PlayState.AnswerGameState;

        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
        }

        /// <summary>
        /// Picks a random question for round slot `order`, drawn from one difficulty tier and
        /// avoiding questions already in `except`.
        /// </summary>
        public AnswerData GetAnswerData(int order, List<AnswerData> except)
        {
            AnswerConfig answerConfig = GetAnswerConfig(order);
            if (answerConfig==null)
            {
                UnityEngine.Debug.LogError("Canot find data order = "+ order);
                return null;
            }
            
            // Unity's integer Random.Range excludes its upper bound, so with Min 2 and Max 5 the
            // tier is 2, 3 or 4 and Difficulty_Max itself is never drawn.
            int difficulty = UnityEngine.Random.Range(answerConfig.Difficulty_Min, answerConfig.Difficulty_Max);
            if (!_AnswerDataBase.Datas.ContainsKey(difficulty))
            {
                return null;
            }
            List<AnswerData> count = _AnswerDataBase.Datas[difficulty];
            List<AnswerData> answers = new List<AnswerData>();
            // When `except` is null the filtered list stays empty, so control falls into the
            // fallback below and the draw is made from the whole tier.
            if (except != null)
            {
                foreach (AnswerData data in count)
                {
                    if (!except.Contains(data))
                    {
                        answers.Add(data);
                    }
                }
            }
            // If every question in the tier is excluded, an error is logged and a repeat is
            // allowed by drawing from the full tier.
            if (answers.Count == 0)
            {
                Debug.LogError($"题库过少,序号{order}，难度{difficulty}");
                return _AnswerDataBase.Datas[difficulty][UnityEngine.Random.Range(0, _AnswerDataBase.Datas[difficulty].Count)];
            }
            int index = UnityEngine.Random.Range(0, answers.Count);
            index = Mathf.Clamp(index, 0, answers.Count);
            return answers[index];
        }

        public AnswerConfig GetAnswerConfig(int order)
        {
            // Returns the first config whose Order matches, or null when none does.
            return _AnswerConfigs.answerConfigs.Find(x=>x.Order==order);
        }

        public void StartGame()
        {
            // Statistics start empty for each game, keyed by int.
            _AnswerStatistics = new Dictionary<int, AnswerStatistics>();
            _View = MonoSingleton<GameViewManager>.Instance.OpenWindow<GameView_Answer>(GameViewName.GameView_Answer);
        }

        public void FinishGame()
        {
            _View = null;
        }

        /// <summary>
        /// Builds the "+value" label for a bonus; LearnPoint values go through
        /// BigDecimal.ToScientific and unknown types give an empty string.
        /// </summary>
        public static string GetAnswerBonusStr(AnswerBonusType bonusType, string bonusValue)
        {
            switch (bonusType)
            {
                case AnswerBonusType.ClassCommittee:
                    return string.Format("+{0}秒", bonusValue);
                case AnswerBonusType.LearnPoint:
                    return string.Format("+{0}", BigDecimal.ToScientific(bonusValue));
                case AnswerBonusType.StarPoint:
                    return string.Format("+{0}", bonusValue);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Forwards the pause flag only while a view is held and open, so after FinishGame this
        /// call does nothing.
        /// </summary>
        public void SetViewPause(bool isPause)
        {
            if (null!=_View && _View.IsOpen)
            {
                _View.SetPause(isPause);
            }
        }

        /// <summary>
        /// Daily play limit is the configured base, plus today's bonus plays, plus one per student
        /// threshold reached, plus character bonus 1015 rounded to the nearest int.
        /// </summary>
        public int GetTimesLimitTotal()
        {
            // CheckPlayTimes runs before TodayBonusLimitTimes is read on the next line.
            Singleton<LocalDataCtrl>.Instance._PlayState.AnswerGameState.CheckPlayTimes();
            int limit = Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerLimitPerdayOrigin+ Singleton<LocalDataCtrl>.Instance._PlayState.AnswerGameState.TodayBonusLimitTimes;
            int bonusFromStudent = 0;
            bonusFromStudent += GetTimesLimitBonusFromCollectStudent();
            float bonus;
            int bonusFromCharac;
            Singleton<CharacterCtrl>.Instance.GetCharacterBonus(1015, out bonus, 0);
            bonusFromCharac = Mathf.RoundToInt(bonus);
            return limit + bonusFromStudent+ bonusFromCharac;
     
        }
        /// <summary>
        /// Counts how many configured thresholds the collected student count meets; with thresholds
        /// "10","20","30" and 25 students this returns 2. int.Parse throws on an entry that is not
        /// an integer.
        /// </summary>
        public int GetTimesLimitBonusFromCollectStudent()
        {
            int getTimes = 0;
            string[] s = Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerLimitPerday_OverStudentBonus;
            if (null!= s)
            {
                int bonusRequireStudentCount;
                int collectStudentCount =
                    Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count;
                for (int i = 0; i < s.Length; i++)
                {
                    bonusRequireStudentCount = int.Parse(s[i]);
                    if (collectStudentCount>= bonusRequireStudentCount)
                    {
                        getTimes++;
                    }
                }
            }
            return getTimes;
        }
        /// <summary>
        /// Never negative: a limit of 5 with 7 plays used returns 0.
        /// </summary>
        public int GetAnswerTimesRemain()
        {
            int limit = Singleton<AnswerGameCtrl>.Instance.GetTimesLimitTotal();
            int remain = Singleton<AnswerGameCtrl>.Instance.GetTimesUsed();
            return Mathf.Max(0, limit - remain);
        }

        public int GetTimesUsed()
        {
            return Singleton<LocalDataCtrl>.Instance._PlayState.AnswerGameState.TodayPlayTimes;
        }

        /// <summary>
        /// Seconds left before the next play: with a cooldown of 300 and 120 elapsed this returns
        /// 180.
        /// </summary>
        public int GetColdTimeRemain()
        {
            int nowTimeStampTicks = TimeHelp.NowTimeStampTicks;
            int elapsedSinceLastPlay = nowTimeStampTicks - _State.LastPlayCDTimeStamp;
            int cd = Singleton<LocalConfigsCtrl>.Instance._GameConfig.PerAnserCD;
            // Elapsed time beyond the cooldown, or negative elapsed time, is treated as exactly
            // the cooldown, so the result is 0.
            if (elapsedSinceLastPlay > cd || elapsedSinceLastPlay <0)
            {
                _State.LastPlayCDTimeStamp = nowTimeStampTicks - elapsedSinceLastPlay;
                elapsedSinceLastPlay = cd; 
            }
            return  Mathf.Max(0, cd - elapsedSinceLastPlay);
        }

        /// <summary>
        /// A base of 10 questions plus character bonus 1010 truncated toward zero, so a bonus of
        /// 2.7 gives 12.
        /// </summary>
        public int GetQuestionLimit()
        {
            int limit = 10;
            int prestige = 0;
            float bonus = 0;
            Singleton<CharacterCtrl>.Instance.GetCharacterBonus(1010, out bonus, 0);
            prestige = (int)bonus;
            return  limit+ prestige;
        }
    }
}
