/*
 * Persisted count of dig plays, starting at 5 and held between 0 and a MaxValue of 5, with the
 * recovery timestamp stored alongside it. Spending a play and bonus gains save play state through
 * LocalDataCtrl, while AddPlayTimes changes the count without saving. UpdateInfo fills the
 * non-serialized remaining-second fields from PassTimeUtility, which reads this object through
 * IPassTime.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Excavate
{
    [System.Serializable]
    public class ExcavateState : IPassTime
    {
        [SerializeField]
        private int lastRecoverTimestamp;
        [System.NonSerialized]
        public int remainSecond;
        [System.NonSerialized]
        public int remainTotalSecond;

        [SerializeField]
        private int currentValue = 5;

        public int RecoverTimestamp
        {
            get
            {
                return lastRecoverTimestamp;
            }
            set {
                lastRecoverTimestamp = value;
            }
        }
        public int CurrentValue { get { return currentValue; } }     

        public int MaxValue { get { return 5; } }

        public int RecoverCycle {
            get {
                return Singleton<LocalConfigsCtrl>.Instance._GameConfig.ExcavateTimesRecoverCycle;
            }
        }

        public int RemainPlayTimes { get { return currentValue; } }

        public void OnGetBonus(int appendValue)
        {
            // e.g. a count of 4 plus a bonus of 3 gives 7, clamped to 5.
            currentValue += appendValue;
            currentValue = Mathf.Clamp(currentValue,0, MaxValue);

			Singleton<LocalDataCtrl>.Instance.SavePlayState();
        }

        public void UpdateInfo()
        {
            PassTimeUtility.UpdateInfo(this, out remainSecond, out remainTotalSecond);
        }

        public void RecordPlay()
        {
            if (currentValue <= 0)
            {
                Debug.LogError("次数<=0 但仍在使用次数");
                return;
            }
            currentValue--;
			Singleton<LocalDataCtrl>.Instance.SavePlayState();
		}

        public bool AddPlayTimes(int times)
        {
            // Returns false only when already full; otherwise it adds and clamps, e.g. 4 + 3 gives
            // 5 and returns true.
            if (CurrentValue >= MaxValue)
            {
                return false;
            }

            currentValue += times;

            currentValue = Mathf.Clamp(currentValue, 0, MaxValue);

            return true;
        }
	}
}
