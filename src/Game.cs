using System;
using EVVANOR;

/// <summary>
/// Members take implicit values in declaration order, starting at 0. Inserting, removing or
/// reordering a member shifts every later value, so any code that stores or compares these as
/// integers would read a different event afterwards. Adding new members at the end keeps existing
/// values stable. Names ending in _NoArgs mark events raised without a payload. Other events may
/// carry data, as the comments on OnAppPause and GuideCompleteStep describe.
/// </summary>
public enum GameEventType
{
    /// <summary>
    /// As value 0 this is also default(GameEventType), so an unassigned field of this type reads as
    /// this event.
    /// </summary>
    OnModulesInited_NoArgs, //所有模块初始化完成

    /// <summary>
    /// Still declared so that later members keep their values. Any reference to it draws a compiler
    /// warning that names the replacement.
    /// </summary>
    [Obsolete("通过SaveSystem.Instance.ServerTimeStamp")]
    OnServerTimeSynced_NoArgs,   //服务器时间同步成功

    PerSecond_NoArgs,  //每秒

    PerFrame_NoArgs, //每帧

    /// <summary>
    /// This has no _NoArgs suffix because it carries a bool. It is raised on both pause and resume,
    /// so a handler must branch on that flag rather than assume the app is pausing.
    /// </summary>
    OnAppPause, // (bool Pause) Pause 和unpause都可以触发

    OnAppExit_NoArgs,

    OnLanguageChanged_NoArgs,

    /// <summary>
    /// 游戏内天数过了，比如快进，或者游戏离线时间过了
    /// </summary>
    OnPassDayInGame_NoArgs,

    /// <summary>
    /// 备课点数发生变化
    /// </summary>
    PreparePointChanged_NoArgs,

    /// <summary>
    /// 备课完成
    /// </summary>
    OnPrepareComplete,

    /// <summary>
    /// 进入了闯关
    /// </summary>
    OnEnterRiddleGame,

    /// <summary>
    /// 谜题维度_进入挂机模式
    /// </summary>
    OnEnterHangUpGame_NoArgs,

    /// <summary>
    /// 完成了一关闯关步骤
    /// </summary>
    OnRiddleStepComplete_NoArgs,

    OnRiddleStepFail_NoArgs,

    /// <summary>
    /// 副本完成,但是没申请到奖励
    /// </summary>
    OnCompleteRiddleGame,

    /// <summary>
    /// 副本完成
    /// </summary>
    OnCompleteRiddleGame_NoArgs,

    /// <summary>
    /// 玩家第一次通关副本（当前关卡>历史关卡）
    /// </summary>
    OnFirstCompleteRiddleGame_NoArgs,

    /// <summary>
    /// 教育成功
    /// </summary>
    OnEducateSuc_NoArgs,

    /// <summary>
    /// 玩家回答掉落了补充知识点
    /// </summary>
    AnswerSupplement_NoArgs,

    /// <summary>
    /// 玩家获得了答题奖励
    /// </summary>
    OnGetAnswerBonus_NoArgs,

    /// <summary>
    /// 月考结束，玩家已经拿到了奖励，进入结算页
    /// </summary>
    OnPopMonthTestComplete_NoArgs,

    /// <summary>
    /// 巡查开始
    /// </summary>
    OnPatrolStart_NoArgs,

    /// <summary>
    /// 落霞增加了巡查时间
    /// </summary>
    OnAddCmTime_NoArgs,

    /// <summary>
    /// 弹窗的时候落霞增了时间
    /// </summary>
    OnAddCmTimeFromPop_NoArgs,

    /// <summary>
    /// 抓到了熊孩子
    /// </summary>
    OnGetStudent_NoArgs,


    /// <summary>
    /// 月考答题完毕
    /// </summary>
    MonthTestDone_NoArgs,


    /// <summary>
    /// 关闭了谜题捕获窗口
    /// </summary>
    OnCloseRiddleGame_NoArgs,

    /// <summary>
    /// 关闭了谜题帮助窗口
    /// </summary>
    OnCloseRiddleHelpBox_NoArgs,

    /// <summary>
    /// 关闭PopNotification弹窗
    /// </summary>
    PopNotificationClose,

    /// <summary>
    /// 期末考试结束，弹出结算页调用（PopRiddleRankSettle）
    /// </summary>
    PopFinalTestComplete,

    /// <summary>
    /// 完成任务  
    /// </summary>
    OnMissionComplete,

    /// <summary>
    /// 任务进度更新
    /// </summary>
    OnMissionProgressUpdate,

    /// <summary>
    /// ps-角色等级提升
    /// </summary>
    OnCharacterLevelUp,

    /// <summary>
    /// ps-角色等级提升 第一次
    /// </summary>
    OnCharacterLevelUpFirst,

    /// <summary>
    /// 角色解锁
    /// </summary>
    OnUnlockCharacter,

    /// <summary>
    /// ps-物品等级提升
    /// </summary>
    OnItemLvUp,

    /// <summary>
    /// 备课点数变化processValue
    /// </summary>
    OnChangeLearnPoint,

    /// <summary>
    /// 寻宝星点变化
    /// </summary>
    OnChangeStarPoint,

    /// <summary>
    /// 精力变化
    /// </summary>
    OnChangeHP_NoArgs,

    /// <summary>
    /// 点击小树燃烧按钮（CommonCountDown.cs）
    /// </summary>
    OnEducateFail,
    OnSignSuc,//点击签到成功
    OnAllRightSelect,

    /// <summary>
    /// 巡查结束（落霞CM返回校长）
    /// </summary>
    OnPatrolFinish_NoArgs,

    /// <summary>
    /// 教育成功领取了奖励
    /// </summary>
    EducateBonusHP,

    /// <summary>
    /// PS询问商店解锁和升级客户端是否有足够积分
    /// </summary>
    PayHint,

    /// <summary>
    /// 频繁的弹出广告提示，关闭时调用答题继续方法
    /// </summary>
    AnswerStartPlay,

    /// <summary>
    /// 看广告，立刻获得提示。PS-答题订阅获取答题提示次数
    /// </summary>
    OnGetADHint,

    OnGetHpInShop,

    OnNoticeGetHPInShop,

    /// <summary>
    /// 月考_广告事件
    /// </summary>
    AD_MonthTest,

    /// <summary>
    /// 期末考试_广告事件
    /// </summary>
    AD_FinalTest,

    /// <summary>
    /// 离线普通奖励_广告事件
    /// </summary>
    AD_OffLine,

    /// <summary>
    /// 完成离线奖励领取
    /// </summary>
    OnGetOffLineBonus,

    /// <summary>
    /// 解锁备课等级_广告事件
    /// </summary>
    AD_UnlockLevel,

    /// <summary>
    /// 备课升级_广告事件
    /// </summary>
    AD_ItemLevelUpContinue,

    /// <summary>
    /// 答题重新开始
    /// </summary>
    AnswerContinue,
    /// <summary>
    /// _开始播放次数奖励
    /// </summary>
    StartPlayReward,
    /// <summary>
    /// _奖励未领取，尝试开始播放广告
    /// </summary>
    RewardNotFill,
    /// <summary>
    /// _播放奖励成功
    /// </summary>
    PlayRewardSuc,
    /// <summary>
    /// _奖励界面被关闭
    /// </summary>
    RewardClosed_Noargs,



    AchieveComplete,//成就完成

    AchieveProgressUpdate,//成就进度更新

    AchieveGetBonus,//成就领取奖励


    OnClickNotification,//推送点击

    OnTeacherLevelUp,//老师等级提升

    OnTeacherUnlocked,//老师解锁

    OnTeacherStartPrepare,//老师开始备课

    TeacherProfessionalUp,//教师专业度提升



    /// <summary>
    /// 处理宝石方块，buildingid,level
    /// </summary>
    HandleExcavateBlock,

    /// <summary>
    /// 宝石方块被破坏完成,blockType,level
    /// </summary>
    BreakExcavateBlock,

    /// <summary>
    /// 挖宝藏获得宝藏
    /// </summary>
    ExcavateGetTreasure,

    /// <summary>
    /// 更新剩余的处理方块次数
    /// </summary>
    UpdateHandleTimes,

    /// <summary>
    /// 存档解密失败
    /// </summary>
    LoadError,

    /// <summary>
    /// This is the counterpart of LoadError. Separate values let listeners tell a failed save from
    /// a failed load.
    /// </summary>
    SaveError,

    SchoolMasterAddTime,//校长减少奖励时间

    SchoolMasterWorkStart,//校长开始上班

    SchoolMasterWorkEnd,//校长下班

    OnPlayerPickUpBulb,

    /// <summary>
    /// 获取备课点奖励，value值
    /// </summary>
    OnGetPreparePointBonus,

    /// <summary>
    /// 增加物品
    /// </summary>
    OnAddItem, 

    /// <summary>
    /// 物品使用成功（奶茶校服商城） data1-ItemId  data2-使用个数
    /// </summary>
    OnUseItemSuc, 

    /// <summary>
    /// 使用饮品，value
    /// </summary>
    OnUseDrink,

    /// <summary>
    /// 完成新手引导步骤，data1：当前引导配置Id，data2：结束下一步引导配置id
    /// </summary>
    GuideCompleteStep,

    /// <summary>
    /// 完成所有引导 data1：引导ID  季节玩法需要引导id信息
    /// </summary>
    GuideCompleteAll,

    /// <summary>
    /// 背包物品碎片收集满
    /// </summary>
    OnItemFragFullCollected,

    /// <summary>
    /// 角色开始重合挖宝藏开始,data:recIndex
    /// </summary>
    PlayerHandle_ClassroomStartOverlap,

    /// <summary>
    /// 进入挖宝玩法
    /// </summary>
    OnEnterExcavateGame,

    /// <summary>
    /// 增加物品碎片，itemFragId，count
    /// </summary>
    OnAddItemFrag,

    /// <summary> 点击了评分界面中的评价选择按钮，data1 ： rateBtnChosen(bool)
    /// </summary>
    OnChooseRateUsButton,

    /// <summary>
    /// 钥匙数量变化
    /// </summary>
    OnKeyCountChanged,

    /// <summary>
    /// 闯关界面成为入口，unlock显示后
    /// </summary>
    OnGetRiddleGift,


    /// <summary> 玩家用钥匙购买了hint  data：hintCount
    /// </summary>
    OnUseKeyForHint,
    
    /// <summary> 内购成功， data1:productid, data2:rewardItemId
    /// </summary>
    OnIAPPurchaseSuc,


    /// <summary> 校长工作状态和永久工作状态切换事件(需要播放新形象和台词),data1:是否开启永久工作状态,data2:是否正在工作中
    /// </summary>
    OnSchoolMasterEternalActiveToggle,

    /// <summary> 学生会干部订正状态和永久忙碌状态切换事件(已经播放新形象),data1:是否开启永久忙碌状态,data2:是否正在忙碌中
    /// </summary>
    OnClasscommitteeEternalActiveChanged,

    /// <summary> 讲师引导开始事件
    /// </summary>
    GuideStart,
}

/// <summary>
/// This is the contract an ad service must meet. Most ready checks and show calls take an ADTYPE
/// defaulting to A_Auto, so callers may omit it. The Hide calls, ShowRewardAdConfig, ShowRewardAd2
/// and the full-screen pair take none. Show calls sit beside ready checks, and for interstitials
/// the summaries require IsInterAdReady to pass first.
/// </summary>
public interface IAdInterface
{
    /// <summary>
    /// Every other member assumes the service has been set up, so this belongs before any ready
    /// check or show call.
    /// </summary>
    void Init();
    void RetryInitSdk();

    /// <summary>
    /// 是否有banner可用
    /// </summary>
    bool IsBannerReady(ADTYPE adtype = ADTYPE.A_Auto);

    /// <summary>
    /// 显示banner
    /// </summary>
    void ShowBannerAd(ADTYPE adtype = ADTYPE.A_Auto);

    /// <summary>
    /// 隐藏banner
    /// </summary>
    void HideBannerAd();

    /// <summary>
    /// 是否有卡片广告可用
    /// </summary>
    bool IsCubeReady(ADTYPE adtype = ADTYPE.A_Auto);
    /// <summary>
    /// 显示卡片广告
    /// </summary>
    void ShowClueAd(ADTYPE adtype = ADTYPE.A_Auto);

    /// <summary>
    /// 隐藏卡片广告
    /// </summary>
    void HideClueAd();

    /// <summary>
    /// 插屏广告是否可用
    /// </summary>
    bool IsInterAdReady(ADTYPE adtype = ADTYPE.A_Auto);

    /// <summary>
    /// 插屏广告间隔过了吗
    /// </summary>
    bool IsInterAd_WaitTimeReady(ADTYPE adtype = ADTYPE.A_Auto);

    /// <summary>
    /// 如果间隔够了，就弹出插屏广告(需要先成功调用IsInterAdReady)
    /// </summary>
    void ShowInterstitialAd_WaitTime(ADTYPE adtype = ADTYPE.A_Auto);

    /// <summary>
    /// 显示插屏广告(需要先成功调用IsInterAdReady)
    /// </summary>
    void ShowInterstitialAd(ADTYPE adtype=ADTYPE.A_Auto);

    /// <summary>
    /// 是否有激励视频广告可用
    /// </summary>
    bool IsRewardAdReady(ADTYPE adtype = ADTYPE.A_Auto);

    /// <summary>
    /// 显示激励视频广告
    /// </summary>
    void ShowRewardAd(ADTYPE adtype = ADTYPE.A_Auto);

    void ShowRewardAdConfig();
    void ShowRewardAd2();
    
    /// <summary>
    /// The full-screen pair is the only ready/show set with no ADTYPE parameter, so callers cannot
    /// direct it to a particular ad type.
    /// </summary>
    bool IsFullScreenVideoAdReady();
    void ShowFullScreenVideoAd();
    
    /// <summary>
    /// 显示大横幅广告
    /// </summary>
    void ShowExpressFeedAd(ADTYPE adtype = ADTYPE.A_Auto);
    /// <summary>
    /// 隐藏大横幅广告
    /// </summary>
    void HideExpressFeedAd();
    /// <summary>
    /// 是否有大横幅广告可用
    /// </summary>
    bool IsExpressFeedReady(ADTYPE adtype = ADTYPE.A_Auto);
    /// <summary>
    /// 需要调用退出事件
    /// </summary>
    void OnExitGame();
}
