/*
 * Drives the excavation entry button. While enabled, it refreshes a lock style, a remaining-plays
 * counter and a recovery countdown every second and whenever handle times change. A click asks
 * ExcavateGameCtrl to open the game view. OnEnable and OnDisable add and remove the same four
 * listeners in pairs, so the button only reacts while active. When a professional level-up reports
 * level 1, a coroutine waits for that level-up pop to be handled and for other pops to finish,
 * then starts the excavation guide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace Excavate
{
    public class ExcavateEntryButton : MonoBehaviour
    {
        public UIButton _ExcavateButton;
        public UnityEngine.UI.Text _GameTimes;
        public UnityEngine.UI.Text _RecoverSecond;
        public DisplayChildSwitchTool _LockStyleDiff;
        /// <summary>
        /// Read through the singleton on every access, so it follows the current saved play state
        /// instead of holding a copy.
        /// </summary>
        public ExcavateState _State => Singleton<LocalDataCtrl>.Instance._PlayState.ExcavateState;
        private void OnEnable()
        {
            // Refreshed once immediately so the display is right before the first per-second tick
            // arrives.
            UpdateInfo();
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateInfo);
            EventCentre.AddListener<UpdateHandleTimesArgs>(GameEventType.UpdateHandleTimes, UpdateHandleTimes);
            _ExcavateButton.onClick.AddListener(OpenExcavate);
            //挖掘功能，职称升级到1级解锁
            EventCentre.AddListener<TeacherProfessionalUpArgs>(GameEventType.TeacherProfessionalUp, OnProfessionalUp);
        }
        private void OnDisable()
        {
            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateInfo);
            EventCentre.RemoveListener<UpdateHandleTimesArgs>(GameEventType.UpdateHandleTimes, UpdateHandleTimes);
            _ExcavateButton.onClick.RemoveListener(OpenExcavate);
            EventCentre.RemoveListener<TeacherProfessionalUpArgs>(GameEventType.TeacherProfessionalUp, OnProfessionalUp);
        }
        private void UpdateInfo()
        {
            // While locked, child 0 of the switch is shown and the countdown is blanked. The play
            // counter text keeps whatever it last showed.
            if (!Singleton<ExcavateGameCtrl>.Instance.IsFuncUnlocked())
            {
                _LockStyleDiff.Display(0);
                _RecoverSecond.text = "";
                return;
            }
            _LockStyleDiff.Display(1);
            _State.UpdateInfo();
            // For example, 2 remaining plays of a maximum of 5 shows "2/5". The countdown below
            // appears only while CurrentValue is under MaxValue and is blank when full.
            _GameTimes.text = $"{_State.RemainPlayTimes.ToString()}/{_State.MaxValue}";
            if (_State.CurrentValue < _State.MaxValue)
                _RecoverSecond.text = PassTimeUtility.SecondRecoverText(_State.remainSecond);
            else
                _RecoverSecond.text = "";
        }
        private void UpdateHandleTimes(UpdateHandleTimesArgs args)
        {
            UpdateInfo();
        }
        public void OpenExcavate()
        {
            if(Singleton<ExcavateGameCtrl>.Instance.OpenGameView())
            {
                WindowManager.Instance.CloseWindow();
            }
        }
        private void OnProfessionalUp(TeacherProfessionalUpArgs args)
        {
            // Only the level-up that reaches level 1 schedules the guide check, which matches
            // IsFuncUnlocked treating any level above 0 as unlocked.
            if (args.curPlv == 1)
            {
                CoroutineManager.Instance.AddCoroutine("ExcavateEntryButton_CheckGuide", ICheckGuide());
            }
        }
        /// <summary>
        /// Runs under a named coroutine. Unlock is checked again after both waits, so the guide
        /// never starts for a locked function.
        /// </summary>
        IEnumerator ICheckGuide()
        {
            //首先等待等待职称升级提示对话弹出
            yield return new WaitUntil(() =>
            {
                if (PopWindowManager._HandlingProcessWindow != null &&      // 处理队列有内容
                    null != PopWindowManager._HandlingProcessWindow._Pop && // 有Pop
                    PopWindowManager._HandlingProcessWindow._Pop.m_PopWindowName == PopWindowName.Pop_ProfessionalUp) //是升级提示Pop
                    return true;
                return false;
            });
            //等待其他对话弹出完成
            yield return new WaitWhile(() =>
            {
                return MonoSingleton<PopWindowManager>.Instance._HasPopOpenning;
            });
            //引导文本
            if (Singleton<ExcavateGameCtrl>.Instance.IsFuncUnlocked())
                MonoSingleton<GuideSystem.GuideManager>.Instance.StartGuide(GuideSystem.GuideGroupID.ExcavateGuide);
        }
    }
}
