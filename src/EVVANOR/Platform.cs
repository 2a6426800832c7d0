using UnityEngine;

namespace EVVANOR
{
    /// <summary>
    /// What the build runs on, and which SDKs it was built with: each SDK switch is the build's
    /// define symbol of that name (UMENG, TALKINGDATA, BEACON, BUGLY).
    /// </summary>
    public static class Platform
    {
        public static bool IsAndroid
        {
            get { return Application.platform == RuntimePlatform.Android; }
        }

        public static bool IsiOS
        {
            get { return Application.platform == RuntimePlatform.IPhonePlayer; }
        }

#if DEBUG
        public static readonly bool IsDebug = true;
#else
        public static readonly bool IsDebug = false;
#endif
#if UMENG
        public static readonly bool IsUmeng = true;
#else
        public static readonly bool IsUmeng = false;
#endif
#if TALKINGDATA
        public static readonly bool IsTalkingData = true;
#else
        public static readonly bool IsTalkingData = false;
#endif
#if BEACON
        public static readonly bool IsBeacon = true;
#else
        public static readonly bool IsBeacon = false;
#endif
#if BUGLY
        public static readonly bool IsBugly = true;
#else
        public static readonly bool IsBugly = false;
#endif
    }
}
