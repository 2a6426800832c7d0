/*
 * Shows the teacher's model, name, introduction and level, and reacts when that teacher levels up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Teacher
{
    [Serializable]
    public class TeacherInfo_Data : TeacherInfoSubPage_Mono
    {
        public TeacherCharReskin _TeacherReskin;
        public Text _NameText;
        public Text _IntroText;
        public Text _LevelText;

        protected override void OnInit()
        {
            EventCentre.AddListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);
        }

        public override void OnRender()
        {
            _TeacherReskin.Reskin(_TeacherID);

            _NameText.text = _BasePage._Config.Name;
            _IntroText.text = _BasePage._Config.Introduce;
            // The generic level text is overwritten with the not-recruited label in the Lv_0
            // state.
            _LevelText.text = $"等级:{_BasePage._Data.Lv}";

            switch (_PageState)
            {
                case TeacherInfo_PageState.Lv_0:
                    _LevelText.text = "未招募";
                    break;
            }
        }

        void OnTeacherLevelUp(OnTeacherLevelUpArgs args)
        {
            // The event is matched against the config ID; a previous level of 0 means the teacher
            // was just recruited, which closes the popup, while later level-ups play the reskin
            // effect.
            if (args.TeacherID == _BasePage._Config.ID)
            {
                if (args.PrevLevel == 0)
                {
                    _BasePage.Close();
                }
                else
                {
                    _TeacherReskin.PlayEffect();
                }
            }
        }
    }
}
