namespace GameNotification
{
    /// <summary>
    /// The game's notifications; each value is its notification's id (0 is the test notification), in the order of
    /// their texts Notification.101 to Notification.1001.
    /// </summary>
    public enum NotificationType
    {
        HpRecoverFull = 1,
        OffLineBonusFull = 2,
        Sign3 = 3,
        Sign7 = 4,
        OffLineTooLong24 = 5,
        Offline3Day = 6,
        Offline7Day = 7,
        OffLineTooLong48 = 8,
        TeacherLevelUpCDDone = 9,
        TeacherPrepareCompleteAll = 10,
    }
}
