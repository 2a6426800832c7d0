/*
 * Routes the game's ad requests to four ad-network managers: Admob, Unity, Vungle and Mintegral.
 * Init creates those managers once, and afterwards every readiness check and show call is
 * forwarded to them. An ADTYPE argument pins a request to one network, while A_Auto, or any value
 * not matched, tries the networks in a fixed order and uses the first that reports a loaded ad.
 * Banner and cube ("clue") ads come only from Admob. Full-screen video and express feed ads have
 * empty bodies and always report not ready.
 */
using System;
using UnityEngine;


namespace EVVANOR
{
    /// <summary>
    /// Holds no state of its own; all readiness comes from the static manager classes, so results
    /// can change between a check and a later show call.
    /// </summary>
    public class AdGooglePlay: IAdManagerInterface
    {
        /// <summary>
        /// Must run before any other member, because each check and show below calls straight into
        /// the managers that Create sets up.
        /// </summary>
        public void Init()
        {           
            AdmobAdMgr.Create();
            UnityAdMgr.Create();
            VungleAdMgr.Create();
			MintegralAdMgr.Create();
        }
        /// <summary>
        /// Left empty, so calling it has no effect on the four managers.
        /// </summary>
        public void RetryInitSdk()
        {
        }

        #region interface
        /// <summary>
        /// Reports only Admob's banner state; no other network is asked.
        /// </summary>
        public bool IsBannerReady()
        {
            bool isok = false;
            if (AdmobAdMgr.IsBannerLoadReady())
            {
                isok = true;
            }
            return isok;
        }
        /// <summary>
        /// Cube readiness likewise depends on Admob alone.
        /// </summary>
        public bool IsCubeReady()
        {
            bool isok = false;
            if (AdmobAdMgr.IsCubeAdLoadReady())
            {
                isok = true;
            }
            return isok;
        }

        /// <summary>
        /// For a named network, a ready ad returns true at once; otherwise control falls through to
        /// the final return, where isok is still false.
        /// </summary>
        public bool IsInterAdOk(ADTYPE adtype = ADTYPE.A_Auto)
        {
            bool isok = false;

            if (ADTYPE.A_Admob == adtype)
            {
                if (AdmobAdMgr.IsInterstitialLoadReady())
                {
                    return true;
                }
            }
            else if (ADTYPE.A_VungleAd == adtype)
            {
                if (VungleAdMgr.IsInterAdOk())
                {
                    return true;
                }
            }
            else if (ADTYPE.A_UnityAd == adtype)
            {
                if ( UnityAdMgr.IsInterstitialLoadReady())
                {
                    return true;
                }
            }
            else if (ADTYPE.A_MTGAD==adtype)
            {
                if (MintegralAdMgr.IsInterstitialLoadReady())
                {
                    return true;
                }
            }
            else
            {
                // The auto branch asks all four networks with no early exit and is true if any one
                // is ready.
                if (AdmobAdMgr.IsInterstitialLoadReady())
                {
                    isok = true;
                }
                if ( UnityAdMgr.IsInterstitialLoadReady())
                {
                    isok = true;
                }
                if (VungleAdMgr.IsInterAdOk())
                {
                    isok = true;
                }
                if (MintegralAdMgr.IsInterstitialLoadReady())
                {
                    isok = true;
                }
            }
            return isok;
        }
        /// <summary>
        /// Returns whether a rewarded ad is ready plus a string naming the ready networks, built by
        /// appending each match in the order tested.
        /// </summary>
        public (bool,string) IsRewardAdOk(ADTYPE adtype = ADTYPE.A_Auto)
        {
            // Starts empty, so the result is "" when nothing is ready.
            string adnames = "";
            bool isok = false;
            if (ADTYPE.A_Admob == adtype)
            {
                if (AdmobAdMgr.IsRewardAdLoadReady())
                {
                    isok = true;
                    adnames += ",AdmobAd";
                }
            }
            else if (ADTYPE.A_VungleAd == adtype)
            {
                if (VungleAdMgr.IsRewardAdOk())
                {
                    isok = true;
                    adnames += ",VungleAd";
                }
            }
            else if (ADTYPE.A_UnityAd == adtype)
            {
                if ( UnityAdMgr.IsRewardAdLoadReady())
                {
                    isok = true;
                    adnames += "UnityAd";
                }
            }
            else if (ADTYPE.A_MTGAD == adtype)
            {
                if (MintegralAdMgr.IsRewardAdLoadReady())
                {
                    isok = true;
                    adnames += ",Mintegral";
                }
            }
            else
            {
                // Auto collects names in the order Unity, Vungle, Admob, Mintegral, which differs
                // from the order ShowRewardAd tries them. For example, with Unity and Mintegral
                // ready the string is "UnityAd,Mintegral", and with only Admob ready it is
                // ",AdmobAd".
                if ( UnityAdMgr.IsRewardAdLoadReady())
                {
                    isok = true;
                    adnames += "UnityAd";
                }
                if (VungleAdMgr.IsRewardAdOk())
                {
                    isok = true;
                    adnames += ",VungleAd";
                }
                if (AdmobAdMgr.IsRewardAdLoadReady())
                {
                    isok = true;
                    adnames += ",AdmobAd";
                }
                if (MintegralAdMgr.IsRewardAdLoadReady())
                {
                    isok = true;
                    adnames += ",Mintegral";
                }
            }
            // Callers get the flag and the joined names together as one tuple.
            return (isok,adnames);
        }

        /// <summary>
        /// Shows an Admob banner only when one is loaded; otherwise it returns without doing
        /// anything.
        /// </summary>
        public void ShowBannerAd()
        {
            if (IsBannerReady())
            {
                if (AdmobAdMgr.IsBannerLoadReady())
                {
                    AdmobAdMgr.ShowBannerAd();
                    return;
                }
            }
        }
        /// <summary>
        /// Hides the Admob banner without checking whether one is showing.
        /// </summary>
        public void HideBannerAd()
        {
            AdmobAdMgr.HideBannerAd();
        }
        /// <summary>
        /// Shows Admob's cube ad only when IsCubeReady confirms it is loaded.
        /// </summary>
        public void ShowClueAd()
        {
            if (IsCubeReady())
            {
                if (AdmobAdMgr.IsCubeAdLoadReady())
                {
                    AdmobAdMgr.ShowCubeAd();
                    return;
                }
            }
        }
        public void HideClueAd()
        {
            AdmobAdMgr.HideCubeAd();
        }
        /// <summary>
        /// A named network that is not ready means nothing is shown; there is no fallback to
        /// another network in that case.
        /// </summary>
        public void ShowInterstitialAd(ADTYPE adtype = ADTYPE.A_Auto)
        {
            if (ADTYPE.A_Admob == adtype)
            {
                if (AdmobAdMgr.IsInterstitialLoadReady())
                {
                    AdmobAdMgr.ShowIntertertalAd();
                    return;
                }
            }
            else if (ADTYPE.A_VungleAd == adtype)
            {
                if (VungleAdMgr.IsInterAdOk())
                {
                    VungleAdMgr.ShowIntertertalAd();
                    return;
                }
            }
            else if (ADTYPE.A_UnityAd == adtype)
            {
                if ( UnityAdMgr.IsInterstitialLoadReady())
                {
                    UnityAdMgr.ShowInterstitialAd();
                    return;
                }
            }
            else if (ADTYPE.A_MTGAD == adtype)
            {
                if (MintegralAdMgr.IsInterstitialLoadReady())
                {
                    MintegralAdMgr.ShowIntertertalAd();
                    return;
                }
            }
            else
            {
                // In auto mode the priority is Admob, Unity, Vungle, then Mintegral, and the first
                // ready network is the only one shown.
                if (AdmobAdMgr.IsInterstitialLoadReady())
                {
                    AdmobAdMgr.ShowIntertertalAd();
                    return;
                }
                if ( UnityAdMgr.IsInterstitialLoadReady())
                {
                    UnityAdMgr.ShowInterstitialAd();
                    return;
                }
                if (VungleAdMgr.IsInterAdOk())
                {
                    VungleAdMgr.ShowIntertertalAd();
                    return;
                }
                if (MintegralAdMgr.IsInterstitialLoadReady())
                {
                    MintegralAdMgr.ShowIntertertalAd();
                    return;
                }
            }
        }
        /// <summary>
        /// Passes the callback to whichever network shows the ad. If no matching network is ready,
        /// the method returns without ever calling action, so the caller's callback does not run.
        /// </summary>
        public void ShowRewardAd(Action<bool> action,ADTYPE adtype = ADTYPE.A_Auto)
        {
            if (ADTYPE.A_Admob == adtype)
            {
                if (AdmobAdMgr.IsRewardAdLoadReady())
                {
                    AdmobAdMgr.ShowRewardAd(action);
                    return;
                }
            }
            else if (ADTYPE.A_VungleAd == adtype)
            {
                if (VungleAdMgr.IsRewardAdOk())
                {
                    VungleAdMgr.ShowRewardAd(action);
                    return;
                }
            }
            else if (ADTYPE.A_UnityAd == adtype)
            {
                if (UnityAdMgr.IsRewardAdLoadReady())
                {
                    UnityAdMgr.ShowRewardAd(action);
                    return;
                }
            }
            else if (ADTYPE.A_MTGAD == adtype)
            {
                if (MintegralAdMgr.IsRewardAdLoadReady())
                {
                    MintegralAdMgr.ShowRewardAd(action);
                    return;
                }
            }
            else
            {
                // Auto order matches ShowInterstitialAd: Admob first, then Unity, Vungle and
                // Mintegral.
                if (AdmobAdMgr.IsRewardAdLoadReady())
                {
                    AdmobAdMgr.ShowRewardAd(action);
                    return;
                }
                if ( UnityAdMgr.IsRewardAdLoadReady())
                {
                    UnityAdMgr.ShowRewardAd(action);
                    return;
                }
                if (VungleAdMgr.IsRewardAdOk())
                {
                    VungleAdMgr.ShowRewardAd(action);
                    return;
                }
                if (MintegralAdMgr.IsRewardAdLoadReady())
                {
                    MintegralAdMgr.ShowRewardAd(action);
                    return;
                }
            }
        }

        /// <summary>
        /// No body, so a full-screen video request does nothing.
        /// </summary>
        public void ShowFullScreenVideoAd()
        {
            
        }
        /// <summary>
        /// Always false, so callers that check first never reach the empty ShowFullScreenVideoAd.
        /// </summary>
        public bool IsFullScreenVideoAdReady()
        {
            return false;
        }

        /// <summary>
        /// Express feed show and hide are no-ops here, matching IsExpressFeedReady returning false.
        /// </summary>
        public void ShowExpressFeedAd()
        {
        }
        public void HideExpressFeedAd()
        {
        }
        public bool IsExpressFeedReady()
        {
            return false;
        }

        /// <summary>
        /// Always uses auto selection, so the Admob-first priority in ShowRewardAd decides which
        /// network plays.
        /// </summary>
        public void ShowRewardAdConfig(Action<bool> action)
        {
            ShowRewardAd(action, ADTYPE.A_Auto);
        }
        #endregion
    }
}
