using UnityEngine;

namespace HangupGame
{
    /// <summary>
    /// The look of a classroom ability: icon, grey state, texts, level-up effect, lock and hints.
    /// </summary>
    public interface IClassroomAbilityRender
    {
        void Init(ClassroomAbility hangUpGameItem);
        Sprite GetIcon();
        void SetIconGrey(bool isGrey);
        void PlayLevelUpEffect();
        void UpdateItemText();
        void ClickLockedItem();
        void UpdateLockState();
        void ShowHandtips(float time);
        bool IsInViewport();
    }
}
