/*
 * Shows the treasures found in the current dig as icons in a row of bonus slots, and flies each
 * new treasure's icon into its slot. Slot i shows bonus ID i from ExcavateGameCtrl's shared list.
 * A new treasure goes to the slot at the list's last index, so its ID must already be in the list
 * when FlyBonus runs. The slot fills only when the flight tween ends, and _SomeThingFlying stays
 * set from the call until then.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Excavate
{
    public class ExcavateBonusPannel : MonoBehaviour
    {
        public static ExcavateBonusPannel Instance;

        /// <summary>
        /// Each slot's _Index must equal its list position; CheckIndex logs an error otherwise.
        /// </summary>
        public List<ExcavateBonusSlot> _Slots;
        public Transform _AnimFloatAnchor;


        public static bool _SomeThingFlying = false;

        private List<Sequence> _SampleIconSeqs = new List<Sequence>(); // 飞这东西的序列动画

        private void OnEnable()
        {

            Instance = this;
            CheckIndex();
        }
        private void OnDisable()
        {
            if(Instance == this)
            {
                Instance = null;
            }

            // Kill(true) completes each tween and runs its OnComplete, which removes it from
            // _SampleIconSeqs, so the loop walks a copy of the list.
            foreach (var item in _SampleIconSeqs.ToArray())
            {
                if(null != item)
                {
                    item.Kill(true);
                }             
            }
            _SampleIconSeqs.Clear();
        }


        // 检查下 index 是否正确
        private void CheckIndex()
        {
            var slotCount = _Slots.Count;
            for (int i = 0; i < slotCount; i++)
            {
                if (_Slots[i]._Index != i)
                {
                    Debug.LogError(string.Format("{0} index 设置异常", _Slots[i]));
                }
            }
        }

        public void ResetSlots()
        {
            foreach (var item in _Slots)
            {
                item.ToggleIconVisible(false);
            }
        }

        // 飞奖励到空插槽
        public void FlyBonus(ExcavateTreasure newTreasure)
        {
            // 目标
            var icon = newTreasure._Icon;
            var originParent = icon.transform.parent;

            var emptySlot = GetEmptySlot();
            RectTransform targetIconTrans = emptySlot._Icon.GetComponent<RectTransform>();

            _SomeThingFlying = true;

            // Time.time in the key keeps repeated calls as separate timers; the copy is made after
            // 0.5 s.
            MonoSingleton<TimerManager>.Instance.AddTimer(string.Format("Key_FlyBonus_{0}", Time.time), 0.5f, () =>
            {
                // 伪造的节点对象
                GameObject sampleIcon = GameObject.Instantiate<GameObject>(icon.gameObject);
                RectTransform rect_transform = sampleIcon.GetComponent<RectTransform>();
                icon.gameObject.SetActive(false);
                // Parenting to the original parent first gives the copy the original's local
                // layout. Re-parenting with world position kept then moves it under the float
                // anchor without moving it on screen.
                rect_transform.SetParent(originParent, false);
                rect_transform.SetParent(_AnimFloatAnchor, true);
                rect_transform.position = icon.GetComponent<RectTransform>().position;
                rect_transform.anchorMax = targetIconTrans.anchorMax;
                rect_transform.anchorMin = targetIconTrans.anchorMin;
                rect_transform.pivot = targetIconTrans.pivot;
                // 序列动画
                Sequence seq = DOTween.Sequence();
                int time = 1;

                // SetRelative makes this add 0.2 to the scale. Then the move and an absolute scale
                // to 0.5 run together, e.g. scale 1 goes to 1.2 over 1 s, then to 0.5 over the
                // next second.
                seq.Append(rect_transform.DOScale(Vector2.one * 0.2f, 1).SetRelative());
                seq.Append(rect_transform.DOMove(targetIconTrans.position, time));
                seq.Join(rect_transform.DOScale(Vector2.one * 0.5f, time));

                _SampleIconSeqs.Add(seq);
                seq.OnComplete(() =>
                {
                    Destroy(sampleIcon);

                    _SampleIconSeqs.Remove(seq);

                    UpdateTreasuresIcon(emptySlot._Index);

                    _SomeThingFlying = false;
                });
            });
        }

        // 获取最右侧空插槽
        private ExcavateBonusSlot GetEmptySlot()
        {
            // The newest ID sits at Count - 1; e.g. with three IDs slot 2 is returned. An empty
            // list maps to slot 0, and an index past the last slot gives null.
            int emptySlotIndex = ExcavateGameCtrl.Instance._ExcavateTreasuresBonusID.Count - 1;
            emptySlotIndex = Mathf.Max(0, emptySlotIndex);
            var slotCount = _Slots.Count;
            for (int i = 0; i < slotCount; i++)
            {
                if (i == emptySlotIndex)
                {
                    return _Slots[i];
                }
            }

            return null;
        }

        private void UpdateAllTreasuresIcon()
        {
            var ids = ExcavateGameCtrl.Instance._ExcavateTreasuresBonusID;
            // e.g. 2 IDs and 4 slots show slots 0-1 and hide 2-3.
            for (int i = 0, j = _Slots.Count; i < j; i++)
            {
                if (i < ids.Count)
                {
                    _Slots[i].ToggleIconVisible(true);
                    _Slots[i].SetIcon(ids[i]);
                }
                else
                {
                    _Slots[i].ToggleIconVisible(false);
                }
            }
        }

        private void UpdateTreasuresIcon(int i)
        {
            var ids = ExcavateGameCtrl.Instance._ExcavateTreasuresBonusID;
            if (i < ids.Count)
            {
                _Slots[i].ToggleIconVisible(true);
                _Slots[i].SetIcon(ids[i]);
            }
            else
            {
                _Slots[i].ToggleIconVisible(false);
            }
        }
    }
}
