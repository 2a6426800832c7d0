/*
 * Drives one local notification from app lifecycle events: construction cancels any pending
 * notification with this id and subscribes to pause and exit. Pausing or exiting asks the subclass
 * to schedule it, and resuming cancels it.
 */
namespace GameNotification
{
    public abstract class NotificationBase
    {
        /// <summary>
        /// 类型
        /// </summary>
        public abstract NotificationType _Type { get; }
        /// <summary>
        /// 通知id
        /// </summary>
        public virtual int _NotifyID => (int)_Type;
        /// <summary>
        /// 标题
        /// </summary>
        public abstract string _TopicID { get; }
        /// <summary>
        /// 内容id
        /// </summary>
        public abstract string _ContentID { get; }

        public NotificationBase()
        {
            // Runs from the base constructor before any derived constructor body, so overrides of
            // _Type and _NotifyID must not rely on derived fields.
            Init();
        }

        private void Init()
        {
            CancelNotification();
            EventCentre.AddListener<OnAppPauseArgs>(GameEventType.OnAppPause, OnAppPause);
            EventCentre.AddListener(GameEventType.OnAppExit_NoArgs, OnAppExit);
        }

        protected virtual void OnAppPause(OnAppPauseArgs args)
        {
            if (args.isPause)
            {
                RegisteNotification();
                return;
            }
            CancelNotification();
        }

        protected virtual void OnAppExit()
        {
            RegisteNotification();
        }

        protected abstract void RegisteNotification();

        protected virtual void SendNotification(int timeDelay)
        {
            // Topic and content ids are localized through ToLanguage at send time, and timeDelay
            // is passed on unchanged.
            LocalNotification.SendNotification(_NotifyID, timeDelay, _TopicID.ToLanguage(), _ContentID.ToLanguage());
        }

        protected void CancelNotification()
        {
            LocalNotification.CancelNotification(_NotifyID);
        }

    }
}
