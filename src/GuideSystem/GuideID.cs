namespace GuideSystem
{
    /// <summary>
    /// Identifies a tutorial group; Null is the default value for an unset group.
    /// </summary>
    public enum GuideID
    {
        Null,

        /// <summary>
        /// 進入創作
        /// </summary>
        EnterRiddle,

        /// <summary>
        /// 創作
        /// </summary>
        Riddle,

        /// <summary>
        /// 進入掛機
        /// </summary>
        EnterHangUpGame,

        /// <summary>
        /// 掛機
        /// </summary>
        HangUpGame,
        /// <summary>
        /// 答題
        /// </summary>
        AnswerGame,

        AnswerGamePlay,

        /// <summary>
        /// 額外學生
        /// </summary>
        ExStudent,

        ExStudentPop,
    }
}
