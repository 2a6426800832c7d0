/*
 * Teacher variant that also scales the object by a character bonus. It recomputes on any character
 * level-up, as well as on its own item's level-up.
 */
using Character;
using UnityEngine;

namespace HangupGame
{
    public class TeacherGameItem_Cudgel : TeacherGameItem
    {
        protected override void SetCondition()
        {
            base.SetCondition();
            // Adds a second trigger alongside the base listener, and RemoveCondition removes both.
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
            Singleton<CharacterCtrl>.Instance.GetCharacterBonus(1008, out float bonus);
            // A bonus of 50 gives a scale of 1.5 on x and y, with z left at 1; the scale is
            // recomputed from scratch each call, so it never compounds.
            float scale = bonus * 0.01f + 1;
            transform.localScale = new Vector3(scale, scale, 1);
        }
    }
}
