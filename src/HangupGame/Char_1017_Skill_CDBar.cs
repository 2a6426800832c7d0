/*
 * Mirrors the skill cooldown each frame. It hides _Render when there is no Char_1017_Skill
 * instance or its skill is inactive; otherwise it fills _Fill with the fraction left and _Text
 * with the seconds left, rounded up (0.2 shows 1).
 */
using UnityEngine;
using UnityEngine.UI;

namespace HangupGame
{
    public class Char_1017_Skill_CDBar : MonoBehaviour
    {
        public Image _Fill;
        public Text _Text;

        public Transform _Render;

        private void Update()
        {
            if(null == Char_1017_Skill.Instance || !Char_1017_Skill.Instance._IsSkillActive)
            {
                _Render.gameObject.SetActive(false);
                return;
            }

            _Render.gameObject.SetActive(true);
            _Fill.fillAmount = Char_1017_Skill.Instance._Skill.GetPercentCD();
            _Text.text = string.Format("{0}", Mathf.CeilToInt(Char_1017_Skill.Instance._Skill.GetTimeRemain()));
        }
    }
}
