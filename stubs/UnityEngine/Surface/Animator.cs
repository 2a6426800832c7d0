// Stand-in for UnityEngine's Animator: keeps the state played and the parameters set; no clips run,
// so every state has already finished.
using System.Collections.Generic;

namespace UnityEngine
{
    // Stand-in for UnityEngine's AnimatorStateInfo: a state without a clip lasts 0 seconds.
    public struct AnimatorStateInfo
    {
        internal float stateLength;

        public float length
        {
            get { return stateLength; }
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField]
        float m_Speed = 1f;

        string stateName = "";
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName ?? "";
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateLength = 0f };
        }
    }
}
