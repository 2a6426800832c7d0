/*
 * Shows one usable item's icon and count as a button that opens the drink-use popup, and hides the
 * count display while the count is zero or less. Init can be called before Start with another ID;
 * the _Inited flag makes only the first call take effect. OnDestroy unsubscribes only if Init ran.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ItemSystem
{
    public class DrintItemUI : MonoBehaviour
    {
        public string _ItemID;

        public bool _Inited { get; private set; }

        protected virtual void Start()
        {
            Init(_ItemID);
        }

        public void Init(string itemID)
        {
            // Guards against Start repeating an explicit Init, which would otherwise add the click
            // listener and both event listeners a second time.
            if (_Inited)
            {
                return;
            }

            _Inited = true;

            _Icon.sprite = Excavate.ExcavateGameCtrl.Instance.GetResSprite(itemID);
            _Button.onClick.AddListener(OnClickButton);

            // The data record is kept and re-read on each refresh, so count changes made through
            // UseableItemsCtrl appear after the next add or use event.
            _Data = Singleton<UseableItemsCtrl>.Instance.FindData(itemID);

            // The listeners are added once and removed in OnDestroy, and any add or use event
            // triggers a refresh, not only this item's.
            EventCentre.AddListener<OnAddItemArgs>(GameEventType.OnAddItem, OnAddItem);
            EventCentre.AddListener<OnUseItemSucArgs>(GameEventType.OnUseItemSuc, OnUseItemSuc);
            UpdateInfo();
        }

        [Space]
        public Transform _RenderNode;
        public UIButton _Button;
        public Image _Icon;
        public Text _NumberText;

        //⏫ !!!重要!!!
        public UseableItemsData _Data;
        /// <summary>
        /// The popup receives _Data.ID, which is the ID passed to Init and may differ from _ItemID.
        /// </summary>
        private void OnClickButton()
        {
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_UseItem_Drink>(PopWindowName.Pop_UseItem_Drink).Setdata(_Data.ID);
        }

        private void UpdateInfo()
        {
            // At zero or fewer items the whole render node is hidden and the count text is left as
            // it was. A count of 3 shows "x3".
            if (_Data.Count <= 0)
            {
                _RenderNode.gameObject.SetActive(false);
            }
            else
            {
                _RenderNode.gameObject.SetActive(true);
                _NumberText.text = string.Format("x{0}", _Data.Count);
            }
        }

        private void OnDestroy()
        {
            if (!_Inited)
            {
                return;
            }

            EventCentre.RemoveListener<OnAddItemArgs>(GameEventType.OnAddItem, OnAddItem);
            EventCentre.RemoveListener<OnUseItemSucArgs>(GameEventType.OnUseItemSuc, OnUseItemSuc);
        }

        private void OnAddItem(OnAddItemArgs args)
        {
            UpdateInfo();
        }

        private void OnUseItemSuc(OnUseItemSucArgs args)
        {
            UpdateInfo();
        }
    }
}
