using System;

namespace VALNORO.Data
{
    /// <summary>
    /// The player's ad plays of the day; they start from zero each new (local) day.
    /// </summary>
    [Serializable]
    public class AdPlayDatas : ILocalData
    {
        public int RecordStampDay;
        public int TodayPlayTimes;

        public void OnReset()
        {
            RecordStampDay = TimeHelp.GetStampDay(null);
            TodayPlayTimes = 0;
        }

        /// <summary>
        /// On a new day the count goes back to zero and is saved.
        /// </summary>
        public void CheckPassDay()
        {
            int today = TimeHelp.GetStampDay(null);
            if (today != RecordStampDay)
            {
                OnReset();
                LocalDataCtrl.Instance.SaveAdPlayDatas();
            }
        }
    }
}
