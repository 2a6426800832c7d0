/*
 * Popup listing collected bonus items, each with its icon and a held/needed fragment count. Its
 * button sends copies of the shown entries flying to the collection button of the teacher office
 * window. SetBonus must be called with the IDs before the entries show anything. When the flight
 * sequence completes, the copies are destroyed, this popup closes and the recall items window
 * opens. Closing also removes the button copy and clears the bonus list.
 */
using Character;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Excavate;

namespace ItemSystem
{
    [System.Serializable]
    public class Pop_ItemsCollectionComplete_Slot
    {
        public Transform _Transform;
        public Image _Icon;
        public Text _Text;
    }

    public class Pop_ItemsCollectionComplete : PopWindowBase
    {
        public Transform _View;
        public UIButton _Button;
        public List<Pop_ItemsCollectionComplete_Slot> _UI2Clone;

        /// <summary>
        /// Clones made by FlyUIEffect; null until the first flight.
        /// </summary>
        public List<Transform> _FlyingUI { get; private set; } = null;
        public List<string> _BonusID { get; private set; } = null;

        private Transform _FakerButton = null;

        public override void Init(PopWindowName Name)
        {
            base.Init(Name);
            _Button.onClick.AddListener(OnClickButton);
        }

        public override void Open()
        {
            base.Open();
            _View.gameObject.SetActive(true);
        }

        protected override void OnClose()
        {
            base.OnClose();
            DestroyFakeButton();
            // SetBonus keeps the caller's list rather than a copy, so this empties the caller's
            // list too.
            _BonusID.Clear();
        }
                
        public void OpenCollection()
        {
           PopWindowManager.Instance.OpenWindow<Pop_RecallItems>(PopWindowName.Pop_RecallItems);
        }

        /// <summary>
        /// Copies the given object into this popup at its world position and scale; the copy stays
        /// in _FakerButton until close.
        /// </summary>
        private void CreateFakeButton(Transform origin)
        {
            _FakerButton = Instantiate(origin.gameObject).transform;
            _FakerButton.transform.SetParent(transform, false);
            _FakerButton.transform.localScale = origin.localScale;
            _FakerButton.transform.position = origin.position;
        }

        private void DestroyFakeButton()
        {
            if (null != _FakerButton && null != _FakerButton.gameObject)
            {
                Destroy(_FakerButton.gameObject);
            }
        }

        // 飞行ui特效
        private void FlyUIEffect()
        {
            // 目标
            var window_model = WindowManager.Instance.GetWindow<Window_TeacherOffice>(WindowName.Window_TeacherOffice);
            var button = window_model._Collection;
            // A copy of the window's collection render is placed in this popup, while the flights
            // aim at the real collection button's position.
            CreateFakeButton(window_model._CollectionRender);
            Vector3 targetPos = button.transform.position;
            float jumpTime = 0.5f;
            float delayTime = 0.3f;
            float scaleTime = 0.3f;
            int i= 0;

            // flying
            _FlyingUI = new List<Transform>();

            // ani..
            Sequence s = DOTween.Sequence();

            // Only active entries fly, one after another: each waits i × 0.3 s, moves for 0.5 s
            // and shrinks for 0.3 s. These steps are appended, so three entries take 0.8 + 1.1 +
            // 1.4 = 3.3 s.
            foreach (var item in _UI2Clone)
            {
                if (item._Transform.gameObject.activeSelf)
                {
                    var temp = Instantiate(item._Transform);
                    temp.transform.SetParent(transform, false);
                    temp.transform.localScale = item._Transform.localScale;
                    // Scale, size and world position are copied from the entry so the clone starts
                    // looking the same and in the same place.
                    temp.GetComponent<RectTransform>().sizeDelta = item._Transform.GetComponent<RectTransform>().sizeDelta;
                    temp.transform.position = item._Transform.position;
                    s.Append(temp.transform.DOMove(targetPos, jumpTime).SetDelay(i * delayTime));
                    s.Append(temp.DOScale(Vector2.zero, scaleTime));
                    _FlyingUI.Add(temp);
                    i++;
                }
            }

            s.OnComplete(() =>
            {
                DestroyFlyings();
                Close();
                OpenCollection();
            });

            // The real view is hidden at once, leaving the clones to play out the flight.
            _View.gameObject.SetActive(false);
        }

        private void DestroyFlyings()
        {
            if (null == _FlyingUI) return;

            foreach (var item in _FlyingUI)
            {
                Destroy(item.gameObject);
            }

            _FlyingUI.Clear();
        }

        /////////////////////////////////////////////////////////////////
        /////////////////////////// ui handler///////////////////////////
        /////////////////////////////////////////////////////////////////

        #region ui handler

        private void OnClickButton()
        {
            FlyUIEffect();
        }
        #endregion

        /////////////////////////////////////////////////////////////////
        ///////////////////////  logic  /////////////////////////////////
        /////////////////////////////////////////////////////////////////

        #region logic

        public void SetBonus(List<string> bonusID)
        {
            _BonusID = bonusID;
            UpdateIconWithData();
        }

        public void UpdateIconWithData()
        {
            // 不存在 直接返回
            if (null == _BonusID) return;

            var count = _UI2Clone.Count;
            // Entries beyond the number of IDs are hidden, and IDs beyond the number of entries
            // are not shown. The text reads held/needed, e.g. 3 of 5 fragments shows 3/5.
            for (int i = 0; i < count; i++)
            {
                if (i < _BonusID.Count)
                {
                    var id = _BonusID[i];
                    _UI2Clone[i]._Transform.gameObject.SetActive(true);
                    _UI2Clone[i]._Icon.sprite = Excavate.ExcavateGameCtrl.Instance.GetResSprite(id);
                    var have_need = CollectableItemsCtrl.Instance.GetFragCollectInfo(id);
                    _UI2Clone[i]._Text.text = string.Format("{0}/{1}", have_need.Item1, have_need.Item2);
                }
                else
                {
                    _UI2Clone[i]._Transform.gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }
}
