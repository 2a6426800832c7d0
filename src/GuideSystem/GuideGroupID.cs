namespace GuideSystem
{
    /// <summary>
    /// A guide group; saved settings key each completed guide by its name. Null (alias UnKnown)
    /// means no guide is running.
    /// </summary>
    public enum GuideGroupID
    {
        Null,
        UnKnown = Null,
        EnterRiddle,
        Riddle,
        HangUpGame,
        AnswerGame,
        ExStudent,
        TeacherOffice,
        ExcavateGuide,
    }
}
