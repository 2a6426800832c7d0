/*
 * Wraps a per-student finite state machine with normal, fast and sleep states. The constructor
 * only stores the GameObject. Init must run before Update or SetTransition do anything, because it
 * builds the states and their allowed transitions. Each Update lets the current state decide on a
 * transition in Reason before running Act.
 */
using UnityEngine;

namespace HangupGame
{


    public class ClassmateStateController
    {
        private FSMSystem characterFsm;
        private GameObject character;

        public bool inited { get; private set; }

        public ClassmateStateController(GameObject _character)
        {
            character = _character;
            inited = false;
        }

        public StateID GetCurrentStateID()
        {
            // Requires Init first, since characterFsm is only created there.
            return characterFsm.CurrentStateID;
        }

        public void Init()
        {
            ConstructFSM();
            inited = true;
        }

        public void Update()
        {
            if (!inited) return;
            characterFsm.CurrentState.Reason(character);
            characterFsm.CurrentState.Act(character);
        }

        public bool SetTransition(Transition t)
        {
            // Before Init, a transition request is refused and reports false.
            if (!inited) return false;
            if (null != characterFsm)
            {
                return characterFsm.PerformTransition(t);
            }
            return false;
        }

        /// <summary>
        /// Normal is the start state and the only one that can move to fast or sleep. Fast and
        /// sleep can only return to normal.
        /// </summary>
        private void ConstructFSM()
        {
            NormalState normalState = new NormalState(character);
            normalState.AddTransition(Transition.Classmate_Normal2Fast, StateID.Classmate_Fast);
            normalState.AddTransition(Transition.Classmate_Rand_Normal2Sleep, StateID.Classmate_Sleep);

            FastState fastState = new FastState(character);
            fastState.AddTransition(Transition.Classmate_FastTimeOut, StateID.Classmate_Normal);

            SleepState sleepState = new SleepState(character);
            sleepState.AddTransition(Transition.Classmate_SleepInterupt, StateID.Classmate_Normal);

            characterFsm = new FSMSystem(StateID.Classmate_Normal, normalState);
            characterFsm.AddState(normalState);
            characterFsm.AddState(fastState);
            characterFsm.AddState(sleepState);
        }
    }
}
