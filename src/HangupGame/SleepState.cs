/*
 * Classmate state for a sleeping student. Entering resets the timer and sets the sleep style.
 * Reason wakes the student through WakeUpStudent once time asleep exceeds the maximum or the
 * committee starts patrolling.
 */
using UnityEngine;

namespace HangupGame
{
    public class SleepState : FSMState
    {
        private Student classmate;
        private float sleepTimer;
        private float sleepLimitMax;

        public SleepState(GameObject linkGo) : base(linkGo, StateID.Classmate_Sleep)
        {
            classmate = linkGo.GetComponent<Student>();
            sleepTimer = 0;
            var maxLimit = Singleton<LocalConfigsCtrl>.Instance._GameConfig.SleepLimit[1];
            float state;
            Character.CharacterCtrl.Instance.GetCharacterBonus(1004, out state, 0f);
            // The maximum sleep is the config's second limit minus the 1004 bonus, floored at
            // zero. Eight minus three gives 5 seconds; eight minus ten gives 0, so the student
            // wakes on the first frame.
            sleepLimitMax = Mathf.Max(0, maxLimit - state);
        }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null == classmate) return;
            sleepTimer = 0;
            classmate.SwitchStudentStyle(StudentStyle.Sleep);
        }

        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }

        public override void Act(GameObject player)
        {
        }

        public override void Reason(GameObject player)
        {
            sleepTimer += Time.deltaTime;
            // Patrolling wakes the student at once, whatever the timer shows.
            if (sleepTimer > sleepLimitMax || ClassCommittee.IsClassCommitteePatroling)
            {
                classmate.WakeUpStudent();
            }
        }
    }
}
