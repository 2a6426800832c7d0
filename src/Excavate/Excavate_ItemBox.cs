/*
 * One result slot showing an item's sprite and its fragment progress, with a style switch between
 * ink and other items.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Excavate
{
    public class Excavate_ItemBox : MonoBehaviour
    {
        public Image _Icon;
        public Emoji.EmojiMessage _Info;
        public DisplayChildSwitchTool _Diff;
        public void SetRectStyle(bool isInk)
        {
            // Ink items show child 1 of the switch, all others child 0.
            if(isInk)
            {
                _Diff.Display(1);
            }
            else
            {
                _Diff.Display(0);
            }
        }
        public void UpdateInfo(string itemID)
        {
            _Icon.sprite = Singleton<ExcavateGameCtrl>.Instance.GetResSprite(itemID);
            var fragInfo = Singleton<ItemSystem.CollectableItemsCtrl>.Instance.GetFragCollectInfo(itemID);
            // When the first count reaches the second, the full-collect text is shown; otherwise
            // it shows "first/second", such as "3/5". A first count of 0 is also logged as an
            // error.
            if(fragInfo.Item1 >= fragInfo.Item2)
            {
                _Info.SetMessage("UI_CollectionItem_FullCollect".ToLanguage());
            }
            else
            {
                _Info.SetMessage($"{fragInfo.Item1}/{fragInfo.Item2}");
            }
            if(fragInfo.Item1 == 0)
            {
                Debug.LogError("当前存在物品碎片数量==0的情况，物品ID " + itemID);
            } 
        }
    }
}
