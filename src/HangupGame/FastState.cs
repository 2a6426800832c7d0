/*
 * Classmate state used while the class committee patrols. Entering switches the student to the
 * fast style, and each Reason call requests the timeout transition back to normal once patrolling
 * stops.
 */
using UnityEngine;

namespace HangupGame
{
    public class FastState : FSMState
    {
        private Student classmate;

        public FastState(GameObject linkGo) : base(linkGo, StateID.Classmate_Fast)
        {
            // May be null when the GameObject lacks a Student; entering then skips the style
            // change.
            classmate = linkGo.GetComponent<Student>();
        }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null == classmate) return;
            classmate.SwitchStudentStyle(StudentStyle.Fast);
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
            if (!ClassCommittee.IsClassCommitteePatroling)
            {
                classmate._FSM.SetTransition(Transition.Classmate_FastTimeOut);
                return;
            }
        }
    }
}
