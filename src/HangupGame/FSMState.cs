using System.Collections.Generic;
using UnityEngine;

namespace HangupGame
{
    /// <summary>
    /// One state of a student's state machine: its ID, the transitions it accepts, and the
    /// Reason (decide) and Act (do) steps run each frame.
    /// </summary>
    public abstract class FSMState
    {
        private Dictionary<Transition, StateID> _Map = new Dictionary<Transition, StateID>();

        public StateID ID { get; private set; }

        protected FSMState(GameObject linkGo, StateID id)
        {
            ID = id;
        }

        public void AddTransition(Transition trans, StateID id)
        {
            _Map[trans] = id;
        }

        /// <summary>
        /// False when this state does not accept the transition.
        /// </summary>
        public bool GetOutputState(Transition trans, out StateID id)
        {
            return _Map.TryGetValue(trans, out id);
        }

        public virtual void DoBeforeEntering()
        {
        }

        public virtual void DoBeforeLeaving()
        {
        }

        public abstract void Reason(GameObject player);

        public abstract void Act(GameObject player);
    }
}
