namespace AnswerGameSystem
{
    /// <summary>
    /// One quiz round as the quiz view drives it.
    /// </summary>
    public interface IAnswerGame
    {
        int AnswerTimesLimit { get; }
        bool AnswerIsRight { get; }
        string ShownAnswerForJudgeID { get; }
        void StartGame();
        void ExitGame();
        void Next();
        AnswerData GetQuestion();
        int GetOrder();
        void OnAnswerError();
        void OnContinueByAD();
    }
}
