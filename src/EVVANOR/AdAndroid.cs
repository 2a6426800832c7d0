/*
 * Routes each Android ad request to one of nine ad managers, picked either by a fixed preference
 * order or, for rewarded video with A_Config, by weighted random choice. Init must run first,
 * because it creates the managers and the lookCount record that ShowRewardAdConfig reads and
 * updates. Each ad kind pairs a readiness check with a Show method; Show walks the same managers
 * and shows the first one that is ready. Hide methods call every manager, so whichever one is on
 * screen gets removed. For A_Config, ShowRewardAdConfig, GetRewardOkExclude and IsRewardAdOk2
 * narrow the choice to one concrete type, and ShowRewardAd then shows it.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace EVVANOR
{
    public class AdAndroid : IAdManagerInterface
    {
        /// <summary>
        /// Holds which network the last config-driven rewarded pick chose and how many times in a
        /// row it was chosen. It is null until Init runs, so calling ShowRewardAdConfig before Init
        /// throws.
        /// </summary>
        LookCount lookCount;
        /// <summary>
        /// Call this before anything else. lookCount is assigned only here, and every method below
        /// queries the managers created here.
        /// </summary>
        public void Init()
        {
            lookCount = new LookCount();
            VIVOAdsMgr.Create();
            OPPOAdsMgr.Create();
            M4399AdsMgr.Create();
            TTAdsMgr.Create();
            GDTAdsMgr.Create();
            AdmobAdMgr.Create();
            UnityAdMgr.Create();
            VungleAdMgr.Create();
            HuoXingRenMgr.Instance.Init();
        }
        public void RetryInitSdk()
        {

        }


        /// <summary>
        /// True when at least one of the six banner managers reports a loaded banner. Every check
        /// runs, so their order does not change the result.
        /// </summary>
        public bool IsBannerReady()
        {
            bool isReady = false;
            if (TTAdsMgr.IsBannerLoadReady())
            {
                isReady = true;

            }
            if (GDTAdsMgr.IsBannerLoadReady())
            {
                isReady = true;
            }
            if (VIVOAdsMgr.IsBannerLoadReady())
            {
                isReady = true;
            }
            if (OPPOAdsMgr.IsBannerLoadReady())
            {
                isReady = true;
            }
            if (M4399AdsMgr.IsBannerLoadReady())
            {
                isReady = true;
            }
            if(AdmobAdMgr.IsBannerLoadReady())
            {
                isReady = true;
            }
            return isReady;
        }
        /// <summary>
        /// True when any of the six cube managers has an ad loaded. These are the same six that
        /// ShowClueAd walks, so true here means ShowClueAd will show one.
        /// </summary>
        public bool IsCubeReady()
        {
            bool isReady = false;
            if (TTAdsMgr.IsCubeAdLoadReady())
            {
                isReady = true;

            }
            if (GDTAdsMgr.IsCubeAdLoadReady())
            {
                isReady = true;
            }
            if(AdmobAdMgr.IsCubeAdLoadReady())
            {
                isReady = true;
            }
            if (VIVOAdsMgr.IsCubeAdLoadReady())
            {
                isReady = true;
            }
            if(OPPOAdsMgr.IsCubeAdLoadReady())
            {
                isReady = true;
            }
            if (M4399AdsMgr.IsCubeAdLoadReady())
            {
                isReady = true;
            }
            return isReady;
        }

        /// <summary>
        /// True when any of the nine managers can show an interstitial. TTAdsMgr's full-screen
        /// video counts as its interstitial, matching ShowInterstitialAd.
        /// </summary>
        public bool IsInterAdOk(ADTYPE adtype = ADTYPE.A_Auto)
        {
            bool isReady = false;
            if (TTAdsMgr.IsFullScreenVideoAdReady())
            {
                isReady = true;

            }
            if (GDTAdsMgr.IsInterstitialLoadReady())
            {
                isReady = true;
            }

            if (AdmobAdMgr.IsInterstitialLoadReady())
            {
                isReady = true;
            }
            if (UnityAdMgr.IsInterstitialLoadReady())
            {
                isReady = true;
            }
            if (VungleAdMgr.IsInterAdOk())
            {
                isReady = true;
            }
            if(VIVOAdsMgr.IsInterstitialLoadReady())
            {
                isReady = true;
            }
            if (OPPOAdsMgr.IsInterstitialLoadReady())
            {
                isReady = true;
            }
            if (M4399AdsMgr.IsInterstitialLoadReady())
            {
                isReady = true;
            }
            if (HuoXingRenMgr.Instance.InterstitialAdOK())
            {
                isReady = true;
            }
            return isReady;
        }

        /// <summary>
        /// Returns readiness plus the names of the ready networks. A_GDT, A_Admob and A_TTAd probe
        /// only that network and return (false, "") when it is not ready. Every other value, A_Auto
        /// included, probes all nine networks. For example, with TTAd and AdmobAd ready the result
        /// is (true, "TTAd,AdmobAd").
        /// </summary>
        public (bool, string) IsRewardAdOk(ADTYPE adtype = ADTYPE.A_Auto)
        {

            string adType = "";
            bool isReady = false;
            if (adtype == ADTYPE.A_GDT)
            {
                if (GDTAdsMgr.IsRewardAdLoadReady())
                {
                    return (true, "GDTAd");
                   
                }
            }
            else if (adtype == ADTYPE.A_Admob)
            {
                if (AdmobAdMgr.IsRewardAdLoadReady())
                {
                    return (true, "AdmobAd");
                   
                }
            }
            else if (adtype == ADTYPE.A_TTAd)
            {
                if (TTAdsMgr.IsRewardAdLoadReady())
                {
                   return (true, "TTAd");
                  
                }
            }
            else
            {
                // Every probe runs, so the name string lists all ready networks rather than
                // stopping at the first. Names are appended in probe order, each after a comma
                // except TTAd.
                if (TTAdsMgr.IsRewardAdLoadReady())
                {
                    isReady = true;
                    adType += "TTAd";
                }

                if (GDTAdsMgr.IsRewardAdLoadReady())
                {
                    isReady = true;
                    adType += ",GDTAd";
                }
                if (AdmobAdMgr.IsRewardAdLoadReady())
                {
                    isReady = true;
                    adType += ",AdmobAd";
                }
                if (UnityAdMgr.IsRewardAdLoadReady())
                {
                    isReady = true;
                    adType += ",UnityAd";
                }
                if (VungleAdMgr.IsRewardAdOk())
                {
                    isReady = true;
                    adType += ",VungleAd";
                }
                if (VIVOAdsMgr.IsRewardAdLoadReady())
                {
                    isReady = true;
                    adType += ",VIVOAd";
                }
                if (OPPOAdsMgr.IsRewardAdLoadReady())
                {
                    isReady = true;
                    adType += ",OPPOAd";
                }
                if (M4399AdsMgr.IsRewardAdLoadReady())
                {
                    isReady = true;
                    adType += ",M4399Ad";
                }
                if (HuoXingRenMgr.Instance.IsRewardAdLoadReady())
                {
                    isReady = true;
                    adType += ",HuoXingRenAd";
                }
            }

            return (isReady, adType);
        }

        #region 横幅广告

        /// <summary>
        /// Shows at most one banner: the first ready one in the order TTAdsMgr, GDTAdsMgr,
        /// AdmobAdMgr, VIVOAdsMgr, OPPOAdsMgr, M4399AdsMgr. The outer IsBannerReady check covers
        /// the same six managers, so nothing is shown when it returns false.
        /// </summary>
        public void ShowBannerAd()
        {
            if (IsBannerReady())
            {
                if (TTAdsMgr.IsBannerLoadReady())
                {
                    TTAdsMgr.ShowBannerAd();
                    return;
                }
                if (GDTAdsMgr.IsBannerLoadReady())
                {
                    GDTAdsMgr.ShowBannerAd();
                    return;
                }
                if(AdmobAdMgr.IsBannerLoadReady())
                {
                    AdmobAdMgr.ShowBannerAd();
                    return;
                }
                if (VIVOAdsMgr.IsBannerLoadReady())
                {
                    VIVOAdsMgr.ShowBannerAd();
                    return;
                }
                if (OPPOAdsMgr.IsBannerLoadReady())
                {
                    OPPOAdsMgr.ShowBannerAd();
                    return;
                }
                if (M4399AdsMgr.IsBannerLoadReady())
                {
                    M4399AdsMgr.ShowBannerAd();
                    return;
                }
            }
        }

        /// <summary>
        /// Hides on all six managers instead of tracking which one showed, so the caller need not
        /// know which banner ShowBannerAd picked.
        /// </summary>
        public void HideBannerAd()
        {
            TTAdsMgr.HideBannerAd();
            GDTAdsMgr.HideBannerAd();
            VIVOAdsMgr.HideBannerAd();
            OPPOAdsMgr.HideBannerAd();
            M4399AdsMgr.HideBannerAd();
            AdmobAdMgr.HideBannerAd();
        }

        #endregion
        #region 方块广告
        /// <summary>
        /// Uses the same first-ready order and early return as ShowBannerAd, applied to cube ads.
        /// </summary>
        public void ShowClueAd()
        {
            if (IsCubeReady())
            {
                if (TTAdsMgr.IsCubeAdLoadReady())
                {
                    TTAdsMgr.ShowCubeAd();
                    return;
                }
                if (GDTAdsMgr.IsCubeAdLoadReady())
                {
                    GDTAdsMgr.ShowCubeAd();
                    return;
                }
                if(AdmobAdMgr.IsCubeAdLoadReady())
                {
                    AdmobAdMgr.ShowCubeAd();
                    return;
                }
                if (VIVOAdsMgr.IsCubeAdLoadReady())
                {
                    VIVOAdsMgr.ShowCubeAd();
                    return;
                }
                if (OPPOAdsMgr.IsCubeAdLoadReady())
                {
                    OPPOAdsMgr.ShowCubeAd();
                    return;
                }
                if (M4399AdsMgr.IsCubeAdLoadReady())
                {
                    M4399AdsMgr.ShowCubeAd();
                    return;
                }
            }
        }

        /// <summary>
        /// Hides cube ads on all six managers, because ShowClueAd does not record which one it
        /// used.
        /// </summary>
        public void HideClueAd()
        {
            TTAdsMgr.HideCubeAd();
            GDTAdsMgr.HideCubeAd();
            VIVOAdsMgr.HideCubeAd();
            OPPOAdsMgr.HideCubeAd();
            M4399AdsMgr.HideCubeAd();
            AdmobAdMgr.HideCubeAd();
        }

        #endregion

        #region 插页广告
        /// <summary>
        /// Shows only the first ready network in this fixed order. TTAdsMgr's full-screen video
        /// stands in as its interstitial.
        /// </summary>
        public void ShowInterstitialAd(ADTYPE adtype = ADTYPE.A_Auto)
        {
          
            if (TTAdsMgr.IsFullScreenVideoAdReady())
            {
                TTAdsMgr.ShowFullScreenVideoAd();
                return;
            }
            if (GDTAdsMgr.IsInterstitialLoadReady())
            {
                GDTAdsMgr.ShowIntertertalAd();
                return;
            }

            if (AdmobAdMgr.IsInterstitialLoadReady())
            {
                AdmobAdMgr.ShowIntertertalAd();
                return;
            }
            if (UnityAdMgr.IsInterstitialLoadReady())
            {
                UnityAdMgr.ShowInterstitialAd();
                return;
            }

            if (VungleAdMgr.IsInterAdOk())
            {
                VungleAdMgr.ShowIntertertalAd();
                return;
            }
            if(VIVOAdsMgr.IsInterstitialLoadReady())
            {
                VIVOAdsMgr.ShowIntertertalAd();
                return;
            }
            if (OPPOAdsMgr.IsInterstitialLoadReady())
            {
                OPPOAdsMgr.ShowIntertertalAd();
                return;
            }
            if (M4399AdsMgr.IsInterstitialLoadReady())
            {
                M4399AdsMgr.ShowIntertertalAd();
                return;
            }
            // Reached only when none of the eight checks above passed. HuoXingRenMgr is asked to
            // show without a readiness check here.
            HuoXingRenMgr.Instance.ShowInterstitialAd();
        }

        #endregion

        #region 激励广告

        /// <summary>
        /// A_Config hands the choice to ShowRewardAdConfig, which calls back here with a concrete
        /// type or A_Auto. A_GDT and A_TTAd show only that network and then return, whether or not
        /// it was ready.
        /// </summary>
        public void ShowRewardAd(Action<bool> action, ADTYPE adtype = ADTYPE.A_Auto)
        {
            if (ADTYPE.A_Config== adtype )
            {
                ShowRewardAdConfig(action);
                return;
            }

            if (adtype == ADTYPE.A_GDT)
            {
                if (GDTAdsMgr.IsRewardAdLoadReady())
                {
                    GDTAdsMgr.ShowRewardAd(action);
                }
                return;
            }
           
            if (adtype == ADTYPE.A_TTAd)
            {
                if (TTAdsMgr.IsRewardAdLoadReady())
                {
                   
                    TTAdsMgr.ShowRewardAd(action);
                }
                return;
            }
            

            // Any other adtype, A_Auto and A_Admob included, reaches this chain. The order is TT,
            // GDT, VIVO, OPPO, M4399, HuoXingRen, Admob, Unity, Vungle, so Admob, Unity and Vungle
            // come last here but earlier in ShowInterstitialAd.
            if (TTAdsMgr.IsRewardAdLoadReady())
            {
                TTAdsMgr.ShowRewardAd(action);
                return;
            }
            if (GDTAdsMgr.IsRewardAdLoadReady())
            {
                GDTAdsMgr.ShowRewardAd(action);
                return;
            }
            if (VIVOAdsMgr.IsRewardAdLoadReady())
            {
                VIVOAdsMgr.ShowRewardAd(action);
                return;
            }
            if (OPPOAdsMgr.IsRewardAdLoadReady())
            {
                OPPOAdsMgr.ShowRewardAd(action);
                return;
            }
            if (M4399AdsMgr.IsRewardAdLoadReady())
            {
                M4399AdsMgr.ShowRewardAd(action);
                return;
            }
            if (HuoXingRenMgr.Instance.IsRewardAdLoadReady())
            {
                HuoXingRenMgr.Instance.ShowRewardAd(action);
                return;
            }
            if (AdmobAdMgr.IsRewardAdLoadReady())
            {
                AdmobAdMgr.ShowRewardAd(action);
                return;
            }
            if(UnityAdMgr.IsRewardAdLoadReady())
            {
                UnityAdMgr.ShowRewardAd(action);
                return;
            }
            if (VungleAdMgr.IsRewardAdOk())
            {
                VungleAdMgr.ShowRewardAd(action);
                return;
            }
           
        }

        /// <summary>
        /// Single-network readiness test used by GetRewardOkExclude. Only A_TTAd, A_Admob, A_GDT,
        /// A_UnityAd and A_VungleAd can return true; every other value returns false. Those five
        /// are therefore the only possible fallback candidates.
        /// </summary>
        private bool IsRewardAdOk2(ADTYPE adtype = ADTYPE.A_Auto)
        {
            

            bool isReady = false;
            if (adtype == ADTYPE.A_TTAd)
            {
                if (TTAdsMgr.IsRewardAdLoadReady())
                {
                    return true;
                }
            }
          
            else if (adtype == ADTYPE.A_Admob)
            {
                if (AdmobAdMgr.IsRewardAdLoadReady())
                {
                    return true;
                }
            }
            else if (adtype == ADTYPE.A_GDT)
            {
                if (GDTAdsMgr.IsRewardAdLoadReady())
                {
                    return true;
                }
            }
            else if (adtype == ADTYPE.A_UnityAd)
            {
                if (UnityAdMgr.IsRewardAdLoadReady())
                {
                    return true;
                }
            }
            else if (adtype == ADTYPE.A_VungleAd)
            {
                if (VungleAdMgr.IsRewardAdOk())
                {
                    return true;
                }
            }
            return isReady;
        }

        /// <summary>
        /// Weight passed to AdRandomCtr.GetItemRandom3 for a fallback candidate: 30 for A_TTAd,
        /// A_Admob and A_GDT, and 10 for A_UnityAd and any other value.
        /// </summary>
        private int GetAdLoacWeight(ADTYPE adtype )
        {

            if (adtype == ADTYPE.A_TTAd)
            {
                return 30;
            }
            else if (adtype == ADTYPE.A_Admob)
            {
                return 30;
            }
            else if (adtype == ADTYPE.A_GDT)
            {
                return 30;
            }
            else if (adtype == ADTYPE.A_UnityAd)
            {
                return 10;
            }

            return 10;
        }

        /// <summary>
        /// Picks a ready network other than adtype by weighted random choice. Returns A_Auto when
        /// no other candidate is ready or GetItemRandom3 yields null, and ShowRewardAd then falls
        /// back to its preference chain.
        /// </summary>
        private ADTYPE GetRewardOkExclude(ADTYPE adtype)
        {
            ADTYPE adType = ADTYPE.A_Auto;
            List<ItemRandomObject> ll = new List<ItemRandomObject>();
            // Walks every ADTYPE name, so enum members added later are considered too. Only types
            // that IsRewardAdOk2 can report ready ever enter the list.
            string[] names = Enum.GetNames(typeof(ADTYPE)); 
            for (int i = 0; i < names.Length; i++)
            {
               // Turns each name from GetNames back into its value. Parse cannot fail here, since
               // the names come from the same enum.
               ADTYPE item =  (ADTYPE)Enum.Parse(typeof(ADTYPE), names[i]);
                if (IsRewardAdOk2(item )&& adtype!= item)
                {
                    ll.Add(new ItemRandomObject()
                    {
                        item = i,
                        Weight = GetAdLoacWeight(item),
                        name = item.ToString(),
                        adtype= item,
                    });
                }
            }


            if (ll.Count > 0)
            {
                ItemRandomObject itemRandom = AdRandomCtr.GetItemRandom3(ll);
                if (itemRandom != null)
                {
                    adType = itemRandom.adtype;
                }
            }

            return adType;
        }

        /// <summary>
        /// Chooses a rewarded network from a language-specific list, then caps how many times in a
        /// row the same network is chosen. The list is filtered to the entries IsRewardAdOk reports
        /// ready, a weighted random pick is made, and lookCount tracks the streak. Once the streak
        /// reaches AdRandomCtr.oneAdPlayMaxCount + 1, GetRewardOkExclude picks a different ready
        /// network and the streak resets.
        /// </summary>
        public void ShowRewardAdConfig(Action<bool> action)
        {
            ADTYPE adtype = ADTYPE.A_Auto;
            List<ItemRandomObject> itemListsLast;
            // A Simplified Chinese system language selects AdRandomCtr.cn. Every other language,
            // Traditional Chinese included, selects AdRandomCtr.other.
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                Debug.Log("======CN 随机=======");
                itemListsLast = AdRandomCtr.cn;
            }
            else
            {
                Debug.Log("======Other 随机=======");
                itemListsLast = AdRandomCtr.other;
            }

            // Worked example: if oneAdPlayMaxCount is 2, MaxCout is 3. Three consecutive picks of
            // A_TTAd give counts 1, 2 and 3, and the third pick is diverted to another ready
            // network if GetRewardOkExclude finds one.
            int MaxCout = AdRandomCtr.oneAdPlayMaxCount+1;

            string logStr = "";

            List<ItemRandomObject> itemRandoms2 = new List<ItemRandomObject>();
            for (int i = 0; i < itemListsLast.Count; i++)
            {
                // For an entry whose adtype is A_GDT, A_Admob or A_TTAd, IsRewardAdOk probes only
                // that network. For any other adtype it reports true if any network is ready.
                var result = IsRewardAdOk(itemListsLast[i].adtype);
                if (result.Item1)
                {
                    Debug.Log("添加准备好了的广告:" + result.Item2);
                    itemRandoms2.Add(itemListsLast[i]);
                }
            }
            if (itemRandoms2.Count > 0)
            {
                ItemRandomObject item = AdRandomCtr.GetItemRandom3(itemRandoms2);
                logStr += (string.Format("数量:{0} 随机命中:", itemRandoms2.Count) + item.adtype.ToString());
                // A pick matching the previous type extends the streak; a different type starts a
                // new streak at 1.
                if (lookCount.type == item.adtype)
                {
                    lookCount.count++;
                }
                else
                {
                    lookCount.type = item.adtype;
                    lookCount.count =1;
                }


                logStr += "  观看广告类型:" + lookCount.type.ToString() + " 播放次数: " + lookCount.count;
                if (itemRandoms2.Count == 1)
                {
                    if (lookCount.count >= MaxCout)
                    {
                        adtype = GetRewardOkExclude(item.adtype);
                        // After a diversion the streak record is cleared to count 0 and type
                        // A_Auto, so the next pick of a network starts a new streak at 1.
                        lookCount.count = 0;
                        lookCount.type = ADTYPE.A_Auto;
                    }
                    else
                    {
                        adtype = item.adtype;
                    }

                }
                else
                {
                    if (lookCount.count >= MaxCout)
                    {
                        adtype = GetRewardOkExclude(item.adtype);
                        lookCount.count = 0;
                        lookCount.type = ADTYPE.A_Auto;
                    }
                    else
                    {
                        adtype = item.adtype;
                    }
                }
            }
            // adtype is still A_Auto when no entry was ready or no alternative was found.
            // ShowRewardAd then runs its own preference chain.
            logStr += "   即将播放广告: " + adtype.ToString();
            Debug.Log(logStr);
            ShowRewardAd(action, adtype);
        }

        #endregion

     
        #region  自渲染全屏视频

        /// <summary>
        /// Only TTAdsMgr provides full-screen video here, so nothing is shown when it is not ready.
        /// </summary>
        public void ShowFullScreenVideoAd()
        {
            if (IsFullScreenVideoAdReady())
            {
                TTAdsMgr.ShowFullScreenVideoAd();
                return;
            }
        }

        public bool IsFullScreenVideoAdReady()
        {
            bool isReady = false;
            if (TTAdsMgr.IsFullScreenVideoAdReady())
            {
                isReady = true;
            }
            return isReady;
        }
        #endregion

        #region 信息流
        /// <summary>
        /// Feed ads come from TTAdsMgr first, then GDTAdsMgr. HideExpressFeedAd and
        /// IsExpressFeedReady cover the same two managers.
        /// </summary>
        public void ShowExpressFeedAd()
        {
            if (TTAdsMgr.IsExpressFeedReady())
            {
                TTAdsMgr.ShowExpressFeedAd();
                return;
            }
            if (GDTAdsMgr.IsExpressFeedReady())
            {
                GDTAdsMgr.ShowExpressFeedAd();
                return;
            }
        }
        public void HideExpressFeedAd()
        {
            TTAdsMgr.HideExpressFeedAd();
            GDTAdsMgr.HideExpressFeedAd();
        }
        public bool IsExpressFeedReady()
        {
            bool isReady = false;
            if (TTAdsMgr.IsExpressFeedReady())
            {
                isReady = true;
            }
            if (GDTAdsMgr.IsExpressFeedReady())
            {
                isReady = true;
            }
            return isReady;
        }



        #endregion
    }
}
