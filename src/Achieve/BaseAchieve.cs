/*
 * Runs one achievement's life from watching through completion to payout. Init stores the ID and
 * calls the subclass's ObserveProgress only while the saved data is not done. UpdateProgress saves
 * and broadcasts, then completes the achievement once progress reaches MaxProgress.
 * SetAchieveComplete marks it done, stops watching, saves, adds a red-point notice and broadcasts.
 * GetAchieveBonus pays a done achievement once. Config and saved data are looked up by ID on each
 * access, so nothing works before Init.
 */
namespace Achieve
{
    /// <summary>
    /// One achievement: it watches the game until done, keeps its progress in AchieveState and
    /// pays its config's bonus once.
    /// </summary>
    public abstract class BaseAchieve
    {
        public string ID { get; private set; }

        public AchieveConfig _AchieveConfig
        {
            // The dictionary indexer throws KeyNotFoundException for an ID with no config.
            get { return Singleton<LocalConfigsCtrl>.Instance._AchieveConfigs._Dic[ID]; }
        }

        public AchieveData _AchieveData
        {
            get { return Singleton<LocalDataCtrl>.Instance._AchieveState.GetData(ID); }
        }

        protected abstract void ObserveProgress();

        protected abstract void RemoveObserve();

        /// <summary>
        /// A finished achievement does not watch the game any more.
        /// </summary>
        public void Init(string id)
        {
            // Set first, because _AchieveData looks its entry up by ID.
            ID = id;
            if (!_AchieveData.HasDone)
            {
                ObserveProgress();
            }
        }

        /// <summary>
        /// Saves the current progress and tells the views; reaching MaxProgress, where there is one,
        /// completes it.
        /// </summary>
        public virtual void UpdateProgress()
        {
            Singleton<LocalDataCtrl>.Instance.SaveAchieve();
            EventCentre.Broadcast(GameEventType.AchieveProgressUpdate, new AchieveProgressUpdateArgs());

            // Both values are parsed as int, and int.Parse throws on text that is not a number.
            // With progress "3" and max "3" the achievement completes; with "2" it does not. An
            // empty MaxProgress never completes here.
            if (!string.IsNullOrEmpty(_AchieveConfig.MaxProgress) && int.Parse(_AchieveData.CurrentProgress) >= int.Parse(_AchieveConfig.MaxProgress))
            {
                SetAchieveComplete();
            }
        }

        protected void SetAchieveComplete()
        {
            // Completion runs once, so updates past the maximum add no second notice or broadcast.
            if (_AchieveData.HasDone)
            {
                return;
            }

            _AchieveData.HasDone = true;
            // Clamps the stored progress, so progress 7 with a maximum of 5 is saved as 5.
            _AchieveData.CurrentProgress = _AchieveConfig.MaxProgress;
            RemoveObserve();
            Singleton<LocalDataCtrl>.Instance.SaveAchieve();
            Singleton<RedPoint.RedPointManager>.Instance.AddNotice(RedPoint.RedPointType.AchieveComplete, ID);
            EventCentre.Broadcast(GameEventType.AchieveComplete, new AchieveCompleteArgs());
        }

        /// <summary>
        /// Pays the bonus of a done achievement once.
        /// </summary>
        public void GetAchieveBonus()
        {
            if (!_AchieveData.HasDone || _AchieveData.HasGetBonus)
            {
                return;
            }

            // The flag is saved before anything is paid, so a repeated call returns early.
            _AchieveData.HasGetBonus = true;
            Singleton<LocalDataCtrl>.Instance.SaveAchieve();

            var config = _AchieveConfig;
            if (config.BonusHP.ToInt() > 0)
            {
                Singleton<PlayerDataCtrl>.Instance.AppendHp(config.BonusHP.ToInt(), false);
            }
            if (config.BonusStar.ToInt() > 0)
            {
                Singleton<PlayerDataCtrl>.Instance.AppendStarPoint(config.BonusStar.ToInt(), false);
            }
            if (AchieveCtrl.HasLearnPoint(config))
            {
                Singleton<PlayerDataCtrl>.Instance.AppendLearnPoint(config.BonusLearnPoint, false);
            }
            // The player data is saved once, after all the appends.
            Singleton<LocalDataCtrl>.Instance.SavePlayerData();
            UIRoot.Instance.ShowMessageCenter(Singleton<AchieveCtrl>.Instance.GetBonusEmojiString(config));

            EventCentre.Broadcast(GameEventType.AchieveGetBonus, new AchieveGetBonusArgs() { _CompletedAchieve = this });
        }
    }
}
