/*
 * Shows progress toward the next professional title: the combined teacher level over the next
 * title's unlock threshold and the number of levels still missing, or a max text once the top
 * title is reached, plus the current title icon. It refreshes when enabled and on every teacher
 * level-up event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Teacher.Professional
{
    public class ProfessionalPannel : DataPannel<ProfessionalPannel>
    {
        public Text _CurrentTeachersLv;
        public Text _NextTeachersLv;

        public DisplayChildSwitchTool _ProfIcons;               //顺序和职称配置中的职称级别一致


        protected override void OnAwake()
        {
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            EventCentre.AddListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLvUp);
            UpdateTeacherProf();
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            EventCentre.RemoveListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLvUp);
        }


        private void OnTeacherLvUp(OnTeacherLevelUpArgs args)
        {
            UpdateTeacherProf();
        }
        public void UpdateTeacherProf()
        {
            var totalLv = Singleton<TeacherCharacterCtrl>.Instance.GetTotalLv();
            // TpcGlobal recomputes _PLv and _PlvMaxFlag, so it must run before both are read
            // below; with a total of 12 and a threshold of "20", the texts become "12/20" and
            // "还差8级".
            var profLv = Singleton<TeacherProfessionalCtrl>.Instance.TpcGlobal().PUnlockNextCondition;
            var distance = int.Parse(profLv) - totalLv;
            if (Singleton<TeacherProfessionalCtrl>.Instance._PlvMaxFlag)
            {
                _CurrentTeachersLv.text = "已满级";
                _NextTeachersLv.text = "已满级";
            }
            else
            {
                _CurrentTeachersLv.text = $"{totalLv}/{profLv}";
                _NextTeachersLv.text = $"还差{distance}级";
            }
            _ProfIcons.Display(Singleton<TeacherProfessionalCtrl>.Instance._PLv);
        }
    }
}
