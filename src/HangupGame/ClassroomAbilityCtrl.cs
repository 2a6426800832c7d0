/*
 * Tracks and spends on the levels of classroom items, which the code also calls abilities. Each
 * item's bonus values and level-up cost come from formula strings in its config: the current level
 * is put into the string, the shared RPN parser evaluates it, and bonus results are cached until
 * the level changes. LevelUp checks the teacher level cap first. It then pays for one level at a
 * time in learn points, with the cost cut by a character bonus. Once any level is gained it
 * broadcasts OnItemLvUp and saves the play state.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Character;
using Teacher.Professional;

namespace HangupGame
{
    /// <summary>
    /// @brief：教室角色能力
    /// </summary>
    public class ClassroomAbilityCtrl : BaseCtrl<ClassroomAbilityCtrl>
    {
        #region Config

        public HangupItemConfigs _HangupItemConfigs =>
            Singleton<LocalConfigsCtrl>.Instance._HangupItemConfigs;

        #endregion
        
        protected override void Initialize() { }

        protected override void OnGameStart() { }
        
        #region 功能实现

        /// <summary>
        /// Returns the ID of every entry in the item config table, in the dictionary's enumeration
        /// order.
        /// </summary>
        public List<int> GetAbilityConfigs()
        {
            List<int> list_AbilityConfig = new List<int>();

            foreach (var configData in _HangupItemConfigs.DataDic)
            {
                list_AbilityConfig.Add(configData.Value.ID);
            }

            return list_AbilityConfig;
        }

        /// <summary>
        /// A single parser shared by bonus and cost calculations, so each Parse must be followed by
        /// its own Evaluate before the next formula is parsed.
        /// </summary>
        public RPN rpn = new RPN();

        private LocalItemBonusData dataCache;
        /// <summary>
        /// Per-item bonus cache. An entry is only recalculated when the item's level string differs
        /// from the one stored with it.
        /// </summary>
        private Dictionary<int, LocalItemBonusData> catchValue = new Dictionary<int, LocalItemBonusData>();

        /// <summary>
        /// A missing config throws only when the cache is stale. If a formula fails to parse, the
        /// previous value for that field stays in the cache.
        /// </summary>
        public LocalItemBonusData GetItemBonusValue(int itemID)
        {
            if (!catchValue.TryGetValue(itemID, out dataCache))
            {
                dataCache = new LocalItemBonusData();
                catchValue.Add(itemID, dataCache);
            }
            // 读取缓存的数据
            string itemLv = GetItemState(itemID).lv;
            if (dataCache.lastLv != itemLv)
            {
                // 缓存数据失效，重新计算
                dataCache.lastLv = itemLv;
                HangupItemConfig itemConfig = _HangupItemConfigs.Get(itemID);
                if (itemConfig == null)
                {
                    throw new Exception(string.Format("Cant find item config ID = {0}", itemID));
                }

                // BonusValue is a format string whose {0} is replaced by the level before parsing.
                string str = string.Format(itemConfig.BonusValue, itemLv);
                if (rpn.Parse(str))
                {
                    ObscuredDouble res = rpn.Evaluate();
                    dataCache.lastValue = res.ToString();
                }

                str = string.Format(itemConfig.BonusValue2, itemLv);
                if (rpn.Parse(str))
                {
                    ObscuredDouble res = rpn.Evaluate();
                    dataCache.lastValue2 = res.ToString();
                }
            }

            return dataCache;
        }

        public HangupItemState GetItemState(int id)
        {
            return Singleton<LocalDataCtrl>.Instance._PlayState.HangupItemStates.Get(id);
        }

        /// <summary>
        /// Returns how many more students are needed to unlock the item. For example, UnlockNeed
        /// "10" with 4 students gives 6, and 12 students gives 0. An empty UnlockNeed means no
        /// requirement.
        /// </summary>
        public int ItemUnlockNeed(int itemID)
        {
            string str =
                Singleton<LocalConfigsCtrl>.Instance._HangupItemConfigs.Get(itemID).UnlockNeed;
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }

            int need = int.Parse(str);
            return Math.Max(0, need - Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count);
        }
        
        /// <summary>
        /// Cost for the next level, returned as a number string. It is empty if the formula does
        /// not parse.
        /// </summary>
        public string GetItemLvUpConsume(int itemID)
        {
            string consume = "";
            if (rpn.Parse(string.Format(_HangupItemConfigs.Get(itemID).LvUpConsume, GetItemState(itemID).lv)))
            {
                consume = rpn.Evaluate().ToString();
            }

            float reduce = GetLvUpConsumeReduceMul();
            if (reduce < 1.0f)
            {
                // The invariant culture keeps the multiplier's decimal point as '.' for
                // BigDecimal, whatever the device locale.
                consume = BigDecimal.Mul(consume, reduce.ToString(System.Globalization.CultureInfo.InvariantCulture), false);
            }

            return consume;
        }

        /// <summary>
        /// 角色能力的消耗系数
        /// </summary>
        /// <returns></returns>
        public float GetLvUpConsumeReduceMul()
        {
            float ABHangUpLevelUpConsumerReduce;
            Singleton<CharacterCtrl>.Instance.GetCharacterBonus((int)CharacterAttribute.ABHangUpLevelUpConsumerReduce,
                out ABHangUpLevelUpConsumerReduce, 0f);
            // The character bonus is a percentage. A bonus of 25 gives 0.75, and 150 is clamped to
            // 0, making the level free.
            float mul = Mathf.Clamp(1 - (ABHangUpLevelUpConsumerReduce * 0.01f), 0f, 1f);
            return mul;
        }

        /// <summary>
        /// 角色升级，计算距离教师强化等级上限还可升级的次数。
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="canLevelUp"></param>
        /// <returns></returns>
        public bool CanLevelUpToLimit(int itemID, out int canLevelUp)
        {
            HangupItemState itemState = GetItemState(itemID);
            // For example, a limit of 50 and level 47 give 3. A level at or above the limit gives
            // 0. An unparsable value is read as 0.
            int limit = Singleton<TeacherProfessionalCtrl>.Instance.TpcGlobal().PLimitItemLevel.ToInt(0);
            int now = itemState.lv.ToInt(0);
            canLevelUp = Mathf.Max(0, limit - now);
            return true;
        }

        /// <summary>
        /// 角色升级
        /// 
        /// 当角色等级大于强化等级上限，弹出提示框
        /// 提示框
        /// 1.我们的老师需要更新学习能力，请前往老师处升级老师强化能力后返回学习房间！
        /// [取消][取往老师处升级]
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="lvUp"></param>
        /// <param name="forceUp"></param>
        public void LevelUp(int itemID, int lvUp, bool forceUp = false)
        {
            // At least one paid attempt is made, even for lvUp of 0 or less.
            int lvUpCount = Mathf.Max(1, lvUp);
            int lvLearn = 0;

            HangupItemState itemState = Instance.GetItemState(itemID);
            int curLv = int.Parse(itemState.lv);
            // A forced level-up adds lvUp directly, with no payment and no cap check. A
            // non-positive lvUp gives no event or save.
            if (forceUp)
            {
                itemState.lv = (curLv + lvUp).ToString();
                lvLearn = lvUp;
            }
            else
            {
                string limitLv = Singleton<TeacherProfessionalCtrl>.Instance.TpcGlobal().PLimitItemLevel;
                if (!string.IsNullOrEmpty(limitLv) && int.TryParse(limitLv, out int limit) && curLv >= limit)
                {
                    MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_GotoTeacherOffice>(PopWindowName
                        .Pop_GotoTeacherOffice);
                    return;
                }

                // The level is written after each payment, so the next cost formula sees the new
                // level.
                while (lvUpCount-- > 0)
                {
                    // 点数不足时退出
                    if (PayForLevelUp(itemID))
                    {
                        lvLearn += 1;
                        itemState.lv = (curLv + lvLearn).ToString();
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if (0 == lvLearn)
            {
                return;
            }
            
            int lv = int.Parse(Instance.GetItemState(itemID).lv);
            EventCentre.Broadcast(GameEventType.OnItemLvUp,
                new OnItemLvUpArgs()
                {
                    itemID = itemID.ToString(),
                    itemLv = lv.ToString()
                });
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }

        /// <summary>
        /// 付费升级
        /// </summary>
        /// <param name="_ItemID"></param>
        /// <returns></returns>
        private bool PayForLevelUp(int _ItemID)
        {
            string sub = Instance.GetItemLvUpConsume(_ItemID);
            // A leading "-" turns the cost into a deduction. The returned flag is treated as
            // whether the player could afford it.
            bool canPay = Singleton<PlayerDataCtrl>.Instance.AppendLearnPoint(sub.Insert(0, "-"), false);
            if (!canPay)
            {
                UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("Msg_HangUpGame_Classroom_ItemLvUpFail_NeedResource"));
            }

            return canPay;
        }

        #endregion
    }
}
