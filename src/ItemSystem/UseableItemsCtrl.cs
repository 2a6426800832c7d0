/*
 * Defines usable item configs loaded from a serialized list, and UseableItemsCtrl, which keeps
 * counts in the saved ItemsState and carries out item use. TryUseItem checks the count and runs
 * the item's effect. Only after the effect succeeds does it remove one unit, broadcast success and
 * save. With simulateUse, it runs the same checks without changing anything. Drink is the only
 * effect type handled, and it cuts the preparing time of a teacher chosen by TeacherCharacterCtrl.
 */
using System.Collections.Generic;

using System;

using UnityEngine;

using Teacher;

namespace ItemSystem
{
    [Serializable]
    public class UseableItemsConfigs : ISerializationCallbackReceiver
    {
        /// <summary>
        /// Built from the list after deserialization. OnBeforeSerialize does nothing, so the list
        /// remains the serialized source.
        /// </summary>
        public Dictionary<string, UseableItemsConfig> _Dic;

        public List<UseableItemsConfig> useableItemsConfigs;

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<UseableItemsConfig, string>.List2Dic(useableItemsConfigs, out _Dic, (x) => { return x.ID; });
        }

        public void OnBeforeSerialize()
        {
        }
    }

    [Serializable]
    public class UseableItemsConfig : ISerializationCallbackReceiver
    {
        public string ID;
        public string ItemName;
        public string ResName;
        public string ItemFuncType;


        public ItemFuncType _ItemFuncType;
        public string UseIntroduce;
        public string BonusValue;

        public void OnAfterDeserialize()
        {
            // The numeric ItemFuncType string is cast to the enum after load, with 0 passed to
            // ToInt as the fallback.
            _ItemFuncType = (ItemFuncType)ItemFuncType.ToInt(0);
        }

        public void OnBeforeSerialize()
        {
        }
    }

    public class UseableItemsCtrl : BaseCtrl<UseableItemsCtrl>
    {
        public UseableItemsConfigs _Config
        {
            get
            {
                return Singleton<LocalConfigsCtrl>.Instance._UseableItemsConfigs;
            }
        }
        public ItemsState _State
        {
            get
            {
                return Singleton<LocalDataCtrl>.Instance._PlayState.ItemsState;
            }
        }

        public Dictionary<string, UseableItemsData> _UseableItemDatas
        {
            get
            {
                return _State._UseableItemsDic;
            }
        }

        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
        }

        public UseableItemsConfig FindConfig(string itemID)
        {
            return _Config._Dic.TryGetDicValue(itemID);
        }
        public UseableItemsData FindData(string itemID)
        {
            return _State._UseableItemsDic.TryGetDicValueAndNew(itemID, () => { return new UseableItemsData() { ID = itemID }; });
        }

        /// <summary>
        /// The count is added as given, and OnAddItem is broadcast after the change.
        /// </summary>
        public void AddItem(string itemID, int count = 1)
        {
            var usedata = FindData(itemID);
            usedata.Count += count;


            EventCentre.Broadcast(GameEventType.OnAddItem, new OnAddItemArgs(itemID));
        }


        /// <summary>
        /// Succeeds when the count would stay at 0 or above: with 1 left, using 1 returns true and
        /// leaves 0. With changeData false it only checks and leaves the count unchanged.
        /// </summary>
        public bool ReleaseItem(string itemID, int useCount = 1, bool changeData = true)
        {
            var item = FindData(itemID);
            if ((item.Count - useCount) >= 0)
            {
                if (changeData)
                {
                    item.Count -= useCount;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public ItemUseResult TryUseItem(string itemID, bool simulateUse = false)
        {
            var item = FindData(itemID);

            if (item == null)
            {
                return ItemUseResult.NullData;
            }

            if (item.Count <= 0)
            {
                return ItemUseResult.LackForUse;
            }

            // Availability is checked without consuming, so nothing is taken if the effect then
            // fails.
            int consume = 1;
            if (!ReleaseItem(itemID, consume, false))
            {
                return ItemUseResult.ReleaseFail;
            }

            // In a simulated use, UseItem also runs without side effects, so Suc means the item
            // would work right now.
            if (UseItem(itemID, simulateUse))
            {
                if (!simulateUse)
                {
                    ReleaseItem(itemID, consume, true);
                    EventCentre.Broadcast(GameEventType.OnUseItemSuc, new OnUseItemSucArgs(itemID));
                    LocalDataCtrl.Instance.SaveAll();
                }

                return ItemUseResult.Suc;
            }

            return ItemUseResult.Fail;
        }

        public bool UseItem(string itemID, bool simulateUse)
        {
            UseableItemsConfig config = FindConfig(itemID);
            // Any function type other than Drink reports failure.
            switch (config._ItemFuncType)
            {
                case ItemFuncType.Drink:
                    return UseDrink(config, simulateUse);
                default:
                    break;
            }
            return false;
        }
        bool UseDrink(UseableItemsConfig drinkConfig, bool simulateUse)
        {

            // Succeeds only when GetPreparingTimeLargest finds a teacher. The time released is the
            // drink's BonusValue, as resolved by GetDrinkItemRelaseTime.
            if (TeacherCharacterCtrl.Instance.GetPreparingTimeLargest(out var teacherKey))
            {
                if (!simulateUse)
                {
                    TeacherCharacterCtrl.Instance.ReleaseTeacherPrepareTime(teacherKey, GetDrinkItemRelaseTime(drinkConfig.ID));
                    EventCentre.Broadcast(GameEventType.OnUseDrink, new OnUseDrinkArgs(drinkConfig.ID, teacherKey));
                }
                return true;
            }

            return false;
        }

        public int GetDrinkItemRelaseTime(string itemID)
        {
            var cfg = FindConfig(itemID);
            // An unknown item releases 0.
            if (null == cfg)
            {
                return 0;
            }
            return cfg.BonusValue.ToInt(0);
        }
    }
}
