/*
 * Displays one question card. Awake blanks its texts and bonus icon, and SetConfig fills in the
 * localized question, the base star bonus and any special bonus. The two judge coroutines then
 * slide the card off screen to show the result.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace AnswerGameSystem
{
    public class AnswerQuestionPage : MonoBehaviour
    {
        //问题
        public Text _Question;
        
        public Text _Answer;
        public UnderLineImage _AnswerUnderLine;
        
        public Text _StarBonus;
        
        
        public DisplayChildSwitchTool _SpBonusIcon;
        public Text _SpBonusValue;
        
        public Transform _SpNotice;

        private void Awake()
        {
            _Question.text = "";
            _Answer.text = "";
            _StarBonus.text = "";

            _SpBonusValue.text = "";
            _SpBonusIcon.Display((int)AnswerBonusType.None);
        }


        public void SetConfig(AnswerConfig config, AnswerData question)
        {
            _Question.text = Singleton<LanguageManager>.Instance.GetText(question.Question);

            // With a basic bonus of 5 this reads +5.
            _StarBonus.text = "+" + config.BasicBonusValue;
            _SpBonusIcon.Display(config.BonusType);
            string str =AnswerGameCtrl.GetAnswerBonusStr((AnswerBonusType)config.BonusType, config.GetBonusValue());
            _SpBonusValue.text = str;

            // The notice only shows when there is a special bonus.
            _SpNotice.gameObject.SetActive(config.BonusType != (int) AnswerBonusType.None);
        }

        //往右方划出
        public IEnumerator JudgeRightEffect()
        {
            // InBack pulls back slightly before speeding out. Awaiting WaitForCompletion lets the
            // caller's coroutine continue only after the half-second, 2000-unit move has finished.
            yield return GetComponent<RectTransform>().DOAnchorPosX(2000, 0.5f).SetEase(Ease.InBack).WaitForCompletion();
        }
        
        //往左方划出
        public IEnumerator JudgeErrorEffect()
        {
            yield return GetComponent<RectTransform>().DOAnchorPosX(-2000, 0.5f).SetEase(Ease.InBack).WaitForCompletion();
        }
    }
}
