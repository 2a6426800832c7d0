/*
 * Builds the achievement objects at start and formats their bonus text. For each achievement
 * config it finds the class named Achieve_ plus the config's condition type by reflection, creates
 * it, stores it under the config ID and then calls its Init. BaseAchieve.GetAchieveBonus shows
 * GetBonusEmojiString's text when it pays, and it uses the same HasLearnPoint test, so the text
 * lists the same learn points that are paid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Achieve
{
    /// <summary>
    /// Builds one achievement per config, of the class its condition type names, keyed by config ID.
    /// </summary>
    public class AchieveCtrl : BaseCtrl<AchieveCtrl>
    {
        public Dictionary<string, BaseAchieve> _Achieves { get; private set; } = new Dictionary<string, BaseAchieve>();

        protected override void Initialize()
        {
            foreach (var config in Singleton<LocalConfigsCtrl>.Instance._AchieveConfigs._Dic.Values)
            {
                // With no assembly in the name, Type.GetType looks only in the calling assembly
                // and the core library. For example, condition type AllBestScore resolves
                // Achieve.Achieve_AllBestScore.
                var type = Type.GetType("Achieve.Achieve_" + config._ConditionType);
                if (type == null)
                {
                    // A config with no matching class is logged and skipped, so it gets no entry
                    // in _Achieves.
                    Debug.LogError("No achievement class for config " + config.ID);
                    continue;
                }

                var achieve = (BaseAchieve)Activator.CreateInstance(type);
                _Achieves.Add(config.ID, achieve);
                // Init comes after the Add and sets the ID that every config and data lookup of
                // the achievement depends on.
                achieve.Init(config.ID);
            }
        }

        protected override void OnGameStart()
        {
        }

        /// <summary>
        /// The config's bonuses above zero, e.g. "[HeartPoint] +5 [StarPoint] +10".
        /// </summary>
        public string GetBonusEmojiString(AchieveConfig config)
        {
            var bonus = new List<string>();
            if (config.BonusHP.ToInt() > 0)
            {
                bonus.Add(string.Format("[{0}] +{1}", Emoji.EmojiID.HeartPoint, config.BonusHP.ToInt()));
            }
            if (config.BonusStar.ToInt() > 0)
            {
                bonus.Add(string.Format("[{0}] +{1}", Emoji.EmojiID.StarPoint, config.BonusStar.ToInt()));
            }
            if (HasLearnPoint(config))
            {
                bonus.Add(string.Format("[{0}] +{1}", Emoji.EmojiID.LearnPoint, config.BonusLearnPoint.ToScientific()));
            }
            // An empty string when no bonus is above zero.
            return string.Join(" ", bonus);
        }

        internal static bool HasLearnPoint(AchieveConfig config)
        {
            // Learn points stay strings and are compared through IsBiggerOrEqualThan, not
            // converted with ToInt.
            return !string.IsNullOrEmpty(config.BonusLearnPoint) && !"0".IsBiggerOrEqualThan(config.BonusLearnPoint);
        }
    }
}
