/*
 * Base for the detail popup's sub-pages: Init stores the owning Pop_TeacherInfo and then calls
 * OnInit, and the state and teacher ID are read live from that owner, so Init must run before
 * either is used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Teacher
{
    [Serializable]
    public abstract class TeacherInfoSubPage_Mono : MonoBehaviour
    {
        public Pop_TeacherInfo _BasePage { get; set; }
        public TeacherInfo_PageState _PageState => _BasePage._PageState;

        protected string _TeacherID => _BasePage._TeacherID;

        public void Init(Pop_TeacherInfo basePage)
        {
            _BasePage = basePage;
            OnInit();
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }

        protected abstract void OnInit();
        public abstract void OnRender();
    }
}
