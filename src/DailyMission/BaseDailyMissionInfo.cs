/*
 * Base behaviour for one daily mission: each subclass supplies a config ID and an InitInfo hook,
 * while its progress and config are looked up through DailyMissionCtrl by that ID on every access.
 * Init runs InitInfo at most once per instance, and the subclasses use it to subscribe to a game
 * event that raises progress. SetProgress writes the count, saves play state and broadcasts an
 * update. SetComplete then marks the mission complete once the count reaches _NeedValue and
 * broadcasts completion, which DailyMissionCtrl turns into rewards.
 */
namespace DailyMission
{
    /// <summary>
    /// 业务局部类
    /// </summary>
    public abstract partial class BaseDailyMissionInfo : IDailyMissionInfo
    {
        public abstract int GetMissionConfigID { get; }

        protected abstract void InitInfo();

        /// <summary>
        /// 数据状态
        /// </summary>
        public DailyMissionDataBasic _MissionProgress
        {
            // Looked up in the saved play state on each read rather than cached, so it always
            // reflects the current stored entry for this ID.
            get { return Singleton<DailyMissionCtrl>.Instance._DailyMissionState.Get(GetMissionConfigID); }
        }

        /// <summary>
        /// 配置
        /// </summary>
        public DailyMissionConfig _Config
        {
            get
            {
                return Singleton<DailyMissionCtrl>.Instance.GetConfig(GetMissionConfigID);
            }
        }

        /// <summary>
        /// 是否初始化
        /// </summary>
        public bool _Inited { get; private set; }

        /// <summary>
        /// 完成条件需求值
        /// </summary>
        public virtual int _NeedValue
        {
            get
            {
                return _Config.NeedValue_Int;
            }
        }
    }

    /// <summary>
    /// 接口方法实现
    /// </summary>
    public abstract partial class BaseDailyMissionInfo : IDailyMissionInfo
    {
        protected BaseDailyMissionInfo()
        {
        }

        public void Init()
        {
            // The guard keeps InitInfo from running twice, which would register a second event
            // listener and count each event double.
            if (!_Inited)
            {
                _Inited = true;
                InitInfo();
            }
        }

        public virtual void ResetLocalMissionState()
        {
            _MissionProgress.Reset();
        }

        public virtual bool CheckMissionProgress()
        {
            // Example: CurrentCount 3 with _NeedValue 3 passes, and counts above the need also
            // pass, because the count is never clamped.
            return _MissionProgress.CurrentCount >= _NeedValue;
        }

        public virtual void AdProgress()
        {
            SetProgress(_MissionProgress.CurrentCount + 1);
        }

        public virtual void SetProgress(int count)
        {
            // Every change is saved at once and then announced; the value is not limited to
            // _NeedValue, so it can exceed the goal.
            _MissionProgress.CurrentCount = count;
            Singleton<LocalDataCtrl>.Instance.SavePlayState();
            EventCentre.Broadcast(GameEventType.OnMissionProgressUpdate, new OnMissionProgressUpdateArgs(this));
        }

        public void SetComplete()
        {
            if (CheckMissionProgress())
            {
                // Completion fires only once per reset; a second call just shows a message, so
                // rewards are not granted twice.
                if (!_MissionProgress.IsComplete)
                {
                    // The flag is set here without a save call in this method; the broadcast is
                    // what triggers reward handling in DailyMissionCtrl.
                    _MissionProgress.IsComplete = true;
                    EventCentre.Broadcast(GameEventType.OnMissionComplete, new OnMissionCompleteArgs(this));
                }
                else
                {
                    UIRoot.Instance.ShowMessageCenter("任务已经完成");
                }
            }
            else
            {
                UIRoot.Instance.ShowMessageCenter("任务尚未完成");
            }
        }

        public virtual bool IsConditionToActive
        {
            get
            {
                return true;
            }
        }
    }

}
