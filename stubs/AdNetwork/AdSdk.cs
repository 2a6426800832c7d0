// Stand-in for the ad network's SDK: every placement is loaded and ready; a shown ad stays up until hidden, and a
// rewarded video plays to the end at once and reports that it was watched (unless a test says otherwise).
using System;
using System.Collections.Generic;

namespace AdNetwork
{
    public static class AdSdk
    {
        private static readonly HashSet<string> showing = new HashSet<string>();

        // Only a test sets these: the network has no ad at all; the player closes each rewarded video before its end.
        public static bool NoFill;
        public static bool CloseBeforeEnd;

        public static bool IsReady(string placement)
        {
            return !NoFill;
        }

        // Banners and feeds stay on screen until Hide; a video with onFinished plays through, closes and reports
        // watched = true.
        public static void Show(string placement, Action<bool> onFinished)
        {
            showing.Add(placement);
            if (onFinished != null)
            {
                showing.Remove(placement);
                onFinished(!CloseBeforeEnd);
            }
        }

        public static void Hide(string placement)
        {
            showing.Remove(placement);
        }
    }
}
