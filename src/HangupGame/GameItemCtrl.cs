/*
 * Computes values for hangup tool items from formula strings in their configs. Each formula gets
 * the item's saved level substituted in and is evaluated by the shared RPN instance. Bonus values
 * are cached per item ID and recomputed only when the level changes. The level-up cost is scaled
 * down by a character bonus, and the unlock need is counted against recruited students.
 */
using System;
using System.Collections.Generic;
using Character;
using UnityEngine;

namespace HangupGame
{
    public class GameItemCtrl : BaseCtrl<GameItemCtrl>
    {
        public HangupItemConfigs _HangupItemConfigs =>
            Singleton<LocalConfigsCtrl>.Instance._HangupItemConfigs;

        /// <summary>
        /// Cache keyed by item ID; each entry remembers the level its values were computed for.
        /// </summary>
        private Dictionary<int, LocalItemBonusData> catchValue = new Dictionary<int, LocalItemBonusData>();

        public RPN rpn = new RPN();
        protected override void Initialize()
        {
            
        }

        /// <summary>
        /// This is the out target of TryGetValue, and callers get the cached object itself, so a
        /// later recompute updates what they already hold.
        /// </summary>
        private LocalItemBonusData dataCache;
        public LocalItemBonusData GetItemBonusValue(int itemID)
        {
            if (!catchValue.TryGetValue(itemID, out dataCache))
            {
                dataCache = new LocalItemBonusData();
                catchValue.Add(itemID, dataCache);
            }

            var current = GetItemState(itemID).lv;
            // Values are recomputed only on a level change. If a formula fails to parse, that
            // value keeps its previous content.
            if (dataCache.lastLv != current)
            {
                dataCache.lastLv = current;
                var config = _HangupItemConfigs.Get(itemID);
                if (config == null)
                {
                    throw new Exception(string.Format("Cant find item config ID = {0}", itemID));
                }

                // The config string is a format pattern, and the current level replaces its {0}.
                var statement = string.Format(config.BonusValue, current);
                //配置直接写BigFloat的话， 需要取消BigFloat一层解析
                if (rpn.Parse(statement))
                {
                    dataCache.lastValue = rpn.Evaluate().ToString();
                }

                statement = string.Format(config.BonusValue2, current);
                if (rpn.Parse(statement))
                {
                    dataCache.lastValue2 = rpn.Evaluate().ToString();
                }

            }


            return dataCache;
        }
        public HangupItemState GetItemState(int id)
        {
            return Singleton<LocalDataCtrl>.Instance._PlayState.HangupItemStates.Get(id);
        }
        /// <summary>
        /// 相关工具道具解锁 基于已招募学员的数量
        /// </summary>
        /// <param name="itemID"></param>
        public int ItemUnlockNeed(int itemID)
        {
            string need = Singleton<LocalConfigsCtrl>.Instance._HangupItemConfigs.Get(itemID).UnlockNeed;
            // An empty requirement means the item needs no students.
            if (string.IsNullOrEmpty(need))
            {
                return 0;
            }

            // For example, a need of 10 with 4 students returns 6. Having more students than
            // needed is clamped to 0.
            int needCount = int.Parse(need);
            return Math.Max(0, needCount - Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count);
        }
        
        /// <summary>
        ///获取工具升级消耗 
        /// </summary>
        /// <returns></returns>
        public string GetItemLvUpConsume(int itemID)
        {
            string mul = "";
            // If the formula does not parse, the result stays an empty string.
            if (rpn.Parse(string.Format(_HangupItemConfigs.Get(itemID).LvUpConsume, GetItemState(itemID).lv)))
            {
                mul = rpn.Evaluate().ToString();
            }

            float reduce = GetLvUpConsumeReduceMul();
            
            // Scaling applies only below 1, and the invariant culture keeps a dot as the decimal
            // separator in the string handed to BigDecimal.
            if (reduce < 1)
            {
                mul = BigDecimal.Mul(mul, reduce.ToString(System.Globalization.CultureInfo.InvariantCulture), false);
            }
            return mul;
        }

        public float GetLvUpConsumeReduceMul()
        {
            float value;
            //工具消耗减少
            Singleton<CharacterCtrl>.Instance.GetCharacterBonus(1011, out value, 1f);
            // Bonus 1011 is read as a percent: a value of 20 gives 1 - 0.2 = 0.8. The clamp keeps
            // values above 100 at 0.
            return Mathf.Clamp(1 - value * 0.01f, 0, 1f);
        }
    }
}
