/*
 * Overrides the cudgel ability's lock text with a fixed string instead of the unlock count.
 * Clicking a locked item shows a message with the localized name of character "1008".
 */
using Character;
using UnityEngine;

namespace HangupGame
{
    public class ClassroomAbilityRender_Cudgel : ClassroomAbilityRender
    {
        public override void UpdateLockState()
        {
            _LockText.text = $"3日签到解锁";
            _LockShow.gameObject.SetActive(_IsLocked);
        }

        public override void ClickLockedItem()
        {
            var charName = CharacterCtrl.Instance.FindConfig("1008").NameID.ToLanguage();
            UIRoot.Instance.ShowMessageCenter($"解锁角色 {charName} 后可开启");
        }
    }
}
