/*
 * Runs one round of a question game. StartGame resets the question counter and history, then each
 * Next call closes out the current question. Next then asks the AnswerGameCtrl singleton for the
 * next question, passing its number and the past questions, and picks at random whether to show
 * the right or the wrong answer. Per-question results live in a dictionary owned by that
 * controller and keyed by question number. OnAnswerError and OnContinueByAD update the entry for
 * the current number, so Next must have created that entry before either is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnswerGameSystem
{
    public class AnswerStatistics
    {
        public string QuestionID;
        public string ShownAnswerID;    //玩家选择的答案
        public int Order;
        public int WatchAdTimes;
        public bool IsComplete;         //是否结束
        /// <summary>
        /// Starts true and is only set false by OnAnswerError.
        /// </summary>
        public bool AnswerChooseRight = true;   //当前玩家的选择是正确/错误
    }

    public class AnswerGame : IAnswerGame
    {
        public AnswerGame(int answerTimesLimit)
        {
            AnswerTimesLimit = answerTimesLimit;
        }

        public int Order { get; private set; }
        public int AnswerTimesLimit { get; set; } //答题次数，传入

        public AnswerData _ShownQuestion { get; private set; }
        public List<AnswerData> _History { get; private set; }

        //当前输出的答案是正确还是错误
        private bool _CurrentIsRight { get; set; }
        
        //当前输出的答案ID
        private string _ShownAnswerID { get; set; }
        
        /// <summary>
        /// Not stored on this instance: every read goes to the controller's dictionary, so the
        /// entries are shared with anything else that uses the controller.
        /// </summary>
        public Dictionary<int, AnswerStatistics> _AnswerStatistics => Singleton<AnswerGameCtrl>.Instance._AnswerStatistics;

        public bool AnswerIsRight => _CurrentIsRight;
        public string ShownAnswerForJudgeID => _ShownAnswerID;

        //开始游戏
        public void StartGame()
        {
            Order = 0;
            _History = new List<AnswerData>();
            Next();
        }

        //退出游戏
        public void ExitGame()
        {
            
        }

        private void CreateRandAnswer()
        {
            //按照50%概率决定正确或错误
            var value = Random.Range(0, 2);
            if (value == 0)
            {
                _CurrentIsRight = true;
            }
            else
            {
                _CurrentIsRight = false;
            }

            //选择答案后更新ID
            if (_CurrentIsRight)
            {
                _ShownAnswerID = _ShownQuestion.Right_1;
            }
            else
            {
                _ShownAnswerID = _ShownQuestion.Error_1;
            }
        }
        
        //获得下一个
        public void Next()
        {
            
            //玩家每次打开此面板意味着他完成了此次答题和此次AI的选择，玩家走到这一步，表明当前答题已完成
            if (_AnswerStatistics.ContainsKey(Order))
            {
                _AnswerStatistics[Order].IsComplete = true;
            }
            
            _History.Add(_ShownQuestion);
            
            //题号递增后获得新的题目
            Order++;
            _ShownQuestion = Singleton<AnswerGameCtrl>.Instance.GetAnswerData(Order, _History);
            
            //答案和AI判定
            if (_ShownQuestion != null)
            {
                CreateRandAnswer();

                //将新增的答题加入记录
                _AnswerStatistics[Order] = new AnswerStatistics();
                _AnswerStatistics[Order].Order = Order;
                _AnswerStatistics[Order].QuestionID = _ShownQuestion.ID;
                _AnswerStatistics[Order].ShownAnswerID = ShownAnswerForJudgeID;
            }
        }

        //得到题目
        public AnswerData GetQuestion()
        {
            return _ShownQuestion;
        }

        //目前的题号，第一题为[1],
        public int GetOrder()
        {
            return Order;
        }

        //AI得到错误的结果
        public void OnAnswerError()
        {
            _AnswerStatistics[Order].AnswerChooseRight = false;
        }

        public void OnContinueByAD()
        {
            _AnswerStatistics[Order].WatchAdTimes++;
        }
    }
    
    
}
