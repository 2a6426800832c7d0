// Stand-in for UnityEngine.UI.Toggle: an on/off control; a click flips it, a group keeps one on.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        // Every toggle made, so a group can find its members (destroyed ones are dropped).
        internal static readonly List<Toggle> all = new List<Toggle>();

        [SerializeField]
        bool m_IsOn;
        [SerializeField]
        ToggleGroup m_Group;
        [SerializeField]
        ToggleEvent m_OnValueChanged = new ToggleEvent();

        public Toggle()
        {
            all.Add(this);
        }

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (m_Group != null && m_IsOn)
                {
                    m_Group.NotifyToggleOn(this);
                }
            }
        }

        // Setting a new value fires onValueChanged; in a group, turning one on turns the others
        // off, and the last one turns back on unless the group allows all off, as in Unity.
        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        void Set(bool value)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group != null && gameObject.activeInHierarchy
                && (m_IsOn || (!m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this))))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this);
            }
            m_OnValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!enabled || !gameObject.activeInHierarchy || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }
}
