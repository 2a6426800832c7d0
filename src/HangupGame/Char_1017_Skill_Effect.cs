/*
 * Plays the skill animation from its start. If a classroom node wearing skin "1017" exists, it
 * hides that student and adds a timer of 5 that shows it again.
 */
using System.Linq;
using UnityEngine;

namespace HangupGame
{
    public class Char_1017_Skill_Effect : MonoBehaviour
    {
        public GameView_HangUp _Classroom;
        public Animator _Animator;

        public void PlayEffect()
        {
            _Animator.Play("Skill", 0, 0);
            if (_Classroom._AllClassmateNode != null)
            {
                // Only the first matching node is hidden; any others with the same skin stay
                // visible.
                var leishen = _Classroom._AllClassmateNode.FirstOrDefault(x => { return x.IsSkin("1017"); });
                if (null != leishen)
                {
                    leishen._Render.ToggleStudentVisible(false);
                    MonoSingleton<TimerManager>.Instance.AddTimer("LeiShenHideWhenAnim", 5, () =>
                    {
                        leishen._Render.ToggleStudentVisible(true);
                    });
                }
            }
        }
    }
}
