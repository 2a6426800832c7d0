/*
 * Data holders for result displays: fragment progress with a derived collected state and label,
 * plus a plain sprite-and-text pair.
 */
using UnityEngine;
namespace Excavate
{
    public class ExcavateResultInfo
    {
        public string _ID;
        public int _NeedFrag;// 0 表示不是可收集物品
        public int _CurrentFrag;
        public Sprite _UseSprite;

        public bool _IsCollected
        {
            get
            {
                // With _NeedFrag 0, any non-negative count counts as collected, so _ShowText gives
                // the full-collect text. A count of 2 of 5 gives "2/5".
                return _CurrentFrag >= _NeedFrag;
            }
        }
        public bool _IsCollectAble//是否为可收集物品
        {
            get
            {
                return _NeedFrag > 0;
            }
        }
        public string _ShowText
        {
            get
            {
                if (_IsCollected)
                    return "UI_CollectionItem_FullCollect".ToLanguage();
                return $"{_CurrentFrag}/{_NeedFrag}";
            }
        }
    }
    public class ExcavateResultInfo2
    {
        public Sprite _Sprite;
        public string _Text;
    }
}
