using System;
using UnityEngine;

namespace EVVANOR
{
    /// <summary>
    /// The SDK's front, started by GameManager: whether the app is broken, the channel, the
    /// analytics SDKs, Bugly and the privacy prompt.
    /// </summary>
    public class EVVANOR_Factory : ISingleton
    {
        private static EVVANOR_Factory _Instance;

        public static EVVANOR_Factory Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = SingletonCreator.CreateSingleton<EVVANOR_Factory>();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Whether this start may show a splash ad.
        /// </summary>
        public static bool IsShowSplashAd { get; set; }

        /// <summary>
        /// The channel's name, as ChannelString reads it.
        /// </summary>
        public static string ChannelName
        {
            get { return ChannelString.GetChannelID().ToString(); }
        }

        /// <summary>
        /// True when the signature check found the app broken (see Tools.IsBreak_Android).
        /// </summary>
        public bool IsBreak { get; private set; }

        private EVVANOR_Factory()
        {
        }

        public void OnSingletonInit()
        {
        }

        /// <summary>
        /// Records whether the app is broken, then starts the analytics SDKs of the channel.
        /// </summary>
        public void Init(bool isBreak)
        {
            IsBreak = isBreak;
            AnalyzeInit.Init();
        }

        /// <summary>
        /// Shows the privacy terms (a native dialog on Android) and goes on as agreed.
        /// </summary>
        public void ShowPrivacy(Action onRefuse, Action onAgree)
        {
            AndroidJavaClassMgr.Instance.ShowPrivacy();
            onAgree?.Invoke();
        }

        /// <summary>
        /// Bugly reports crashes from the Android side only.
        /// </summary>
        public static void InitBugly(string appId, string appKey)
        {
            if (!Platform.IsAndroid)
            {
                Log.i("Bugly skipped: not Android");
                return;
            }
            BuglyAgent2.InitWithAppId(appId);
        }
    }
}
