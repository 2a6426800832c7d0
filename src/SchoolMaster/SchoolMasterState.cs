/*
 * Holds the school master's saved working state, serialized by Unity rather than read from
 * configuration. When the eternal flag is set, the countdown getter ignores the stored value: it
 * reports 9999 while eternal mode is active and 0 when it is not. Setting the active flag
 * broadcasts a toggle event.
 */
using UnityEngine;

namespace SchoolMaster
{
    [System.Serializable]
    public class SchoolMasterState //校长 状态 即当前的工作状态 需要被存储 不属于 参数配置
    {
        [SerializeField] int TotalCountDown;
        [SerializeField] bool IsEternalSchoolMaster;

        public int _TotalCountDown
        {
            get
            {
                if (IsEternalSchoolMaster)
                    if (_SchoolMasterEternalActive) return 9999;
                    else return 0;
                return TotalCountDown;
            }
            set => TotalCountDown = value;
        }
        public bool _IsEternalSchoolMaster
        {
            get => IsEternalSchoolMaster;
            set => IsEternalSchoolMaster = value;
        }
        [SerializeField] bool SchoolMasterEternalActive = true;
        public bool _SchoolMasterEternalActive
        {
            // Reads true only when the eternal flag is also set, so a stored true on a non-eternal
            // state reads as false.
            get => _IsEternalSchoolMaster && SchoolMasterEternalActive;
            set
            {
                SchoolMasterEternalActive = value;
                EventCentre.Broadcast(GameEventType.OnSchoolMasterEternalActiveToggle, new OnSchoolMasterEternalActiveToggleArgs(SchoolMasterEternalActive));
            }
        }
    }
}
