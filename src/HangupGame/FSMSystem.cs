using System.Collections.Generic;

namespace HangupGame
{
    /// <summary>
    /// Holds the states of one student and the current one; PerformTransition moves along an edge
    /// the current state accepts.
    /// </summary>
    public class FSMSystem
    {
        private List<FSMState> _States = new List<FSMState>();

        public FSMState CurrentState { get; private set; }
        public StateID CurrentStateID { get; private set; }

        /// <summary>
        /// The start state is entered at once.
        /// </summary>
        public FSMSystem(StateID startID, FSMState startState)
        {
            CurrentStateID = startID;
            CurrentState = startState;
            CurrentState.DoBeforeEntering();
        }

        /// <summary>
        /// A second state with the same ID is ignored.
        /// </summary>
        public void AddState(FSMState state)
        {
            if (_States.Exists(x => x.ID == state.ID))
            {
                return;
            }
            _States.Add(state);
        }

        public bool PerformTransition(Transition trans)
        {
            if (!CurrentState.GetOutputState(trans, out StateID id))
            {
                return false;
            }
            var next = _States.Find(x => x.ID == id);
            if (null == next)
            {
                return false;
            }
            CurrentState.DoBeforeLeaving();
            CurrentState = next;
            CurrentStateID = id;
            CurrentState.DoBeforeEntering();
            return true;
        }
    }
}
