/*
 * Default classmate state. Entering resets the sleep timer and sets the normal style. Each Reason
 * call sends the student to the fast state while the committee patrols. Otherwise it counts time
 * and, once the minimum awake time has passed, rolls every frame for a chance to fall asleep.
 */
using UnityEngine;

namespace HangupGame
{
    public class NormalState : FSMState
    { 
        private Student classmate;
        private float sleepLimitMin;
        private float sleepTimer;

        public NormalState(GameObject linkGo) : base(linkGo, StateID.Classmate_Normal)
        {
            classmate = linkGo.GetComponent<Student>();

            var minLimit = Singleton<LocalConfigsCtrl>.Instance._GameConfig.SleepLimit[0];
            float state;
            Character.CharacterCtrl.Instance.GetCharacterBonus(1003, out state, 0f);
            // The minimum awake time is the config's first sleep limit plus the 1003 bonus, so 10
            // plus 5 gives 15 seconds. It is read once, when the state is built.
            sleepLimitMin = minLimit + state;
        }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null == classmate) return;
            sleepTimer = 0;
            classmate.SwitchStudentStyle(StudentStyle.Normal);
        }

        public override void Act(GameObject player)
        {
        }

        public override void Reason(GameObject player)
        {
            // Checked before the timer, so time spent patrolling is not counted toward sleep.
            if (ClassCommittee.IsClassCommitteePatroling)
            {
                classmate._FSM.SetTransition(Transition.Classmate_Normal2Fast);
                return;
            }
            else
            {
                AutoSleepSimulate();
            }
        }

        private void AutoSleepSimulate()
        {
            sleepTimer += Time.deltaTime;
            if (sleepTimer < sleepLimitMin) return;

            // The chance grows with frame time at 0.05 per second, for example 0.001 on a
            // 0.02-second frame, which keeps the rate steady across frame rates.
            if (Utility.ProbabilityTool.Simulation(0.05f * Time.deltaTime))
            {
                classmate._FSM.SetTransition(Transition.Classmate_Rand_Normal2Sleep);
            }
        }
    }
}
