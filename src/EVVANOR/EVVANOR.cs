/*
 * Declares shared values with no behavior of their own: an initialization interface, plus enums
 * for ad types, event names and channel ids.
 */
using Martian;
using UnityEngine;

namespace EVVANOR
{
    public interface ISingleton
    {
        void OnSingletonInit();
        
    }

    /// <summary>
    /// 广告类型
    /// </summary>
    public enum ADTYPE
    {
        /// <summary>
        /// Members without a set value count up from zero, so A_Auto is 0 and A_TanvAD is 12;
        /// inserting or reordering members changes their stored integers.
        /// </summary>
        A_Auto,
        A_OPPO,
        A_VIVO,
        A_GDT,
        A_M4399,
        A_TTAd,
        A_Admob,
        A_UnityAd,
        A_VungleAd,
        A_HXR,
        A_FaceBook,
        A_MTGAD,
        A_TanvAD,
        /// <summary>
        /// Fixed at 100, so it keeps this value however many members come before it.
        /// </summary>
        A_Config = 100

    }
    /// <summary>
    /// 事件中心相应事件字符串名
    /// </summary>
    public enum EventCenterName
    {
        //看视频前事件
        PlayVideoName,
        //看插屏前事件
        PlayInterstitialName,
        //广告看完奖励领取事件
        RewardComplete,
        //广告关闭事件
        RewardClose,
        //插屏关闭
        InterstitialClose,
        //广告关闭
        AdClose,
        //点击关闭广告后下一步
        PlayAd
    }



    /// <summary>
    /// 渠道id
    /// </summary>
    public enum ChannelID
    {
        C_None,
        C_OPPO,
        C_VIVO,
        C_HuaWei,
        C_MI,
        C_TX,
        C_UC,
        C_MZ,
        C_M4399,
        C_Samsung,
        C_Baidu,
        C_Nubia,
        C_Qihoo360,
        C_YYH,
        C_TapTap,
        C_M3839,
        C_YLH,
        /// <summary>
        /// C_YLH is 16, and after that the values jump to 30, 40, 50, 90 and 200.
        /// </summary>
        C_IOS = 30,
        C_GooglePlay=40,
        C_HRX=50,
        C_Other = 90,
        C_PoJie = 200
    }

}
