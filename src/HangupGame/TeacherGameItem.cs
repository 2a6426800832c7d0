/*
 * Controls the scene object for an item: a ReboundItem whose speed, rotation base and retrigger
 * delay come from the item's bonus values and a character bonus, recomputed on enable and when
 * this item levels up. Trigger callbacks make a touching Student try to get a book when contact
 * starts, and again each time the stay timer reaches _TriggerDelay; Update advances that timer.
 * Pausing stops the motion through moveScaleFactor, and HangUpGameItem shows or hides the object
 * through ToggleVisible.
 */
using Character;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace HangupGame
{
    public class TeacherGameItem : GameBase
    {
        public int ItemID;

        [SerializeField]
        private ReboundItem _Rebound;
        public ReboundItem Rebound => _Rebound;

        /// <summary>
        /// Seconds since the last book attempt; it advances only while _TriggerStartFlag is set.
        /// </summary>
        float _TriggerStayTimer = 0;
        public float _TriggerDelay;
        bool _TriggerStartFlag = false;
        Student currentTriggetTarget;

        protected override void OnAwake()
        {
            Rebound.Init();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateData();
            SetCondition();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveCondition();
        }

        protected virtual void SetCondition()
        {
            EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnLevelUp);
        }

        protected virtual void RemoveCondition()
        {
            EventCentre.RemoveListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnLevelUp);
        }

        protected virtual void UpdateData()
        {
            Singleton<CharacterCtrl>.Instance.GetCharacterBonus(1009, out float bonus);
            // The bonus is a percentage: a bonus of 20 gives a ratio of 1.2, so a lastValue of 3
            // gives a moveSpeed of 3.6.
            float ratio = 1 + bonus * 0.01f;
            Rebound.moveSpeed = float.Parse(Singleton<GameItemCtrl>.Instance.GetItemBonusValue(ItemID).lastValue) * ratio;
            // The rotation uses the unscaled bonus value, with a floor of 0.1.
            Rebound.rotateBase = Mathf.Max(0.1f, float.Parse(Singleton<GameItemCtrl>.Instance.GetItemBonusValue(ItemID).lastValue));
            // The delay is floored at the current frame time. float.Parse throws if the bonus
            // strings are not numeric.
            _TriggerDelay = Mathf.Max(Time.deltaTime, float.Parse(Singleton<GameItemCtrl>.Instance.GetItemBonusValue(ItemID).lastValue2));
        }

        private void OnLevelUp(OnItemLvUpArgs args)
        {
            // The event fires for every item, so only this item's id triggers an update.
            if (ItemID.ToString() != args.itemID)
                return;

            UpdateData();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!other.name.Contains("student"))
                return;

            currentTriggetTarget = other.GetComponent<Student>();
            if (null != currentTriggetTarget)
            {
                // Starts the stay timer from zero for the new contact.
                _TriggerStartFlag = true;
                _TriggerStayTimer = 0;
                currentTriggetTarget.TryGetBook();
            }
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            if (!other.name.Contains("node"))
                return;
            if (_TriggerDelay <= 0)
                return;

            // With a delay of 0.5, each time the timer reaches 0.5 seconds it resets, and the
            // Student tries again.
            if (_TriggerStayTimer >= _TriggerDelay)
            {
                _TriggerStayTimer = 0;
                currentTriggetTarget = other.GetComponent<Student>();
                if (null != currentTriggetTarget)
                    currentTriggetTarget.TryGetBook();
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            // Any exit stops the timer and resets it.
            _TriggerStayTimer = 0;
            _TriggerStartFlag = false;
        }

        public void ToggleVisible(bool visible)
        {
            this.gameObject.SetActive(visible);
        }

        protected override void OnPauseToggle(bool pause)
        {
            base.OnPauseToggle(pause);
            if (pause)
                Rebound.moveScaleFactor = 0;
            else
                Rebound.moveScaleFactor = 1;
        }

        private void Update()
        {
            if (_TriggerStartFlag)
                _TriggerStayTimer += Time.deltaTime;
        }
    }
}
