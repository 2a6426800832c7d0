/*
 * Configures a moving classroom item from its ability's bonus values. On each enable, and on
 * level-ups of its own item, it sets the rebound move speed, the rotation base and the collector's
 * repeat delay. Pausing stops movement by setting the rebound's move scale to 0, and unpausing
 * restores 1.
 */
using System.Linq;
using UnityEngine;

namespace HangupGame
{
    public class ClassroomGameItem : GameBase
    {
        public int ItemID;
        public ClassroomGameItemCollector _Collector;
        [SerializeField]
        private ReboundItem _Rebound;
        public ReboundItem Rebound { get { return _Rebound; } }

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

        #region
        protected virtual void SetCondition()
        {
            EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnLevelUp);
        }

        protected virtual void RemoveCondition()
        {
            EventCentre.RemoveListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnLevelUp);
        }
        #endregion

        protected virtual void UpdateData()
        {
            float extraState;
            Character.CharacterCtrl.Instance.GetCharacterBonus(1009, out extraState, 0f);
            // The 1009 bonus acts as a percentage: a bonus of 25 gives a factor of 1.25, so a base
            // speed of 4 becomes 5.
            var extraFactor = 1 + extraState * 0.01f;
            Rebound.moveSpeed = float.Parse(ClassroomAbilityCtrl.Instance.GetItemBonusValue(ItemID).lastValue) * extraFactor;
            // Rotation uses the same base value without the bonus, floored at 0.1.
            Rebound.rotateBase = Mathf.Max(0.1f, float.Parse(ClassroomAbilityCtrl.Instance.GetItemBonusValue(ItemID).lastValue));

            // lastValue2 becomes the collector delay, floored at the frame time of this call.
            _Collector._TriggerDelay = Mathf.Max(Time.deltaTime, float.Parse(ClassroomAbilityCtrl.Instance.GetItemBonusValue(ItemID).lastValue2));
        }

        private void OnLevelUp(OnItemLvUpArgs args)
        {
            if (ItemID.ToString() != args.itemID) return;
            UpdateData();
        }

        public void ToggleVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }

        protected override void OnPauseToggle(bool pause)
        {
            base.OnPauseToggle(pause);
            this.Rebound.moveScaleFactor = pause ? 0 : 1;
        }
    }
}
