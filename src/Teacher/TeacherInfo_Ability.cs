/*
 * Renders the current and next level's bulb bonus and prepare time from the popup's cached level
 * data, then adjusts the lines for the level 0 and max level states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Teacher
{
    public class TeacherInfo_Ability : TeacherInfoSubPage_Mono
    {
        public Text _CurLvInfoText;
        public Text _NextLvInfoText;

        public Text _CurLvInfo2Text;
        public Text _NextLvInfo2Text;

        protected override void OnInit()
        {
            // The level-up handler is registered once in OnInit and does nothing.
            EventCentre.AddListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);
        }

        public override void OnRender()
        {
            // Prepare time is stored as text, parsed to an integer number of seconds and formatted
            // by Second2String_Ch2 before insertion.
            _CurLvInfoText.text = string.Format(ExtendMethod.ToLanguage("UI_PopTeacherinfo_LevelUpInfo_PrepareBuff_Format1"),
                _BasePage._CurrentLvDataCache.TotalBulbBonusValue);
            _CurLvInfo2Text.text = string.Format(ExtendMethod.ToLanguage("UI_PopTeacherinfo_LevelUpInfo_PrepareTime_Format2"),
                (ExtendMethod
                    .Second2String_Ch2(ExtendMethod.ToInt(_BasePage._CurrentLvDataCache.PrepareTime))));

            // Next-level data is read only below max level, so the next-level cache is not touched
            // for a maxed teacher.
            if (!_BasePage._MaxLevel)
            {
                _NextLvInfoText.gameObject.SetActive(true);
                _NextLvInfoText.text = string.Format(ExtendMethod.ToLanguage("UI_PopTeacherinfo_LevelUpInfo_PrepareBuff_Format1"),
                    _BasePage._NextLvDataCache.TotalBulbBonusValue);
                _NextLvInfo2Text.gameObject.SetActive(true);
                _NextLvInfo2Text.text = string.Format(ExtendMethod.ToLanguage("UI_PopTeacherinfo_LevelUpInfo_PrepareTime_Format2"),
                    (ExtendMethod.Second2String_Ch2(ExtendMethod.ToInt(_BasePage._NextLvDataCache.PrepareTime))));
            }
            else
            {
                _NextLvInfoText.gameObject.SetActive(false);
                _NextLvInfo2Text.gameObject.SetActive(false);
            }

            // The state switch runs after the defaults and overrides them: level 0 blanks the
            // current lines because there is no current level yet, and MaxLv hides the next lines.
            switch (_PageState)
            {
                case TeacherInfo_PageState.Lv_0:
                    _CurLvInfoText.text = "";
                    _CurLvInfo2Text.text = "";
                    break;
                case TeacherInfo_PageState.MaxLv:
                    _NextLvInfoText.gameObject.SetActive(false);
                    _NextLvInfo2Text.gameObject.SetActive(false);
                    break;
            }
        }

        void OnTeacherLevelUp(OnTeacherLevelUpArgs args)
        {
        }
    }
}
