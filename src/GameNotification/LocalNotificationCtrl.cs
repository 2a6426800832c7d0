/*
 * Keeps a list of local device notifications and a few one-time prompt flags. On game start,
 * ReflectionHelp.CreateInherit supplies NotificationBase instances, which are collected into
 * _Notifications. Each subclass works out a delay in seconds from game state (time to full HP,
 * offline bonus cap, sign-in count, teacher cooldowns, or a fixed number of days ahead) and passes
 * it to SendNotification. The controller stores its flags in LocalDataCtrl's game settings and
 * saves right after each write, and a stored non-empty string reads as set. NotificationTool
 * converts a day offset and an hour into seconds from the current time.
 */
using System;
using System.Collections.Generic;
using EVVANOR;
using UnityEngine;
using Utility;
using Debug = UnityEngine.Debug;
using ReflectionHelp = Utility.ReflectionHelp;

namespace GameNotification {
    public class LocalNotificationCtrl : BaseCtrl<LocalNotificationCtrl> {
        /// <summary>
        /// Null until OnGameStart runs, and rebuilt as a new list each time it does.
        /// </summary>
        List<NotificationBase> _Notifications;

        const string KEY_POP = "LocalNotification_AutoPop";

        // ios的第一次弹窗
        const string KEY_IOS_FIRSTPOP = "LocalNotification_IOS_FirstOpen";

        const string KEY_BONUS = "LocalNotification_Bonus";

        protected override void Initialize() { }

        protected override void OnGameStart() {
            _Notifications = new List<NotificationBase>();
            // Each instance CreateInherit passes to the callback is appended; nothing here checks
            // for duplicates.
            ReflectionHelp.CreateInherit<NotificationBase>(x => _Notifications.Add(x)); 
        }

        /// <summary>
        /// Shows the notification prompt at most once. It returns early when device notifications
        /// are already enabled, and after the first automatic open KEY_POP is stored so later calls
        /// skip it.
        /// </summary>
        public void AutoPopAtFirst() {
            if (IsOpen()) return;

            if (GetAutoPopNotifi() == false) {
                OpenNotificationPop(false);
                SetAutoPopNotifi();
            }
        }

        public bool IosFirstPop {
            // The getter only tests whether any string is stored under the key; it does not
            // compare it with "True" or "False".
            get => (LocalDataCtrl.Instance._GameSettings.Get(KEY_IOS_FIRSTPOP).IsNullOrEmpty() == false);
            set {
                LocalDataCtrl.Instance._GameSettings.Set(KEY_IOS_FIRSTPOP, value ? "True" : "False");
                LocalDataCtrl.Instance.SaveSettings();
            }
        }

        /// <summary>
        /// True once SetAutoPopNotifi has stored its value; there is no method here that clears it.
        /// </summary>
        public bool GetAutoPopNotifi() {
            return LocalDataCtrl.Instance._GameSettings.Get(KEY_POP).IsNullOrEmpty() == false;
        }

        public void SetAutoPopNotifi() {
            LocalDataCtrl.Instance._GameSettings.Set(KEY_POP, "True");
            LocalDataCtrl.Instance.SaveSettings();
        }

        /// <summary>
        /// Same write-once pattern as the pop flag: SetBonusFlag stores "True" and saves, and this
        /// tests for a non-empty value.
        /// </summary>
        public bool GetBonusFlag() {
            return LocalDataCtrl.Instance._GameSettings.Get(KEY_BONUS).IsNullOrEmpty() == false;
        }

        public void SetBonusFlag() {
            LocalDataCtrl.Instance._GameSettings.Set(KEY_BONUS, "True");
            LocalDataCtrl.Instance.SaveSettings();
        }

        public void OpenNotificationPop(bool initiative) {
            // Writes the flag into the opened window's _Args; AutoPopAtFirst passes false, so true
            // comes from other callers.
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_LocalNotification>(PopWindowName.Pop_LocalNotification)
                ._Args.popInitiativeOpen = initiative;
        }

        public void OpenNotification() {
            Tools.OpenNotificationSetting();
        }

        public bool IsOpen() {
            return Tools.IsNotificationOpen();
        }

        public static void SendFakerNotifi() {
            LocalNotification.SendTestNotification();
        }
        
        public static void RmFakerNotifi() {
            LocalNotification.CancelNotification(0);
        }
    }

    public class NotificationTool {
        /// <summary>
        /// Gives the delay to 18:00 on the day the player reaches bonusDay sign-ins. With one sign
        /// short, dayOffset is 1 (tomorrow). With the count already at bonusDay, dayOffset is 0
        /// (today) unless HasSign returns true. Any other count returns false with delayS 0.
        /// Example: bonusDay 3 with 2 recorded signs gives tomorrow at 18:00.
        /// </summary>
        public static bool GetSignDelay(int bonusDay, out int delayS) {
            delayS = 0;
            var dayOffset = 0;
            var signNow = Sign.SignCtrl.Instance.signRecord._SignData.Count;
            if (signNow == bonusDay - 1) {
                dayOffset = 1;
            }
            else if (signNow == bonusDay) {
                dayOffset = 0;
                if (Sign.SignCtrl.Instance.HasSign()) {
                    return false;
                }
            }
            else {
                return false;
            }

            // With dayOffset 0 and the current time past 18:00, GetDelay returns a negative
            // number.
            delayS = GetDelay(dayOffset, 18);
            return true;
        }


        /// <summary>
        /// 获取延时
        /// </summary>
        /// <param name="dayOffset">距离今天的天数</param>
        /// <param name="hour">通知时刻的小时</param>
        public static int GetDelay(int dayOffset, int hour = 12) {
            var delayS = -1;
            var now = default(DateTime);
            var noticeTime = default(DateTime);
            try {
                now = TimeHelp.NowDateTime; 
                noticeTime =
                    new DateTime(now.Year, now.Month, now.Day, hour, 0, 0,DateTimeKind.Utc);
                
                noticeTime = noticeTime.AddDays(dayOffset);
                delayS = (int) (noticeTime - now).TotalSeconds;
            } catch (Exception e) {
                Debug.LogError(e);
                Debug.Log(
                    $"Error:now={now},noticeTime={noticeTime},offset={dayOffset}"); 
            }

            return delayS;
        }
    }

    public class Notification_HpRecoverFull : NotificationBase {
        public override NotificationType _Type => NotificationType.HpRecoverFull;
        public override string _TopicID => "Notification.101";
        public override string _ContentID => "Notification.102";

        protected override void RegisteNotification() {
            var sec = HPHelper.GetFullHpNeedSecond();
            // Negative values are clamped to 0, so only a strictly positive wait sends a
            // notification.
            sec = Mathf.Max(0, sec);
            if (sec > 0) {
                SendNotification(sec);
            }
        }
    }

    public class Notification_OffLineBonusFull : NotificationBase {
        public override NotificationType _Type => NotificationType.OffLineBonusFull;
        public override string _TopicID => "Notification.201";
        public override string _ContentID => "Notification.202";

        protected override void RegisteNotification() {
            var outSec = PlayerDataCtrl.Instance.GetOutLineTimeSecond();
            outSec = Mathf.Max(0, outSec);
            var limit = LocalConfigsCtrl.Instance._GameConfig.LimitOutlineBonus;
            // The limit is multiplied by 60 to compare with the offline seconds. Example: limit
            // 120 and 3000 s offline gives 7200 − 3000 = 4200 s; at or beyond the cap nothing is
            // sent.
            var next = (limit * 60) - (int)outSec;
            if (next > 0) {
                SendNotification(next);
            }
        }
    }

    //24小时未登录
    public class Notification_OffLineTooLong24 : NotificationBase {
        public override NotificationType _Type => NotificationType.OffLineTooLong24;
        public override string _TopicID => "Notification.501";
        public override string _ContentID => "Notification.502";

        protected override void RegisteNotification() {
            // Tomorrow at GetDelay's default 12:00; the delay is sent without a sign check, so a
            // -1 from GetDelay would also be sent.
            var delayS = NotificationTool.GetDelay(1);
            SendNotification(delayS);
        }
    }

    //48小时未登录
    public class Notification_OffLineTooLong48 : NotificationBase {
        public override NotificationType _Type => NotificationType.OffLineTooLong48;
        public override string _TopicID => "Notification.801";
        public override string _ContentID => "Notification.802";

        protected override void RegisteNotification() {
            // Same scheme as the 24-hour case, two days ahead at 12:00.
            var delayS = NotificationTool.GetDelay(2);
            SendNotification(delayS);
        }
    }
    
    
    public class Notification_Offline3Day : NotificationBase {
        public override NotificationType _Type => NotificationType.Offline3Day;
        public override string _TopicID => "Notification.601";
        public override string _ContentID => "Notification.602";

        protected override void RegisteNotification() {
            // Three days ahead at 12:00.
            var delayS = NotificationTool.GetDelay(3);
            SendNotification(delayS);
        }
    }

    public class Notification_Offline7Day : NotificationBase {
        public override NotificationType _Type => NotificationType.Offline7Day;
        public override string _TopicID => "Notification.701";
        public override string _ContentID => "Notification.702";

        protected override void RegisteNotification() {
            // Seven days ahead at 12:00.
            var delayS = NotificationTool.GetDelay(7);
            SendNotification(delayS);
        }
    }


    
    /// <summary>
    /// 签到奖励通知
    /// </summary>
    public class Notification_Sign3 : NotificationBase {
        /// <summary>
        /// Sign-in count that triggers this reminder, passed to GetSignDelay.
        /// </summary>
        int bonusDay = 3;
        public override NotificationType _Type => NotificationType.Sign3;
        public override string _TopicID => "Notification.301";
        public override string _ContentID => "Notification.302";

        protected override void RegisteNotification() {
            if (NotificationTool.GetSignDelay(bonusDay, out var delayS)) {
                SendNotification(delayS);
            }
        }
    }

    public class Notification_Sign7 : NotificationBase {
        int bonusDay = 7;
        public override NotificationType _Type => NotificationType.Sign7;
        public override string _TopicID => "Notification.401";
        public override string _ContentID => "Notification.402";

        protected override void RegisteNotification() {
            if (NotificationTool.GetSignDelay(bonusDay, out var delayS)) {
                SendNotification(delayS);
            }
        }
    }

    public class Notification_TeacherLevelUpCDDone : NotificationBase {
        public override NotificationType _Type => NotificationType.TeacherLevelUpCDDone;
        public override string _TopicID => "Notification.901";
        public override string _ContentID => "Notification.902";

        protected override void RegisteNotification() {
            // Sends only when GetMinLevelUpCd reports a cooldown, using the value it returns in cd
            // as the delay.
            if (Teacher.TeacherCharacterCtrl.Instance.GetMinLevelUpCd(out var cd)) {
                SendNotification(cd);
            }
        }

        #region 老师学习进度
        public class Notification_TeacherPrepareCompleteAll : NotificationBase {
            public override NotificationType _Type => NotificationType.TeacherPrepareCompleteAll;
            public override string _TopicID => "Notification.1001";
            public override string _ContentID => "Notification.1002";

            protected override void RegisteNotification() {
                // Takes the teacher ID from GetPreparingTimeLargest, then uses that teacher's max
                // minus current prepare time as the delay, narrowed from long to int by the cast.
                if (Teacher.TeacherCharacterCtrl.Instance.GetPreparingTimeLargest(out var teachID)) {
                    Teacher.TeacherCharacterCtrl.Instance.GetPrepareTime(teachID, out (long now, long max) lv);
                    var delay = lv.max - lv.now;

                    SendNotification((int)delay);
                }
            }
        }
        
        #endregion
    }
}
