// Stand-in for UnityEngine.UI.ToggleGroup: keeps at most one of its toggles on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        // The toggles of the group are the live, active ones whose group is this one.
        List<Toggle> Members()
        {
            Toggle.all.RemoveAll(t => t == null);
            return Toggle.all.FindAll(t => t.group == this && t.gameObject.activeInHierarchy);
        }

        internal bool AnyOtherOn(Toggle except)
        {
            foreach (var toggle in Members())
            {
                if (toggle != except && toggle.isOn)
                {
                    return true;
                }
            }
            return false;
        }

        internal void NotifyToggleOn(Toggle on)
        {
            foreach (var toggle in Members())
            {
                if (toggle != on && toggle.isOn)
                {
                    toggle.isOn = false;
                }
            }
        }
    }
}
