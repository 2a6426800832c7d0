// Stand-in for the ad network's SDK: every placement is loaded and ready; a shown ad stays up until hidden, and a
// rewarded video plays to the end at once and reports that it was watched.
using System;
using System.Collections.Generic;

namespace AdNetwork
{
    public static class AdSdk
    {
        private static readonly HashSet<string> showing = new HashSet<string>();

        public static bool IsReady(string placement)
        {
            return true;
        }

        // Banners and feeds stay on screen until Hide; a video with onFinished plays through, closes and reports
        // watched = true.
        public static void Show(string placement, Action<bool> onFinished)
        {
            showing.Add(placement);
            if (onFinished != null)
            {
                showing.Remove(placement);
                onFinished(true);
            }
        }

        public static void Hide(string placement)
        {
            showing.Remove(placement);
        }
    }
}
