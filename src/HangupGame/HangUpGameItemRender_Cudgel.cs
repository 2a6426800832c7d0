/*
 * Lock display for the cudgel item: while locked it shows a fixed unlock label, and clicking it
 * names character 1008, in the current language, as the requirement.
 */
namespace HangupGame
{
    /// <summary>
    /// 棍子
    /// </summary>
    public class HangUpGameItemRender_Cudgel : HangUpGameItemRender
    {
        public override void UpdateLockState()
        {
            _LockText.text = "3日签到解锁";
            _LockShow.gameObject.SetActive(_IsLocked );
        }
        public override void ClickLockedItem()
        {
            string unlockCharacter = Singleton<Character.CharacterCtrl>.Instance.GetConfig("1008").NameID.ToLanguage();
            UIRoot.Instance.ShowMessageCenter(string.Format("解锁角色 {0} 后可开启",unlockCharacter));
        }
    }
}
