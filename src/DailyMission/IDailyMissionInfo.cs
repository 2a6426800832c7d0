namespace DailyMission
{
    /// <summary>
    /// What DailyMissionCtrl and the views do with a daily mission.
    /// </summary>
    public interface IDailyMissionInfo
    {
        void Init();

        void ResetLocalMissionState();

        bool CheckMissionProgress();

        void AdProgress();

        void SetProgress(int count);

        void SetComplete();

        bool IsConditionToActive { get; }
    }
}
