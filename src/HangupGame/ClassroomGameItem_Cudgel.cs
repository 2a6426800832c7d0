/*
 * Extends a classroom game item so that its size also follows the 1008 bonus. After the base speed
 * setup, it scales x and y by one plus that bonus as a percentage. It recomputes on any character
 * level-up as well as on its own item level-ups.
 */
using UnityEngine;

namespace HangupGame
{
    public class ClassroomGameItem_Cudgel : ClassroomGameItem
    {
        protected override void SetCondition()
        {
            base.SetCondition();
            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        protected override void RemoveCondition()
        {
            base.RemoveCondition();
            EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        private void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
        {
            UpdateData();
        }

        protected override void UpdateData()
        {
            base.UpdateData();
            float extraState;
            Character.CharacterCtrl.Instance.GetCharacterBonus(1008, out extraState, 0f);
            var extraFactor = 1 + extraState * 0.01f;
            // A bonus of 50 gives a scale of 1.5 on x and y, with z kept at 1.
            transform.localScale = new Vector3(extraFactor, extraFactor, 1);
        }
    }
}
