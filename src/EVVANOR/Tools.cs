using System;
using UnityEngine;

namespace EVVANOR
{
    /// <summary>
    /// Device and app facts for the game, from the Android side where there is one; day times are
    /// the game's clock (TimeHelp) at local midnight.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// True when the app's signing certificate (SHA1) is not the given one. Off Android the app
        /// has no signature, so it counts as broken.
        /// </summary>
        public static bool IsBreak_Android(string sha1)
        {
            string signature = AndroidJavaClassMgr.Instance.GetAppSha1();
            return string.IsNullOrEmpty(signature) || !string.Equals(signature, sha1, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The build's version code: the Android package's, elsewhere the Version asset's.
        /// </summary>
        public static string GetAppVersionCode()
        {
            return Platform.IsAndroid ? AndroidJavaClassMgr.Instance.GetAppVersionCode() : Version.Instance.versionCode;
        }

        public static string GetAppVersion()
        {
            return Platform.IsAndroid ? AndroidJavaClassMgr.Instance.GetAppVer() : Application.version;
        }

        public static string GetPlatformName()
        {
            if (Platform.IsAndroid)
            {
                return "Android";
            }
            return Platform.IsiOS ? "iOS" : Application.platform.ToString();
        }

        /// <summary>
        /// The channel as a ChannelID name; a broken app reports C_PoJie.
        /// </summary>
        public static string GetChannelStr()
        {
            if (EVVANOR_Factory.Instance.IsBreak)
            {
                return ChannelID.C_PoJie.ToString();
            }
            switch (ChannelString.GetChannelID())
            {
                case ChannelType.GooglePlay:
                    return ChannelID.C_GooglePlay.ToString();
                case ChannelType.TapTap:
                    return ChannelID.C_TapTap.ToString();
                case ChannelType.YouLiangHui:
                    return ChannelID.C_YLH.ToString();
                default:
                    return ChannelID.C_Other.ToString();
            }
        }

        /// <summary>
        /// A system alert on Android; elsewhere the alert is logged.
        /// </summary>
        public static void ShowNativeAlert(string title, string message, string okText = "确定", string cancelText = "", Action onOk = null, Action onCancel = null)
        {
            if (Platform.IsAndroid)
            {
                AndroidJavaClassMgr.Instance.ShowAlert(title, message, okText, cancelText);
                return;
            }
            Debug.LogWarning(string.Format("[Alert] {0}: {1}", title, message));
        }

        /// <summary>
        /// Whether the player allows the app's notifications: Android's answer, elsewhere the
        /// device's notification service.
        /// </summary>
        public static bool IsNotificationOpen()
        {
            return Platform.IsAndroid ? AndroidJavaClassMgr.Instance.IsMessageNotificationServiceOpen() : LocalNotification.IsEnabled;
        }

        public static void OpenNotificationSetting()
        {
            if (Platform.IsAndroid)
            {
                AndroidJavaClassMgr.Instance.OpenNotification();
                return;
            }
            LocalNotification.OpenSettings();
        }

        public static int GetNowTimeStamp()
        {
            return TimeHelp.NowTimeStampTicks;
        }

        /// <summary>
        /// The time stamp of today's local midnight (00:00), or of the next one.
        /// </summary>
        public static long GetNow24TimeStamp(bool nextDay)
        {
            DateTime midnight = TimeHelp.NowDateTime.Date;
            if (nextDay)
            {
                midnight = midnight.AddDays(1);
            }
            return new DateTimeOffset(midnight).ToUnixTimeSeconds();
        }

        /// <summary>
        /// The time stamp at which today is over: the next local midnight.
        /// </summary>
        public static long GetNow24OverTimeStamp()
        {
            return GetNow24TimeStamp(true);
        }
    }
}
