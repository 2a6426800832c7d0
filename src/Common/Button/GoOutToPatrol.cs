/*
 * Button behaviour that, while enabled, sends clicks to the choose-level screen and shows the gift
 * hint only when the last unlocked level has a gift.
 */
using UnityEngine;

namespace Common.Button
{
    public class GoOutToPatrol : MonoBehaviour
    {
        public UIButton _GoOutPatrol;
        public Transform _HintGift;

        private void OnValidate()
        {
            if (null == _GoOutPatrol)
            {
                _GoOutPatrol = GetComponent<UIButton>();
            }
        }

        protected virtual void OnEnable()
        {
            // Paired with RemoveListener in OnDisable, so enabling the object again does not add a
            // second handler.
            _GoOutPatrol.onClick.AddListener(OnClickButton);
            //是否有空投
            CheckGift();
        }

        protected virtual void OnDisable()
        {
            _GoOutPatrol.onClick.RemoveListener(OnClickButton);
        }

        private void OnClickButton()
        {
            Utility.SceneUtility.GotoChooseLevel(null);
        }

        private void CheckGift()
        {
            //获取本关关卡ID
            var lastLevelID = GameView.RiddleCtrl.Instance.GetLastUnlockLevelID();
            // This check runs only from OnEnable, so the hint is set once per enable and not
            // updated while the object stays enabled; the level ID is passed as a string.
            _HintGift.gameObject.SetActive(GameView.RiddleCtrl.Instance.HasGift(lastLevelID.ToString()));
        }
    }
}
