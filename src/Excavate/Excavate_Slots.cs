/*
 * Builds a dig board: assigns block health over the slot grid, then places up to four hidden
 * treasures at random non-overlapping positions, and reports a treasure as found once every block
 * over it is broken. ReStart resets blocks and then treasures, in that order. Found treasure IDs
 * are appended to the list held by ExcavateGameCtrl, which this class reads and writes through a
 * property. An ExcavateGetTreasure event carries the treasure and that list. Break events arrive
 * through the listener registered in Start.
 */
using Character;
using ItemSystem;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;

namespace Excavate
{
    public class Excavate_Slots : MonoBehaviour
    {
        public RectTransform _SlotsLayoutGroup;
        public Transform _ExcavateTreasuresParent;
        // 按序填充的槽位对象列表
        public List<ExcavateSlot> _Slots;
        // 场景内的所有宝物实体
        public List<ExcavateTreasure> _ExcavateTreasuresInstance { get; private set; } = new List<ExcavateTreasure>();

        // 边界值 右上角
        private Vector2 _Boundary
        {
            get
            {
                if (null == _Slots || _Slots.Count == 0)
                {
                    return Vector2.zero;
                }
                // The last slot is taken as the top-right cell, so the boundary is one past it;
                // e.g. a last slot at (5,3) gives (6,4). With no slots the boundary is zero.
                return _Slots[_Slots.Count - 1]._IndexPos + Vector2.one;
            }
        }

        // 当前挖掘正在获得的物品集合
        private List<string> _ExcavateTreasuresBonusID
        {
            get
            {
                return ExcavateGameCtrl.Instance._ExcavateTreasuresBonusID;
            }
            set
            {
                ExcavateGameCtrl.Instance._ExcavateTreasuresBonusID = value;
            }
        }

        private void Start()
        {
            EventCentre.AddListener<BreakExcavateBlockArgs>(GameEventType.BreakExcavateBlock, BreakExcavateBlock);
        }

        // 初始化格子的状态
        public void ReStart()
        {
            // 刷新格子布局
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(_SlotsLayoutGroup);

            // The config array holds the inclusive minimum and maximum of health-2 blocks. Integer
            // Random.Range excludes its upper bound, hence the + 1, so min 2 and max 4 yields 2, 3
            // or 4.
            int countmin = Singleton<LocalConfigsCtrl>.Instance._GameConfig.ExcavateBlockLv2Count[0];
            int countmax = Singleton<LocalConfigsCtrl>.Instance._GameConfig.ExcavateBlockLv2Count[1];

            // 决定随机多少个方块生命值为2
            int iHpLv2Count = Random.Range(countmin, countmax + 1);
            var rand_hps = ProbabilityTool.RandSelect(_Slots,iHpLv2Count);

            // 按照决定值处理每个砖块

            foreach (var item in _Slots)
            {
                if (rand_hps.Contains(item))
                {
                    item._LinkBlock.MAXHP = 2;
                }
                else
                {
                    item._LinkBlock.MAXHP = 1;
                }
                item._LinkBlock.ResetStatus();
            }

            // 重置 嵌入 宝物块 
            ResetTreasures();
        }

        // 重置 嵌入 宝物块 
        private void ResetTreasures()
        {
            // Old treasure objects and the shared found-ID list are both cleared before new
            // treasures are placed.
            RemoveAllHideTreasures();
            _ExcavateTreasuresBonusID.Clear();
            // 创建物品实例
            int iTreasureCountMax = 4;

            // Configs already chosen, checked to avoid picking the same item twice.
            List<ExcavateItemsConig> tempConfigs = new List<ExcavateItemsConig>();

            // 获取角色碎片概率
            float rChars = Singleton<LocalConfigsCtrl>.Instance._GameConfig._ExcavateCreateCharProb;

            // 花2个格子 装别的东西
            int iRandomItemCount = 2;
            // Runs twice, with iRandomItemCount at 1 and then 0.
            while (--iRandomItemCount >= 0)
            {
		        ExcavateItemsConig config = null;
		        
                const int max_loop = 100 ;
                // Up to 100 draws look for an item not yet chosen. A null draw logs an error and
                // ends the search, since null is never in the list, and then no treasure is made.
                // After 100 duplicate draws the last draw is kept.
                for (int i = 0; i< max_loop; i++)
                {
                    string itemid = ExcavateGameCtrl.Instance.GetRandItemByGlobalProfLv();
                    config = ExcavateGameCtrl.Instance.FindConfig(itemid);
                    if (null == config)
                    {
                        Debug.LogError("当前没有合适的物品, ID=" + itemid);
                    }
                    // 如果已存在相同宝物  再随机一次
                    if (tempConfigs.Contains(config))
                    {
                        continue;
                    }
                    break;
                
                }

                // 选出了合适的物品
		        if (config != null)
                {
                    tempConfigs.Add(config);
                    CreateTreasure(config);
                    // Each created treasure spends one of the four places, whether or not
                    // InsertTreasure finds room for it.
                    iTreasureCountMax--;
                }

            }

            // 如果 角色碎片符合条件 按照概率 随机出来进行 初始化
            var char4 = CharacterCtrl.Instance.FindOwnCharacterData("1017");
            // The character fragment is offered only while character 1017 is locked, and then only
            // with the configured chance.
            if (!char4.IsUnlock)
            {
                if (ProbabilityTool.Simulation(rChars))
                {
                    var tempConfig = ExcavateGameCtrl.Instance.RandExcavateItem(ExcavateItemType.CharacterFragment);
                    CreateTreasure(tempConfig);
                    iTreasureCountMax--;
                }
            }

            // 如果 有 饮品 或 还没收齐的收藏品  选一个并消耗一个格子
            var tempConfigsDrinkOrCollect = ExcavateGameCtrl.Instance.FindConfigWhere(x =>
            {
                // Drinks always qualify; a collection item qualifies only while its held fragments
                // are below FragmentNeed.
                var type = x._ItemType;
                switch (type)
                {
                    case ExcavateItemType.Drink:
                        return true;
                    case ExcavateItemType.Collection:
                        var colDataTemp = CollectableItemsCtrl.Instance.FindData(x.ID);
                        if (colDataTemp.FragmentNumber < x.FragmentNeed)
                        {
                            return true;
                        }
                        break;
                }
                return false;
            });
            if ( tempConfigsDrinkOrCollect.Count>0)
            {
                ExcavateItemsConig temp ;
                // Up to 100 random picks look for one not chosen yet; the last pick is used even
                // if every try was a duplicate.
                int max_loop = 100;
                do {
                    temp = tempConfigsDrinkOrCollect[Random.Range(0,tempConfigsDrinkOrCollect.Count)];
                    // 如果已存在相同宝物  再随机一次
                    if (!tempConfigs.Contains(temp))
                    {
                        break;
                    }
                } while (--max_loop>0);

                tempConfigs.Add(temp);
                CreateTreasure(temp);
                iTreasureCountMax--;
            }

            // 其余位置使用剩余物品填充
            while (--iTreasureCountMax >= 0)
            {
                // Remaining places are filled with collection items, passing the chosen configs to
                // RandExcavateItem. e.g. two random items, a fragment and a drink use all four
                // places, and this loop body never runs.
                var tempConfig = ExcavateGameCtrl.Instance.RandExcavateItem(ExcavateItemType.Collection,tempConfigs);
                tempConfigs.Add(tempConfig);
                CreateTreasure(tempConfig);
            }          
        }

        // 打掉砖块处理
        private void BreakExcavateBlock(BreakExcavateBlockArgs args)
        {
            var indexPos = args._Block._IndexPos;
            CheckTreasureStatus(indexPos);
        }

        // 检查该位置所在宝物的状态
        private void CheckTreasureStatus(Vector2 pos)
        {
            var treasure = GetTreasureByPos(pos);
            if (null == treasure) return;
            // Positions the treasure covers, derived from its slot index and block size.
            var slot_over = ExcavateGameCtrl.Instance.GetBlocksOverPos(treasure._SlotIndex, treasure._BlockSize);

           // Starts with every covered position and drops those that have no slot or an already
           // broken block; whatever is left is still buried.
           var not_breakOrnotExistBlock = slot_over.ToList();
            foreach (var indexPos in slot_over)
            {
                var slot = _Slots.FirstOrDefault(x => x._IndexPos == indexPos);
                if (slot == null)
                {
                    not_breakOrnotExistBlock.Remove(indexPos);
                    continue;
                }

                var block = slot._LinkBlock;
                if (block._HasBreak)
                {
                    not_breakOrnotExistBlock.Remove(indexPos);
                    continue;
                }
            }

            // Reports only when nothing over the treasure remains; e.g. a 2x2 treasure is found on
            // the break that clears its fourth covering block.
            if (not_breakOrnotExistBlock.Count > 0) return;            

            _ExcavateTreasuresBonusID.Add(treasure._ID);
            EventCentre.Broadcast(GameEventType.ExcavateGetTreasure, new ExcavateGetTreasureArgs(treasure, _ExcavateTreasuresBonusID));
        }

        // 根据处点 确定哪个宝物块
        private ExcavateTreasure GetTreasureByPos(Vector2 pos)
        {
            foreach (var item in _ExcavateTreasuresInstance)
            {
                // Returns the first treasure whose covered positions include pos, or null when the
                // broken block hid nothing.
                if (item._SlotsOver.Contains(pos))
                {
                    return item;
                }
            }
            return null;
        }

        // 创建嵌入宝物
        private void CreateTreasure(ExcavateItemsConig config)
        {
            if (null == config) return;

            var instance = ExcavateGameCtrl.Instance.GenTreasureByConfig(config);
            instance.gameObject.transform.SetParent(_ExcavateTreasuresParent, false);
            instance.SetData(config.ID);

            // A treasure that finds no place is destroyed instead of kept. Only placed ones join
            // _ExcavateTreasuresInstance, which later collision checks use.
            if (InsertTreasure(instance))
            {
                instance.InitTreasure();
                _ExcavateTreasuresInstance.Add(instance);
            }
            else
            {
                Debug.Log("无法插入宝物 " + config.ItemName);
                RemoveHideTreasure(instance);
            }
        }

        private void RemoveHideTreasure(ExcavateTreasure treasure)
        {
            if (null != treasure)
            {
                _ExcavateTreasuresInstance.Remove(treasure);
                Destroy(treasure.gameObject);
            }
        }

        private void RemoveAllHideTreasures()
        {
            foreach (var item in _ExcavateTreasuresInstance)
            {
                Destroy(item.gameObject);
            }
            _ExcavateTreasuresInstance.Clear();
        }

        // 插入物品
        private bool InsertTreasure(ExcavateTreasure treasure)
        {
            var boundary = _Boundary;

            // Candidate slots are tried in random order without repeats. The first one where the
            // treasure neither hits a placed treasure nor crosses the boundary wins; false means
            // no slot fit.
            var tempSlots = _Slots.ToList();
            
            bool flag = false;
            ExcavateSlot tempSlot = null;

            while (tempSlots.Count>0)
            {
                tempSlot = tempSlots[Random.Range(0, tempSlots.Count-1)];
                tempSlots.Remove(tempSlot);
                treasure.SetPosition(tempSlot);
                // 不超出边界 并 不碰撞其他宝物块 则成功
                if (!treasure.IsCollisionOther(_ExcavateTreasuresInstance)
                    ||_ExcavateTreasuresInstance.Count==0)
                {
                    // An empty treasure list counts as no collision, while the boundary check
                    // applies in every case.
                    if (!treasure.IsOutBoundary(boundary))
                    {
                        flag = true;
                        break;
                    }
                }
            }

            return flag;
        }
    }

    // 砖块对象表示
    [System.Serializable]
    public class ExcavateSlot
    {
        // 当前位置
        public Vector2 _IndexPos;
        // 当前格子
        public RectTransform _LinkSlotObject;
        // 当前格子上的方块对象
        public ExcavateBlock _LinkBlock;
    }
}
