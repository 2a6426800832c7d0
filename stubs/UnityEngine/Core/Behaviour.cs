// Stand-in for UnityEngine.Behaviour: a component that can be enabled.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Behaviour, no isActiveAndEnabled here.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    EnabledChanged();
                }
            }
        }

        internal virtual void EnabledChanged()
        {
        }
    }
}
