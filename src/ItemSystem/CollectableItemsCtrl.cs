/*
 * Tracks fragment counts for excavated items, with configs read from LocalConfigsCtrl and counts
 * stored in the saved ItemsState, and builds the display order for the recall list. Adding
 * fragments updates the count, forwards drink items to UseableItemsCtrl and broadcasts events.
 * FindData supplies a factory for a missing ID, so reading an item's data can also add a record to
 * the saved state.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Linq;
using System;

using Excavate;

using RedPoint;
namespace ItemSystem
{
    public class CollectableItemsCtrl : BaseCtrl<CollectableItemsCtrl>
    {
        public ItemsState _State
        {
            get
            {
                return Singleton<LocalDataCtrl>.Instance._PlayState.ItemsState;
            }
        }
        public Excavate.ExcavateItemsConigs _Config
        {
            get
            {
                return Singleton<LocalConfigsCtrl>.Instance._ExcavateItemsConigs;
            }
        }
        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
            // The display list is built at game start. AddExcavateItemFrag does not rebuild it, so
            // RefreshPopNeedList has to be called again before later fragment changes reorder the
            // list.
            RefreshPopNeedList();
        }

        public Excavate.ExcavateItemsConig FindConfig(string itemID)
        {
            return _Config.ExcavateItemsDic.TryGetDicValue(itemID);
        }
        public CollectableItemsData FindData(string itemID)
        {
            // The factory creates a record carrying the requested ID and a FragmentNumber of 0.
            return _State._CollectableItemsDic.TryGetDicValueAndNew(itemID, () => { return new CollectableItemsData() { ID = itemID }; });
        }

        public List<Excavate.ExcavateItemsConig> _PopList;
        /// <summary>
        /// Orders the list as character fragments first, then complete collections, then incomplete
        /// ones, keeping config order within each group. Other item types are left out. For
        /// example, a collection with 5 of 5 fragments comes before one with 2 of 5.
        /// </summary>
        public void RefreshPopNeedList()
        {
            var list = Singleton<CollectableItemsCtrl>.Instance._Config.GetList();

            List<Excavate.ExcavateItemsConig> listA = new List<ExcavateItemsConig>();
            List<Excavate.ExcavateItemsConig> listB = new List<ExcavateItemsConig>();
            List<Excavate.ExcavateItemsConig> listC = new List<ExcavateItemsConig>();

            foreach (var pop in list)
            {
                if (pop._ItemType == ExcavateItemType.CharacterFragment)
                {
                    listA.Add(pop);
                }
                else if (pop._ItemType == ExcavateItemType.Collection)
                {
                    bool IsFullCollection = FindData(pop.ID).FragmentNumber >= pop.FragmentNeed;
                    if (IsFullCollection)
                    {
                        listB.Add(pop);
                    }
                    else
                    {
                        listC.Add(pop);
                    }
                }
            }

            _PopList = listA.Concat(listB).Concat(listC).ToList();
        }

        public void AddExcavateItemFrag(string itemID, int appendCount = 1)
        {
            var data = FindData(itemID);
            // A negative stored count is treated as 0 before adding, so -3 plus 1 gives 1.
            int oldFrag = Mathf.Max(0, data.FragmentNumber);
            data.FragmentNumber = oldFrag + appendCount;

            var config = FindConfig(itemID);
            if (null != config)
            {
                if (config._ItemType == ExcavateItemType.Drink)
                {
                    // A drink adds exactly one usable item, whatever appendCount is.
                    Singleton<UseableItemsCtrl>.Instance.AddItem(itemID, 1);
                }

                // The full-collection event fires on every add that leaves the count at or above
                // FragmentNeed, not only on the add that crosses it. With a need of 5, adding at 5
                // fires the event again at 6.
                if (config.IsCollectAble)
                {
                    bool IsFullCollection = data.FragmentNumber >= config.FragmentNeed;
                    if (IsFullCollection)
                    {
                        EventCentre.Broadcast<OnItemFragFullCollectedArgs>(GameEventType.OnItemFragFullCollected, new OnItemFragFullCollectedArgs(itemID));
                    }
                }

                // When the config is missing, the count still changes but no event is broadcast.
                EventCentre.Broadcast<OnAddItemFragArgs>(GameEventType.OnAddItemFrag, new OnAddItemFragArgs(itemID));
            }
        }

        public int GetExcavatGeteItemBonus(string itemID)
        {
            return _Config.ExcavateItemsDic.TryGetDicValue(itemID).BonusValue.ToInt(0);
        }

        /// <summary>
        /// The target is floored at 0 and the current count is clamped into 0..target. A count of 7
        /// against a need of 5 reports (5, 5), and a missing config gives (0, 0).
        /// </summary>
        public (int current, int target) GetFragCollectInfo(string itemID)
        {
            (int current, int target) info = (0, 0);
            var fragString = (FindData(itemID)?.FragmentNumber ?? 0).ToString();
            var needString = (_Config.ExcavateItemsDic.TryGetDicValue(itemID)?.FragmentNeed ?? 0).ToString();

            info.current = fragString.ToInt(0);
            info.target = needString.ToInt(0);

            info.target = Mathf.Max(0, info.target);
            info.current = Mathf.Clamp(info.current, 0, info.target);
            return info;
        }

        public bool IsCollectAble(string itemID)
        {
            var config = FindConfig(itemID);
            if (null == config)
            {
                // An unknown ID throws here instead of returning false.
                throw new Exception("Null Config Error ");
            }
            return config.IsCollectAble;
        }
        /// <summary>
        /// With a target of 0 any count counts as full, because 0 &gt;= 0.
        /// </summary>
        public bool IsFullCollection(string itemID)
        {
            var info = GetFragCollectInfo(itemID);
            return info.current >= info.target;
        }

        /// <summary>
        /// Returns true only once per item. The first call after the item is complete sets
        /// HasNoticeRecall in the saved data, so later calls return false.
        /// </summary>
        public bool NeedPopRecallNotice(string itemID)
        {
            bool IsAble = CollectableItemsCtrl.Instance.IsCollectAble(itemID);
            bool IsColleted = IsAble && CollectableItemsCtrl.Instance.IsFullCollection(itemID);

            if (IsAble && IsColleted)
            {
                var data = FindData(itemID);
                if (!data.HasNoticeRecall)
                {
                    data.HasNoticeRecall = true;
                    return true;
                }
            }

            return false;
        }
    }
}
