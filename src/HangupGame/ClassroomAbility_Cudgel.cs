/*
 * Changes the cudgel ability's unlock rule from a student count to whether character "1008" has a
 * level above zero. It listens for that first-level-up event instead of student gains. After each
 * check, it refreshes the render lock overlay and the matching game item's visibility just as the
 * base does.
 */
using UnityEngine;

namespace HangupGame
{
    [RequireComponent(typeof(ClassroomAbilityRender_Cudgel))]
    public class ClassroomAbility_Cudgel : ClassroomAbility
    {
        protected override void RegisteUnlockListener()
        {
            // Replaces the base student-gained listener; it is registered and removed through the
            // base AddListener and RemoveListener.
            EventCentre.AddListener<OnCharacterLevelUpFirstArgs>(GameEventType.OnCharacterLevelUpFirst, OnCharacterLevelUp);
        }

        protected override void RemoveUnlockListener()
        {
            EventCentre.RemoveListener<OnCharacterLevelUpFirstArgs>(GameEventType.OnCharacterLevelUpFirst, OnCharacterLevelUp);
        }

        private void OnCharacterLevelUp(OnCharacterLevelUpFirstArgs args)
        {
            UpdateLockState();
        }

        protected override void UpdateLockState()
        {
            var ownCharacterData = Character.CharacterCtrl.Instance.FindOwnCharacterData("1008");
            // A level of zero or below keeps the ability locked.
            _IsLocked = ownCharacterData.Level <= 0;
            _Render.UpdateLockState();
            ToggleGameItemEnable();
        }
    }
}
