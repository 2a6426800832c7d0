// Stand-in for the Umeng analytics SDK (Umeng.Analytics): logs what it is sent.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        private static bool _LogEnabled;

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log($"[Umeng] Start appKey:{appKey} channel:{channelId}");
        }

        // Umeng prints the id a test device registers with.
        public static void GetTestDeviceInfo()
        {
            Debug.Log($"[Umeng] TestDeviceInfo {{\"device_id\":\"{SdkDevice.Id("Umeng")}\"}}");
        }

        public static void SetLogEnabled(bool value)
        {
            _LogEnabled = value;
            Debug.Log($"[Umeng] SetLogEnabled {_LogEnabled}");
        }
    }
}
