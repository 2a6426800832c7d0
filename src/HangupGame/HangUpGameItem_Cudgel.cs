/*
 * Lets this item unlock through a character instead of the default unlock rule. It replaces the
 * student-gained listener with a first-character-level-up listener, and it replaces the lock
 * check.
 */
using Character;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HangupGame
{
    [RequireComponent(typeof(HangUpGameItemRender_Cudgel))]
    public class HangUpGameItem_Cudgel : HangUpGameItem
    {
        protected override void RegisteUnlockListener()
        {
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
            var data = Singleton<CharacterCtrl>.Instance.GetOwnCharacterData("1008");
            // Locked while the owned character data under this id has a level of zero or below.
            _IsLocked = data.Level <= 0;

            _Render.UpdateLockState();
            ToggleGameItemEnable();
        }
    }
}
