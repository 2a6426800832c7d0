/*
 * Sends the player to the hang-up classroom scene when its button is clicked. In the editor,
 * OnValidate fills an empty button field from the first UIButton among the children.
 */
using UnityEngine;
using Utility;

namespace HangupGame.Classroom
{
    public class EnterClassroomButton : MonoBehaviour
    {
        public UIButton _Button;

        private void OnValidate()
        {
            if (null == _Button)
            {
                _Button = gameObject.GetComponentInChildren<UIButton>();
            }
        }

        private void Awake()
        {
            _Button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            EnterHangUpGame();
        }

        private void EnterHangUpGame()
        {
            SceneUtility.GotoHangUpGameClassroom();
        }
    }
}
