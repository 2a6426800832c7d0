/*
 * Shows the school master's patrol animation in response to work start and end events from the
 * controller. A start coroutine waits until no earlier start is still Active, then reveals the
 * animator, puts the main anchor at the world origin and plays Idle; an exit coroutine waits for
 * that Active state, plays RunAway, tweens the anchor to the exit anchor's x position and hides
 * it. The two coroutines hand off through _ScMtState, and each may cancel the other by coroutine
 * name depending on whether work is still running when it finishes.
 */
using DG.Tweening;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

namespace SchoolMaster
{
    public class SchoolMasterAnim : MonoBehaviour
    {
        public Animator _Animator;
        public Transform _MainMoveAnchor;
        public Transform _LeftAnchor;
        public Transform _RightAnchor;
        public Transform _ExitAnchor;

        float _ExitDuration = 2;

        /// <summary>
        /// Set to Active when a start has finished and to Hide when an exit has finished; both
        /// coroutines wait on it.
        /// </summary>
        SchoolMasterAnim_MoveDirection _ScMtState;

        /// <summary>
        /// Listeners are added here and removed only in OnDestroy, so start and end events are
        /// handled even while the component is disabled.
        /// </summary>
        void Awake()
        {
            ToggleVisible(false);
            EventCentre.AddListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, SchoolMasterWorkStart);
            EventCentre.AddListener< SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, SchoolMasterWorkEnd);
            EventCentre.AddListener<OnSchoolMasterEternalActiveToggleArgs>(GameEventType.OnSchoolMasterEternalActiveToggle, OnSchoolMasterEternalActiveToggle);
        }

        private void OnEnable()
        {
            // Start events are broadcast once per work period, so a period already running when
            // this is enabled is caught up here.
            CheckEnable();
        }

        void OnDestroy()
        {
            EventCentre.RemoveListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, SchoolMasterWorkStart);
            EventCentre.RemoveListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, SchoolMasterWorkEnd);
            EventCentre.RemoveListener<OnSchoolMasterEternalActiveToggleArgs>(GameEventType.OnSchoolMasterEternalActiveToggle, OnSchoolMasterEternalActiveToggle);
        }

        void OnSchoolMasterEternalActiveToggle(OnSchoolMasterEternalActiveToggleArgs args)
        {

        }

        void ToggleVisible(bool visible)
        {
            _Animator.gameObject.SetActive(visible);
        }
        void SchoolMasterWorkStart(SchoolMasterWorkStartArgs args)
        {
            StartPatrol();
        }

        void SchoolMasterWorkEnd(SchoolMasterWorkEndArgs args)
        {
            FinishPatrol();
        }


        void CheckEnable()
        {
            if (Singleton<SchoolMasterCtrl>.Instance.StillWork)
                StartPatrol();
        }
        public void StartPatrol()
        {
            CoroutineManager.Instance.AddCoroutine("SchoolMasterAnim_IPatrolStart", IPatrolStart());
        }
        IEnumerator IPatrolStart()
        {

            //等待离开动画结束
            yield return new WaitWhile(() => _ScMtState == SchoolMasterAnim_MoveDirection.Active);
            //显示动画
            ToggleVisible(true);
            _MainMoveAnchor.position = Vector2.zero;
            //进入到站立状态
            PlayAnim("Idle");
            _ScMtState = SchoolMasterAnim_MoveDirection.Active;

            // An exit left from before this start is dropped while work is on; one for an end
            // event that came meanwhile plays.
            if (Singleton<SchoolMasterCtrl>.Instance.StillWork)
                CoroutineManager.Instance.RemoveCoroutine("SchoolMasterAnim_IPatrolExit");
        }
        public void FinishPatrol()
        {
            CoroutineManager.Instance.AddCoroutine("SchoolMasterAnim_IPatrolExit", IPatrolExit());
        }
        IEnumerator IPatrolExit()
        {
            //动画已经完全处在可切换阶段时
            yield return new WaitUntil(() => _ScMtState == SchoolMasterAnim_MoveDirection.Active);
            //播放逃跑动画，退出
            PlayAnim("RunAway");
            // The move takes _ExitDuration seconds, 2 unless changed, and only changes x, leaving
            // y and z as they are.
            yield return _MainMoveAnchor.transform.DOMoveX(_ExitAnchor.position.x, _ExitDuration).WaitForCompletion();
            ToggleVisible(false);
            // Hide releases the WaitWhile in any IPatrolStart that is queued behind this exit; the
            // start is dropped only when work has ended again.
            _ScMtState = SchoolMasterAnim_MoveDirection.Hide;
            if (!Singleton<SchoolMasterCtrl>.Instance.StillWork)
                CoroutineManager.Instance.RemoveCoroutine("SchoolMasterAnim_IPatrolStart");
        }
        void PlayAnim(string stateName)
        {
            _Animator.Play(stateName, 0, -1);
        }

        /// <summary>
        /// The Conditional attribute strips calls to this method unless the Verbose symbol is
        /// defined.
        /// </summary>
        [Conditional("Verbose")]
        void Log(object message, Color? color = null)
        {
            message = "校长==>" + message;
        }
    }
}
