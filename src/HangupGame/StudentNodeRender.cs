/*
 * Displays one student in the classroom: whether they are visible, their style, how many books
 * they have, and a wake-up animation.
 */
using UnityEngine;

namespace HangupGame
{
    public class StudentNodeRender : MonoBehaviour, IStudentNodeRender
    {
        public Transform peroson;
        [SerializeField] private DisplayChildSwitchTool _SwitchStateStyle;
        public Transform _BooksParent;
        public Animator wakeUpEffect;
        private const string AnimState_WakeUp = "wakeUp";
        /// <summary>
        /// Starts at -1, so the first SetBookNumber call with any count of zero or more updates the
        /// books.
        /// </summary>
        private int _CacheBookNumber = -1;

        public void ToggleStudentVisible(bool visible)
        {
            if (peroson)
            {
                peroson.gameObject.SetActive(visible);
            }
        }

        /// <summary>
        /// The enum value is used as the child index passed to the switch tool.
        /// </summary>
        public void SwitchStudentStyle(StudentStyle style)
        {
            var index = (int)style;
            _SwitchStateStyle.Display(index);
        }
        
        public void SetBookNumber(int number)
        {
            if (_CacheBookNumber == number)
            {
                return;
            }

            _CacheBookNumber = number;

            // Turns on the first `number` book children. For example, 3 with 5 children enables
            // children 0–2 and disables 3–4.
            for (int i = 0, c = _BooksParent.childCount; i < c; i++)
            {
                _BooksParent.GetChild(i).gameObject.SetActive(number > i);
            }
        }

        public void PlayWakeUp()
        {
            if (null != wakeUpEffect)
            {
                wakeUpEffect.Play(AnimState_WakeUp);
            }
        }
    }
}
