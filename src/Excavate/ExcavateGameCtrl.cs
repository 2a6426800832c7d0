/*
 * Central controller for the excavation minigame. It looks up item configs by ID, picks random
 * items, builds treasure objects and their grid footprints, tracks the in-game dig count and gates
 * entry to the game view. Entry goes through OpenGameView, which checks unlock and remaining
 * plays, records a play and opens the view. The result pops later read _ExcavateTreasuresBonusID
 * to grant fragments and points. Play counts live in the saved ExcavateState, while _HandleTimes
 * is held only on this controller. Several grant methods call SavePlayState after changing data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace Excavate
{
    public class ExcavateGameCtrl : BaseCtrl<ExcavateGameCtrl>, IFuncionLock
    {
        /// <summary>
        /// IDs of treasures collected in the current round. Both result pops and
        /// ExcavateResultDelayShow read this list, and GetCurListBonus grants from it.
        /// </summary>
        public List<string> _ExcavateTreasuresBonusID = new List<string>();
        public GameState _GameState;
        private GameObject _ExcavateItemPrefab;
        /// <summary>
        /// Digs left in the current game view, kept between 0 and ExcavateHandleTimes by
        /// AddHandleTimes.
        /// </summary>
        public int _HandleTimes;
        public ExcavateItemsConigs _Config => Singleton<LocalConfigsCtrl>.Instance._ExcavateItemsConigs;
        public ExcavateState _State => Singleton<LocalDataCtrl>.Instance._PlayState.ExcavateState;

        protected override void Initialize()
        {
        }
        protected override void OnGameStart()
        {
        }
        public ExcavateItemsConig FindConfig(string id)
        {
            return _Config.ExcavateItemsDic.TryGetDicValue(id);
        }
        /// <summary>
        /// Copies every config whose value passes the predicate into a new list. A predicate that
        /// matches nothing gives an empty list, never null.
        /// </summary>
        public List<ExcavateItemsConig> FindConfigWhere(Predicate<ExcavateItemsConig> passWhere)
        {
            var configWhere = _Config.ExcavateItemsDic.Where(x => passWhere(x.Value));
            List<ExcavateItemsConig> result = new List<ExcavateItemsConig>();
            foreach (var v in configWhere)
                result.Add(v.Value);
            return result;
        }
        public int GetAdGameTimesBonus()
        {
            return Singleton<LocalConfigsCtrl>.Instance._GameConfig.AdBonusExcavateGameTimes;
        }
        /// <summary>
        /// The bonus size comes from the game config. The message is optional, but the play times
        /// are always added and saved.
        /// </summary>
        public void AddGameTimes(bool showMessage = true)
        {
            int bonus = GetAdGameTimesBonus();
            if (showMessage)
            {
                string format = ExtendMethod.ToLanguage("Msg_ExcavateGame_AddGameTimes_Format1");
                UIRoot.Instance.ShowMessageCenter(string.Format(format, $"+{bonus}"));
            }
            _State.AddPlayTimes(bonus);
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }
        public void AddHandleTimes(int times, bool showMessage = true)
        {
            if (showMessage)
            {
                string format = ExtendMethod.ToLanguage("Msg_ExcavateGame_AddHandleTimes_Format1");
                UIRoot.Instance.ShowMessageCenter(string.Format(format, $"+{times}"));
            }
            // Clamped after adding, so 10 + 8 with a cap of 15 leaves 15, and a negative amount
            // cannot go below 0. The broadcast fires even when the value did not change.
            _HandleTimes += times;
            var max = ExcavateHandleTimes();
            _HandleTimes = Mathf.Clamp(_HandleTimes, 0, max);
            EventCentre.Broadcast(GameEventType.UpdateHandleTimes, new UpdateHandleTimesArgs());
        }
        public ExcavateItemsConig RandExcavateItem(ExcavateItemType type)
        {
            return RandExcavateItem(type, null);
        }
        /// <summary>
        /// Filters configs by item type, leaves out those in except, and returns one at random, or
        /// null when nothing matches. With type None the first check returns true for every config,
        /// so except is not consulted.
        /// </summary>
        public ExcavateItemsConig RandExcavateItem(ExcavateItemType type, List<ExcavateItemsConig> except)
        {
            var arr = _Config.ExcavateItemsDic.Where(x =>
            {
                if (type == ExcavateItemType.None) return true;
                if (x.Value._ItemType.Equals(type))
                {
                    if(except!=null)
                        if (except.Contains(x.Value)) return false;
                    return true;
                }
                return false;
            }).ToArray();
            if (arr.Length == 0) return null;
            // Random.Range with int arguments excludes the upper bound, so with 3 matches the
            // index is 0, 1 or 2.
            var index = UnityEngine.Random.Range(0, Mathf.Max(0, arr.Length));
            return arr[index].Value;
        }
        /// <summary>
        /// 以全局职称等级为几率，获取道具ID
        /// </summary>
        public string GetRandItemByGlobalProfLv()
        {
            return Teacher.Professional.TeacherProfessionalCtrl.Instance.GetRandExcavateBonusByBlobalProfLv();
        }
        /// <summary>
        /// 根据配置实例化一个残品对象
        /// </summary>
        public ExcavateTreasure GenTreasureByConfig(ExcavateItemsConig config)
        {
            // The prefab is loaded once and cached. Each later call only instantiates a new copy
            // and returns its ExcavateTreasure component.
            if (null == _ExcavateItemPrefab)
            {
                _ExcavateItemPrefab = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "ExcavateTreasure");
            }
            return UnityEngine.Object.Instantiate(_ExcavateItemPrefab).GetComponent<ExcavateTreasure>();
        }

        /// <summary>
        /// 获取此坐标的值
        /// X占开始坐标不包含结束坐标
        /// </summary>
        public List<Vector2> GetBlocksOverPos(Vector2 pos, Vector2 size)
        {
            // Example: pos (2,3) with size (2,1) gives the cells (2,3) and (3,3).
            var result = new List<Vector2>();
            for (float xbase = 0; xbase < size.x; xbase++)
            {
                for (float ybase = 0; ybase < size.y; ybase++)
                {
                    result.Add(new Vector2(pos.x + xbase, pos.y + ybase));
                }
            }
            return result;
        }
        /// <summary>
        /// On an unknown ID, result is set to 1x1 and false is returned, so callers still get a
        /// usable size.
        /// </summary>
        public bool GetBlockSize(string configID, out Vector2 result)
        {
            var configs = Singleton<ExcavateGameCtrl>.Instance._Config.ExcavateItemsDic;
            var itemConfig = configs.TryGetDicValue(configID);
            if (itemConfig == null)
            {
                result = Vector2.one;
                return false;
            }
            result = new Vector2(itemConfig.BlockX, itemConfig.BlockY);
            return true;
        }
        public Sprite GetResSprite(string configID)
        {
            var configs = Singleton<ExcavateGameCtrl>.Instance._Config.ExcavateItemsDic;
            var itemConfig = configs.TryGetDicValue(configID);
            if (itemConfig == null) return null;
            var bundle = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, itemConfig.ResName);
            return bundle;
        }
        /// <summary>
        /// Prefers the pop icon resource and falls back to the main resource when that load gives
        /// null.
        /// </summary>
        public Sprite GetIconSprite(string configID)
        {
            var configs = Singleton<ExcavateGameCtrl>.Instance._Config.ExcavateItemsDic;
            var itemConfig = configs.TryGetDicValue(configID);
            if (itemConfig == null) return null;
            var bundle = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, itemConfig.PopIconResName);
            if (null == bundle)
                bundle = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, itemConfig.ResName);
            return bundle;
        }
        /// <summary>
        /// gameview 可挖掘的次数
        /// </summary>
        public int ExcavateHandleTimes()
        {
            // Fixed cap of 15 digs, used to clamp _HandleTimes.
            return 15;
        }
        private bool CanStartGame()
        {
            if(!IsFuncUnlocked())
            {
                ShowCanNotEnterPop();
                return false;
            }

            // With no plays left, the add-plays pop is opened instead of starting the game.
            if (Singleton<ExcavateGameCtrl>.Instance._State.RemainPlayTimes <= 0)
            {
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ExcavateGameTimesAdd>(PopWindowName.Pop_ExcavateGameTimesAdd);
                return false;
            }
            return true;
        }
        public bool OpenGameView()
        {
            if (!CanStartGame())
                return false;
            // The play is recorded only after both checks pass. The entry message is formatted
            // with -1 as the change shown.
            Singleton<ExcavateGameCtrl>.Instance._State.RecordPlay();
            var format = ExtendMethod.ToLanguage("Msg_ExcavateGame_EnterSuc_ReleaseTimes_Format1");
            UIRoot.Instance.ShowMessageCenter(string.Format(format, -1));
            MonoSingleton<GameViewManager>.Instance.OpenWindow<GameView_Excavate>(GameViewName.GameView_Excavate);
            EventCentre.Broadcast(GameEventType.OnEnterExcavateGame, new OnEnterExcavateGameArgs());
            return true;
        }
        /// <summary>
        /// Adds one fragment per list entry, so an ID listed twice gets two, then saves once.
        /// </summary>
        public void AddListFragBonus(List<string> bonuslist)
        {
            foreach (var v in bonuslist)
                Singleton<ItemSystem.CollectableItemsCtrl>.Instance.AddExcavateItemFrag(v, 1);
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }
        /// <summary>
        /// Sums the per-item bonus from CollectableItemsCtrl, doubling each item when isDouble,
        /// then adds the total as prepare points and saves. For example, bonuses 3 and 4 doubled
        /// give 14. A null list does nothing.
        /// </summary>
        public void GetCurListBonus(bool isDouble)
        {
            var list = _ExcavateTreasuresBonusID;
            if (null == list) return;
            int total = 0;
            foreach(var v in list)
            {
                int bonused = Singleton<ItemSystem.CollectableItemsCtrl>.Instance.GetExcavatGeteItemBonus(v);
                if (isDouble)
                    bonused *= 2;
                total += bonused;
            }
            Singleton<PlayerDataCtrl>.Instance.AppenPreparePoint(total, true);
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }
        public bool IsFuncUnlocked()
        {
            // Unlocked when the global professional level parses above 0. A missing config, or a
            // level that ToInt turns into 0, leaves it locked.
            var config = Singleton<Teacher.Professional.TeacherProfessionalCtrl>.Instance.TpcGlobal();
            if (config == null) return false;
            return config.PLv.ToInt(0) > 0 ? true : false;
        }
        public void ShowCanNotEnterMsg()
        {
            UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage(ExtendMethod.ToLanguage("Msg_ExcavateGame_EnterFail_Locked")));
        }
        public void ShowCanNotEnterPop()
        {
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ExcavateFuncLimited>(PopWindowName.Pop_ExcavateFuncLimited);
        }
    }
}
