/*
 * Spawns bulbs from a prefab that jump from _StartPos to random points inside _DropRange. It
 * collects all of them at once, either when the player picks the group or when a bonus event for
 * this teacher arrives. CreateBulbs only records a count, and Update applies it on the next frame.
 * A pickup shows floating bonus text, plays a sound, joins every bulb's pickup sequence, and on
 * completion runs the callback and destroys all bulbs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Emoji;
using UnityEngine;

namespace Teacher
{
    public class PreparePointBulbCreator : MonoBehaviour
    {
        public int _LimitBulbCount = 20;

        public string _TeacherID;

        /// <summary>
        /// Holds the live bulbs; _Count reports this list's size.
        /// </summary>
        private List<PreparePointBulb> _Instances = new List<PreparePointBulb>();

        /// <summary>
        /// Holds the pending creation count, where zero means no request, and a later CreateBulbs
        /// in the same frame replaces an earlier one.
        /// </summary>
        private int _NeedBulbRequest;

        public RectTransform _StartPos;

        public RectTransform _DropRange;

        public PreparePointBulb _Prefab;

        /// <summary>
        /// 准备点数获取提示文本
        /// </summary>
        public Animator _PreparePointBonusAnim;

        public EmojiMessage _PreparePointBonusText;

        public int _Count => _Instances.Count;

        public void Init(string teacherID)
        {
            this._TeacherID = teacherID;
        }

        private void Start()
        {
            EventCentre.AddListener<OnGetPreparePointBonusArgs>(GameEventType.OnGetPreparePointBonus, OnGetPreparePointBonus);
        }

        private void OnDestroy()
        {
            EventCentre.RemoveListener<OnGetPreparePointBonusArgs>(GameEventType.OnGetPreparePointBonus, OnGetPreparePointBonus);
        }

        private void OnGetPreparePointBonus(OnGetPreparePointBonusArgs args)
        {
            // Bonus events for other teachers are ignored.
            if (args._TeacherID != _TeacherID)
            {
                return;
            }

            // The event's total bonus string becomes the floating text, and no callback runs.
            _PickUpGroup(null, args._TotalBonus);
        }

        private void Update()
        {
            if (_NeedBulbRequest != 0)
            {
                ExcuteCreateBulbs(_NeedBulbRequest);
                _NeedBulbRequest = 0;
            }
        }

        public void CreateBulbs(int totalBulbNumber)
        {
            _NeedBulbRequest = totalBulbNumber;
        }

        private void ExcuteCreateBulbs(int bulbNumber)
        {
            // Requests are capped at _LimitBulbCount; with the default of 20, a request of 25
            // creates 20, and a negative request is clamped to 0 and clears every bulb.
            bulbNumber = Mathf.Clamp(bulbNumber, 0, _LimitBulbCount);
            if (bulbNumber <= 0)
            {
                DestroyAllInstance();
                return;
            }

            // Shrinking rebuilds from scratch: with 8 existing and a request of 5, all 8 are
            // destroyed and 5 new ones jump in. Growing only tops up: with 5 existing and a
            // request of 8, three more are created.
            if (bulbNumber < _Count)
            {
                DestroyAllInstance();
                for (int i = bulbNumber; i > 0; i--)
                {
                    CreateBulb();
                }

                return;
            }

            for (int i = _Count; i < bulbNumber; i++)
            {
                CreateBulb();
            }
        }

        private void CreateBulb()
        {
            var created = Instantiate(_Prefab.gameObject);
            var script = created.GetComponent<PreparePointBulb>();
            var targetWPos = _DropRange.GetRandomWorldPoint();

            // Passing false keeps the prefab's local layout under this transform instead of its
            // world position.
            created.transform.SetParent(this.transform, false);
            script._Group = this;
            script.Jump(_StartPos.position, targetWPos);
            _Instances.Add(script);
        }

        /// <summary>
        /// 玩家拾取组
        /// </summary>
        public void PlayerPickUpGroup()
        {
            _PickUpGroup(() =>
            {
                //发送拾取数据
                EventCentre.Broadcast(
                    GameEventType.OnPlayerPickUpBulb,
                    new OnPlayerPickUpBulbArgs(_TeacherID));
            });
        }

        bool _IsPicking;

        private void _PickUpGroup(Action callback, string pickText = null)
        {
            // With no bulbs there is no text, no sound and no callback, so the player broadcast is
            // not sent.
            if (_Instances == null || _Instances.Count == 0)
            {
                return;
            }

            //避免每次命中时播放特效音效
            if (_IsPicking)
            {
                return;
            }

            // The flag is cleared only in the sequence's OnComplete, so hits during the animation
            // are dropped.
            _IsPicking = true;
            PlayBulbBonuText(pickText);

            var seq = DOTween.Sequence();
            Sequence pickAnim = null;
            foreach (var curr in _Instances)
            {
                // Bulbs that were already picked return null and are left out of the group
                // sequence.
                pickAnim = curr.PickUp();
                if (pickAnim != null)
                {
                    seq.Join(pickAnim);
                }
            }

            // On completion the callback runs first, then the flag resets, then every bulb is
            // destroyed and the list is cleared.
            seq.OnComplete(() =>
            {
                callback?.Invoke();
                _IsPicking = false;
                DestroyAllInstance();
            });

            //在外面播放声效
            SoundManager.Instance.PlayEffect(SoundName.click);
        }

        /// <summary>
        /// 拾取后文本显示
        /// </summary>
        /// <param name="bonus"></param>
        public void PlayBulbBonuText(string bonus)
        {
            string finalText = bonus;
            // When no text is passed, it shows this teacher's total prepare bonus from
            // TeacherCharacterCtrl.
            if (string.IsNullOrEmpty(bonus))
            {
                finalText = TeacherCharacterCtrl.Instance.GetTotalPrepareBonus(_TeacherID).ToString();
            }

            // Starting at normalized time 0 restarts the float-up animation, even if it is still
            // playing.
            _PreparePointBonusAnim.Play("TextFloatUp", 0, 0);
            _PreparePointBonusText.SetMessage($"[{EmojiID.PreparePoint.ToString()}] +{finalText}");
        }

        private void DestroyAllInstance()
        {
            foreach (var curr in _Instances)
            {
                // Uses Unity's null check to skip bulbs whose own pickup completion has already
                // destroyed them.
                if (null == curr || null == curr.gameObject)
                {
                    continue;
                }

                Destroy(curr.gameObject);
            }

            _Instances.Clear();
        }
    }
}
