/*
 * Turns gameplay events into analytics reports. Init subscribes handlers on EventCentre, starts a
 * TalkingData session with an anonymous per-device account, and reports the player's current
 * level. Each handler reads its event args, or the current riddle state from
 * Singleton<RiddleCtrl>, and sends GA_Helper events; some also drive TalkingData missions,
 * newbie-task tracing through GATalkingData_Helper and the beacon guide helper. A few handlers
 * also change and save play state through Singleton<LocalDataCtrl>, so they are not pure
 * observers. The account field set during initialization is the class's only instance state and is
 * needed by UpdateLevel.
 */
using System.Diagnostics;
using UnityEngine;
using System.Collections.Generic;
using GameView;
using GABeaconFirstGuide_Helper;
using AnswerGameSystem;
using GuideSystem;


/// <summary>
/// A plain class rather than a MonoBehaviour, so nothing runs until its owner calls Init; until
/// then no event reaches these handlers.
/// </summary>
public class GameStatistics
{
    // TalkingDataGA
    private TDGAAccount account;

    /// <summary>
    /// Runs setup in an order that matters: listeners, then the TalkingData account, then the
    /// initial level report.
    /// </summary>
    public void Init()
    {
        AddListener();
        // Must come before UpdateLevel, because UpdateLevel calls account.SetLevel and account
        // stays null until InitTalkingData assigns it, which would throw a NullReferenceException.
        InitTalkingData();
        // Seeds the reported level from the last unlocked riddle ID; UpdateLevel removes the 1000
        // offset, so an ID of 1007 is reported as level 7.
        UpdateLevel(Singleton<RiddleCtrl>.Instance.GetLastUnlockLevelID());
    }

    /// <summary>
    /// 初始化TalkingData
    /// </summary>
    private void InitTalkingData()
    {
        // The channel ID is passed as a string to OnStart so the session is tagged by distribution
        // channel.
        string channel_id = ChannelString.GetChannelID().ToString();
        // The app version string is reused below as the account's game server value, so sessions
        // group by build version.
        string version = Application.version;

        // 初始化
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", channel_id);

        // 获取设备 ID
        string device_name = TalkingDataGA.GetDeviceId();

        // 设置帐号（必需）  设备ID
        account = TDGAAccount.SetAccount(device_name);

        // 设置帐户类型（必需）  匿名
        account.SetAccountType(AccountType.ANONYMOUS);

        // 设置游戏服务器（必需）
        account.SetGameServer(version);

        // Printed only after every account setter has run, so its absence in the log means an
        // earlier TalkingData call threw.
        UnityEngine.Debug.Log("GA Init Complete");
    }


    /// <summary>
    /// 初始化Beacon
    /// </summary>
    [Conditional("UNITY_IOS")]
    private void InitGaIOS()
    {
    }

    /// <summary>
    /// 监听相关事件，上报数据
    /// </summary>
    private void AddListener()
    {
        /// <summary>
        /// 挂机界面模糊事件
        /// </summary>
        EventCentre.AddListener(GameEventType.OnEnterHangUpGame_NoArgs, OnEnterHangUpGame);

        /// <summary>
        /// 猜谜过关事件，答对选项数+1
        /// </summary>
        EventCentre.AddListener(GameEventType.OnRiddleStepComplete_NoArgs, OnRiddleStepComplete);

        /// <summary>
        /// 猜谜过关事件，答错选项数+1
        /// </summary>
        EventCentre.AddListener(GameEventType.OnRiddleStepFail_NoArgs, OnRiddleStepFail);

        // Registered like the no-argument listeners above; its handler also moves the reported
        // player level forward.
        EventCentre.AddListener(GameEventType.OnCompleteRiddleGame_NoArgs, OnCompleteRiddleGame);

        /// <summary>
        /// 教育成功
        /// </summary>
        EventCentre.AddListener(GameEventType.OnEducateSuc_NoArgs, OnEducateSuc);

        /// <summary>
        /// 领取知识闯关奖励
        /// </summary>
        EventCentre.AddListener(GameEventType.OnGetAnswerBonus_NoArgs, OnGetAnswerBonus);

        #region talkingdata开始监听
        // These three no-argument events carry no payload; their handlers read any data they need
        // from singletons.
        EventCentre.AddListener(GameEventType.OnAppExit_NoArgs, OnAppExit);
        // Closing the riddle screen ends both the beacon and TalkingData tracing, just as a
        // completed riddle does.
        EventCentre.AddListener(GameEventType.OnCloseRiddleGame_NoArgs, OnCloseRiddleGame);
        // The help-box close is reported to both the beacon helper and the TalkingData newbie
        // task.
        EventCentre.AddListener(GameEventType.OnCloseRiddleHelpBox_NoArgs, OnCloseRiddleHelpBox);

        // 猜谜界面开始事件
        EventCentre.AddListener<OnEnterRiddleGameArgs>(GameEventType.OnEnterRiddleGame, OnEnterRiddleGame);

        // 领取任务奖励事件
        EventCentre.AddListener<PlayRewardArgs>(GameEventType.PlayRewardSuc, OnPlayRewardSuc);

        // 教育失败事件
        EventCentre.AddListener<OnEducateFailArgs>(GameEventType.OnEducateFail, OnEducateFail);

        // 考过全选事件
        EventCentre.AddListener<OnAllRightSelectArgs>(GameEventType.OnAllRightSelect, OnAllRightSelect);

        // 道具升级事件
        EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnItemLvUp);

        // 福珠升级广告加倍事件  
        EventCentre.AddListener<AD_ItemLevelUpContinueArgs>(GameEventType.AD_ItemLevelUpContinue, AD_ItemLevelUpContinue);

        // 付费提示事件
        EventCentre.AddListener<PayHintArgs>(GameEventType.PayHint, PayHint);

        // 观看广告获取提示事件
        EventCentre.AddListener<OnGetADHintArgs>(GameEventType.OnGetADHint, OnGetADHint);

        // 签到加倍大礼包广告事件
        EventCentre.AddListener<OnSignSucArgs>(GameEventType.OnSignSuc, OnSignSuc);

        // 命座商店获取福豆
        EventCentre.AddListener<OnGetHpInShopArgs>(GameEventType.OnGetHpInShop, OnGetHpInShop);

        // 在命座商店提醒商店获取福豆
        EventCentre.AddListener<OnNoticeGetHPInShopArgs>(GameEventType.OnNoticeGetHPInShop, OnNoticeGetHPInShop);

        // 月度测试领取奖励加倍事件
        EventCentre.AddListener<AD_MonthTestArgs>(GameEventType.AD_MonthTest, AD_MonthTest);

        // 默签测试领取奖励加倍事件
        EventCentre.AddListener<AD_FinalTestArgs>(GameEventType.AD_FinalTest, AD_FinalTest);

        // 离线奖励翻倍
        EventCentre.AddListener<AD_OffLineArgs>(GameEventType.AD_OffLine, AD_OffLine);

        // 观看广告奖励福豆
        EventCentre.AddListener<EducateBonusArgs>(GameEventType.EducateBonusHP, EducateBonusHP);

        // AD解锁成功
        EventCentre.AddListener<AD_UnlockLevel>(GameEventType.AD_UnlockLevel, this.AD_UnlockLevel);

        // 知识闯关开始
        EventCentre.AddListener<AnswerStartPlayArgs>(GameEventType.AnswerStartPlay, AnswerStartPlay);

        // 教师首次升级
        EventCentre.AddListener<OnCharacterLevelUpFirstArgs>(GameEventType.OnCharacterLevelUpFirst, OnCharacterLevelUpFirst);

        // 教师升级
        EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);

        // 手记各阶段完成
        EventCentre.AddListener<OnMissionCompleteArgs>(GameEventType.OnMissionComplete, OnMissionComplete);

        // 知识闯关继续挑战
        EventCentre.AddListener<AnswerContinueArgs>(GameEventType.AnswerContinue, AnswerContinue);

        // 关闭通知
        EventCentre.AddListener<PopNotificationCloseArgs>(GameEventType.PopNotificationClose, PopNotificationClose);

        // 领取成就奖励
        EventCentre.AddListener<AchieveGetBonusArgs>(GameEventType.AchieveGetBonus, AchieveGetBonus);

        // 点击通知执行某项功能
        EventCentre.AddListener<OnClickNotificationArgs>(GameEventType.OnClickNotification, OnClickNotification);

        // 领取任务奖励失败事件
        EventCentre.AddListener<PlayRewardArgs>(GameEventType.RewardNotFill, RewardNotFill);

        // 存档失败
        EventCentre.AddListener<SaveErrorArgs>(GameEventType.SaveError, SaveError);

        // 读档失败
        EventCentre.AddListener<LoadErrorArgs>(GameEventType.LoadError, LoadError);

        // 弹评分价格页点击
        EventCentre.AddListener<OnChooseRateUsButtonArgs>(GameEventType.OnChooseRateUsButton, OnChooseRateUsButton);

        // 教师升级 使用玩家经验
        EventCentre.AddListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);

        // 进入探宝页 事件
        EventCentre.AddListener<OnEnterExcavateGameArgs>(GameEventType.OnEnterExcavateGame, OnEnterExcavateGame);

        // 教师专业度升级
        EventCentre.AddListener<TeacherProfessionalUpArgs>(GameEventType.TeacherProfessionalUp, TeacherProfessionalUp);

        // 猜谜领取礼包
        EventCentre.AddListener<OnGetRiddleGiftArgs>(GameEventType.OnGetRiddleGift, OnGetRiddleGift);

        // 猜谜使用钥匙购买提示
        EventCentre.AddListener<OnUseKeyForHintArgs>(GameEventType.OnUseKeyForHint, OnUseKeyForHint);


        #region 引导事件埋点
        // 完成所有引导
        EventCentre.AddListener<GuideCompleteAllArgs>(GameEventType.GuideCompleteAll, GuideCompleteAll);

        // 开始引导
        EventCentre.AddListener<GuideStartArgs>(GameEventType.GuideStart, GuideStart);

        // 开始引导某引导组的步骤
        EventCentre.AddListener<GuideCompleteStepArgs>(GameEventType.GuideCompleteStep, GuideCompleteStep);
        #endregion 引导事件埋点

        #endregion talkingdata结束监听
    }

    /// <summary>
    /// Normalises a riddle level ID and pushes it to both the TalkingData account and the
    /// BDTrackAdapter tracker. Worked numbers: 1005 gives 5, 999 gives -1 and is clamped to 0, and
    /// 2500 gives 1500 and is clamped to 1000.
    /// </summary>
    private void UpdateLevel(int levelID)
    {
        // 减去干扰项1000
        levelID = Mathf.Clamp(levelID - 1000, 0, 1000);

        // Needs account to be non-null, which holds only after InitTalkingData has run.
        account.SetLevel(levelID);

        // Both trackers get the same clamped value, so their level figures stay in step.
        BDTrackAdapter.updateLevelEventWithLevel(levelID);
    }

    #region talkingdata添加示例函数
    // 应用退出事件
    private void OnAppExit()
    {
    }

    /// <summary>
    /// 关闭八卦棋盘入门教学 事件
    /// </summary>
    private void OnCloseRiddleHelpBox()
    {
        // Beacon and TalkingData are told separately; each helper keeps its own record of the
        // newbie flow.
        GABeaconFirstGuide_Helper.GABeaconFirstGuide_Helper.CloseGame();
        GATalkingData_Helper.NewbieTask(GATalkingData_Helper.State.关闭游戏玩法);
    }

    /// <summary>
    /// 奖励领取成功事件
    /// </summary>
    /// <param name="args"></param>
    private void OnPlayRewardSuc(PlayRewardArgs args)
    {
        // Uses the four-argument GA_Struct form: a key, null in the second slot, then a value
        // format and its value argument taken straight from the reward args.
        GA_Helper.Send_GAEvent("GA.1001.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1001.EventKey", null, args._EventValueID_Format, args._EventValueID_FormatValue)
        });
    }

    /// <summary>
    /// 猜谜界面开始事件
    /// </summary>
    /// <param name="args"></param>
    private void OnEnterRiddleGame(OnEnterRiddleGameArgs args)
    {
        // The entered level ID is turned into a string once and reused as the TalkingData mission
        // name, the beacon format argument and the StartLevel ID.
        string shortlevelID = args._EnterLevelID.ToString();

        // Opens a TalkingData mission named by the level ID; OnRiddleStepFail and
        // OnCompleteRiddleGame later close it as failed or completed under the same ID string.
        TDGAMission.OnBegin(shortlevelID);

        // The English-localised template for the enter-level key is filled with the level ID to
        // form the beacon event name; the key and value names are passed through as they are.
        GA_Helper.SendBeacon(string.Format(ExtendMethod.ToLanguageEnglish("GA_EnterLevel_Event_Format1"), shortlevelID), "GA_EnterLevel_Key", "GA_EnterLevel_Value");

        // Read from RiddleCtrl rather than from args, so it relies on _CurrentRiddleData already
        // pointing at the entered level.
        RiddleGameData data = Singleton<RiddleCtrl>.Instance._CurrentRiddleData;

        // 入门教学
        GABeaconFirstGuide_Helper.GABeaconFirstGuide_Helper.EnterLevel1();

        // A ClearCount of 0 means the level has never been cleared, so StartLevel is reported only
        // on attempts before the first clear; OnCompleteRiddleGame mirrors this with FinishLevel
        // at a ClearCount of 1.
        if(data._RiddleLevelState.ClearCount == 0)
        {
            GATalkingData_Helper.StartLevel(shortlevelID);
        }

        // Sent on every entry, cleared or not, unlike the StartLevel report just above.
        GATalkingData_Helper.NewbieTask(GATalkingData_Helper.State.进入关卡1);
    }

    /// <summary>
    /// 关闭猜谜界面
    /// </summary>
    private void OnCloseRiddleGame()
    {
        // 用户直接间断操作
        GABeaconFirstGuide_Helper.GABeaconFirstGuide_Helper.FinisTrace();
        // Paired with FinisTrace above, so both the beacon and TalkingData tracing stop when the
        // player leaves mid-riddle.
        GATalkingData_Helper.BreakTracing();
    }

    /// <summary>
    /// Handles a correct step: it advances and saves the level's progress, then reports the step
    /// index during the first playthrough.
    /// </summary>
    private void OnRiddleStepComplete()
    {
        // 该监听，在Singleton<RiddleCtrl>.Instance._CurrentRiddleData更新后执行
        RiddleGameData currentRiddleData = Singleton<RiddleCtrl>.Instance._CurrentRiddleData;

        // Holds the level state that the statements below go on to change and read.
        RiddleLevelState data = currentRiddleData._RiddleLevelState;

        // The progress counter lives here, so each correct step both moves the counter and saves
        // the play state right away.
        currentRiddleData._RiddleLevelState.PlayProgress++;
        // Saving right after the increment keeps the stored progress in line with the value about
        // to be reported.
        Singleton<LocalDataCtrl>.Instance.SavePlayState();


        // 新手引导：上传用户每次的点击确定步骤
        if (currentRiddleData._RiddleLevelState.ClearCount == 0)
        {
            // 步骤进度从1开始
            int step = Singleton<RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.PlayProgress;

            // Beacon
            GABeaconFirstGuide_Helper.GABeaconFirstGuide_Helper.ClearQuestion(step);

            // TD
            GATalkingData_Helper.NewbieTaskClearStep(step);
        }
    }

    /// <summary>
    /// 猜谜答错事件
    /// </summary>
    private void OnRiddleStepFail()
    {
        // Unlike the correct-step handler, this does not change PlayProgress, so a failure is
        // reported at the step the player is still on.
        RiddleLevelState data = Singleton<RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState;

        // Closes the TalkingData mission opened in OnEnterRiddleGame as failed, with a reason
        // string holding the current step index; for example, a PlayProgress of 2 puts 2 in the
        // reason.
        TDGAMission.OnFailed(data.ID.ToString(),string.Format("当前步骤序号:{0}", data.PlayProgress));

        // Sends the level ID and step as two value arguments under the GA.1002 event ID, which
        // PayHint also uses with a different key.
        GA_Helper.Send_GAEvent("GA.1002.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1002.EventKey", null, "GA.1002.EventValue",new string[2] { data.ID.ToString() , data.PlayProgress.ToString() })
        });
    }

    /// <summary>
    /// 增谜答对事件
    /// </summary>
    private void OnCompleteRiddleGame()
    {
        // Runs when a riddle level is fully solved; it can move the reported level forward, closes
        // the mission and ends newbie tracing.
        RiddleGameData currentRiddleData = Singleton<RiddleCtrl>.Instance._CurrentRiddleData;
        RiddleLevelState data = currentRiddleData._RiddleLevelState;

        // The level after the finished one is what gets reported, since clearing a level opens the
        // next.
        int level = currentRiddleData.ID + 1;
        // Guards against lowering the reported level on replays. Example: with the last unlock at
        // 1006, finishing ID 1005 gives 1006 and is reported as 6, while finishing ID 1002 gives
        // 1003 and is skipped.
        if (level >= Singleton<RiddleCtrl>.Instance.GetLastUnlockLevelID())
        {
            // UpdateLevel removes the 1000 offset and clamps to the 0 to 1000 range.
            UpdateLevel(level);
        }

        // Closes the mission begun in OnEnterRiddleGame under the same level ID string.
        TDGAMission.OnCompleted(data.ID.ToString());

        // 新手引导完成最后一步点击
        GABeaconFirstGuide_Helper.GABeaconFirstGuide_Helper.FinisTrace();
        // Reports step 5 on every completion, with no ClearCount check, unlike the per-step
        // reports in OnRiddleStepComplete.
        GATalkingData_Helper.NewbieTaskClearStep(5);

        // 完成一个关卡
        if (currentRiddleData._RiddleLevelState.ClearCount == 1)
        {
            GATalkingData_Helper.FinishLevel(data.ID.ToString());
        }
    }

    /// <summary>
    /// 玩法过完事件
    /// </summary>
    /// <param name="args"></param>
    private void OnAllRightSelect(OnAllRightSelectArgs args)
    {
        // Shares the GA.1003 event ID and key with OnEducateFail and EducateBonusHP; only the
        // value pair tells the three apart. Here isNextLevel selects between the 1001 A and B
        // values.
        GA_Helper.Send_GAEvent("GA.1003.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1003.EventKey",  args.isNextLevel?"GA.1003.EventValue.1001.A":"GA.1003.EventValue.1001.B" )
        });
    }

    /// <summary>
    /// 点击挂机界面 事件
    /// </summary>
    private void OnEnterHangUpGame()
    {
        // Only a persistent counter in the saved play state is updated here; no analytics event is
        // sent.
        Singleton<LocalDataCtrl>.Instance._PlayState.PlayHangupStates.EnterHangUpGameTimes += 1;
        // Saved immediately, so the entry count survives even if the app stops right after.
        Singleton<LocalDataCtrl>.Instance.SavePlayState();
    }

    /// <summary>
    /// 教育成功事件
    /// </summary>
    private void OnEducateSuc()
    {
        // Increments the success counter on the current level's state; no analytics event is sent
        // and no save is made in this handler.
        Singleton<RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.EducateSucCount++;
    }

    /// <summary>
    /// 教育失败事件
    /// </summary>
    private void OnEducateFail(OnEducateFailArgs args)
    {
        // selectGiveup chooses the 1002 A or B value under the shared GA.1003 event ID and key.
        GA_Helper.Send_GAEvent("GA.1003.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1003.EventKey",  args.selectGiveup? "GA.1003.EventValue.1002.A": "GA.1003.EventValue.1002.B")
        });
    }

    /// <summary>
    /// 道具升级事件
    /// </summary>
    /// <param name="args"></param>
    private void OnItemLvUp(OnItemLvUpArgs args)
    {
        // Unlike most calls, this fills the second GA_Struct slot with the item ID as a key
        // argument and passes the item level as the value argument.
        GA_Helper.Send_GAEvent("GA.1004.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1004.EventKey",  new string[1] { args.itemID },"GA.1004.EventValue", new string[1] { args.itemLv })
        });
    }

    /// <summary>
    /// 广告加倍
    /// </summary>
    /// <param name="args"></param>
    private void AD_ItemLevelUpContinue(AD_ItemLevelUpContinueArgs args)
    {
        // isAdBonus picks between two fixed values; no level or item detail is attached.
        GA_Helper.Send_GAEvent("GA.1005.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1005.EventKey",  args.isAdBonus? "GA.1005.EventValue.A": "GA.1005.EventValue.B")
        });
    }

    /// <summary>
    /// 付费提示事件
    /// </summary>
    /// <param name="args"></param>
    private void PayHint(PayHintArgs args)
    {
        // Marks the current step as having a paid hint before anything is reported, and saves it
        // straight away.
        Singleton<RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.CurStep.HasPayHint = true;
        Singleton<LocalDataCtrl>.Instance.SavePlayState();

        // Same event ID as step failures, but the ".1002" key and the level and step strings from
        // args keep the two kinds of report apart.
        GA_Helper.Send_GAEvent("GA.1002.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1002.EventKey.1002"
            , null
            , "GA.1002.EventValue"
            ,new string[2]
            {
                args.leveID,
                args.step
            })
        });
    }

    /// <summary>
    /// 广告获取提示
    /// </summary>
    private void OnGetADHint(OnGetADHintArgs args)
    {
        // Level ID and progress are turned into strings as the two value arguments; the second
        // GA_Struct slot is null.
        GA_Helper.Send_GAEvent("GA.1006.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1006.EventKey", null,"GA.1006.EventValue", new string[] {args.LevelID.ToString(),args.Progress.ToString()})
        });
    }

    /// <summary>
    /// 签到加倍
    /// </summary>
    /// <param name="args"></param>
    private void OnSignSuc(OnSignSucArgs args)
    {
        // The same ad-bonus A/B pattern is repeated below for the month test, the final test and
        // offline rewards, each under its own event ID.
        GA_Helper.Send_GAEvent("GA.1007.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1007.EventKey",  args.isAdBonus? "GA.1007.EventValue.1001.A": "GA.1007.EventValue.1001.B")
        });
    }

    /// <summary>
    /// 命座获取福豆
    /// </summary>
    /// <param name="args"></param>
    private void OnGetHpInShop(OnGetHpInShopArgs args)
    {

    }

    /// <summary>
    /// 积分墙提醒获取豆
    /// </summary>
    /// <param name="args"></param>
    private void OnNoticeGetHPInShop(OnNoticeGetHPInShopArgs args)
    {

    }

    /// <summary>
    /// 月度测试
    /// </summary>
    /// <param name="args"></param>
    private void AD_MonthTest(AD_MonthTestArgs args)
    {
        // isAdBonus selects the A or B value under the GA.1008 ID.
        GA_Helper.Send_GAEvent("GA.1008.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1008.EventKey",  args.isAdBonus? "GA.1008.EventValue.1001.A": "GA.1008.EventValue.1001.B")
        });
    }

    /// <summary>
    /// 累计签到
    /// </summary>
    /// <param name="args"></param>
    private void AD_FinalTest(AD_FinalTestArgs args)
    {
        // isAdBonus selects the A or B value under the GA.1009 ID.
        GA_Helper.Send_GAEvent("GA.1009.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1009.EventKey",  args.isAdBonus? "GA.1009.EventValue.1001.A": "GA.1009.EventValue.1001.B")
        });
    }

    /// <summary>
    /// 离线奖励翻倍
    /// </summary>
    /// <param name="args"></param>
    private void AD_OffLine(AD_OffLineArgs args)
    {
        // isAdBonus selects the A or B value under the GA.1010 ID.
        GA_Helper.Send_GAEvent("GA.1010.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1010.EventKey",  args.isAdBonus? "GA.1010.EventValue.1001.A": "GA.1010.EventValue.1001.B")
        });
    }

    /// <summary>
    /// 观看广告奖励福豆
    /// </summary>
    /// <param name="args"></param>
    private void EducateBonusHP(EducateBonusArgs args)
    {
        // The third value pair, 1003, under the GA.1003 event ID shared with OnAllRightSelect and
        // OnEducateFail.
        GA_Helper.Send_GAEvent("GA.1003.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1003.EventKey",  args.isAdBonus? "GA.1003.EventValue.1003.A": "GA.1003.EventValue.1003.B")
        });
    }

    /// <summary>
    /// 观看广告解锁关卡
    /// </summary>
    /// <param name="args"></param>
    private void AD_UnlockLevel(AD_UnlockLevel args)
    {
        // The level ID from args is passed directly as the value, with no format.
        GA_Helper.Send_GAEvent("GA.1011.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1011.EventKey",  args.LevelID)
        });
    }

    /// <summary>
    /// 知识闯关挑战领取奖励
    /// </summary>
    private void OnGetAnswerBonus()
    {
        // Summarises the answer-game results when a bonus is claimed; the data comes from
        // AnswerGameCtrl, not from event args.
        Dictionary<int, AnswerStatistics> answerStatistics = Singleton<AnswerGameCtrl>.Instance._AnswerStatistics;
        // Stays 0 if the dictionary is empty or nothing is complete, and the GA.1013 total is
        // still sent in that case.
        int completeCount = 0;

        //// 1012 知识闯关挑战题目
        foreach (KeyValuePair<int, AnswerStatistics> kvp in answerStatistics)
        {
            // Each entry is handled on its own: it counts toward the total if complete, and is
            // reported in detail only if answered wrongly.
            AnswerStatistics statistics = kvp.Value;

            // 1013 知识闯关统计
            if (statistics.IsComplete)
            {
                // Counted apart from correctness, so an entry that is complete and also wrong
                // still adds to the total.
                completeCount++;
            }

            // 不统计正确的
            if (!statistics.AnswerChooseRight)
            {
                // 按照题目ID分次统计错误次数：[id]_[next]_wrongtimes
                GA_Helper.Send_GAEvent("GA.1012.EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA.1012.EventKey.1001", null,"GA.1012.EventValue.1001", new string[] {statistics.QuestionID, statistics.ShownAnswerID})
                });

                // 错误后看广告次数：1-看广告，其他-没看
                if (statistics.WatchAdTimes > 0)
                {
                    // A second GA.1012 event, sent only for wrong answers followed by at least one
                    // ad view, with the question's Order as value. With N wrong entries one call
                    // can send up to 2N + 1 events in all.
                    GA_Helper.Send_GAEvent("GA.1012.EventID", new List<GA_Helper.GA_Struct>()
                    {
                        new GA_Helper.GA_Struct("GA.1012.EventKey.1002",statistics.Order)
                    });
                }
            }
        }

        // 统计正确数目
        GA_Helper.Send_GAEvent("GA.1013.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1013.EventKey.1001", completeCount)
        });
    }

    /// <summary>
    /// 知识闯关开始事件
    /// </summary>
    private void AnswerStartPlay(AnswerStartPlayArgs args)
    {
        // Reports the day's play count from args at the moment a round starts.
        GA_Helper.Send_GAEvent("GA.1014.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1014.EventKey.1001", args.TodayPlayTimes)
        });
    }

    /// <summary>
    /// 教师首次升级
    /// </summary>
    /// <param name="args"></param>
    private void OnCharacterLevelUpFirst(OnCharacterLevelUpFirstArgs args)
    {
        // The character's NameID and ID are the two value arguments under a fixed key.
        GA_Helper.Send_GAEvent("GA.1015.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1015.EventKey.1001",null, "GA.1015.EventValue.1001",new string[] {args.character.NameID,args.character.ID})
        });
    }

    /// <summary>
    /// 教师升级
    /// </summary>
    /// <param name="args"></param>
    private void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
    {
        // The key here is built as a "{0}={1}" pattern filled with the config's NameID and ID,
        // while the character's level is the value with a null value-argument slot, the reverse of
        // the usual shape.
        GA_Helper.Send_GAEvent("GA.1016.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("{0}={1}",new string[2]{args.characterConfig.NameID, args.characterConfig.ID},args.characterData.Level, null)
        });
    }

    /// <summary>
    /// 手记各阶段完成
    /// </summary>
    /// <param name="args"></param>
    private void OnMissionComplete(OnMissionCompleteArgs args)
    {
        // Each completed stage is identified by its config AliasID.
        GA_Helper.Send_GAEvent("GA.1017.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1017.EventKey.1001",args._Info._Config.AliasID)
        });
    }

    /// <summary>
    /// 继续挑战
    /// </summary>
    private void AnswerContinue(AnswerContinueArgs args)
    {
    }

    /// <summary>
    /// 弹通知关闭
    /// </summary>
    private void PopNotificationClose(PopNotificationCloseArgs args)
    {
        // The event ID and key are shared by up to four events in this method; only the value
        // differs.
        string eventID = "GA.1018.EventID";
        string eventKey = "GA.1018.EventKey.1001";

        // This first event is always sent, with the A or B value chosen by popInitiativeOpen.
        string popEventValue = args.popInitiativeOpen ? "GA.1018.EventValue.1001.A" : "GA.1018.EventValue.1001.B";

        // Each flag below adds its own event, so one close can send up to four. Example:
        // popInitiativeOpen and clickedNotifi true with the rest false sends the A value, then
        // 1002.
        GA_Helper.Send_GAEvent(eventID, new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct( eventKey,popEventValue)
        });

        // Set when the player clicked the notification.
        if (args.clickedNotifi)
        {
            GA_Helper.Send_GAEvent(eventID, new List<GA_Helper.GA_Struct>()
            {
                new GA_Helper.GA_Struct( eventKey,"GA.1018.EventValue.1002")
            });
        }

        // A separate flag from popInitiativeOpen, so the A value and 1003 can both be sent for one
        // close.
        if (args.popInitiativeClose)
        {
            GA_Helper.Send_GAEvent(eventID, new List<GA_Helper.GA_Struct>()
            {
                new GA_Helper.GA_Struct( eventKey,"GA.1018.EventValue.1003")
            });
        }

        // Reported last, and only when the player opened the notification and received the bonus.
        if (args.openNotiAndGetBonus)
        {
            // The 1004 value marks the bonus as received.
            GA_Helper.Send_GAEvent(eventID, new List<GA_Helper.GA_Struct>()
            {
                new GA_Helper.GA_Struct( eventKey,"GA.1018.EventValue.1004")
            });
        }
    }

    /// <summary>
    /// 领取成就奖励
    /// </summary>
    private void AchieveGetBonus(AchieveGetBonusArgs args)
    {
        // The achievement config's NameID and the completed achievement's ID are the two value
        // arguments.
        GA_Helper.Send_GAEvent("GA.1019.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1019.EventKey.1001",null, "GA.1019.EventValue.1001",new string[] {args._CompletedAchieve._AchieveConfig.NameID,args._CompletedAchieve.ID})
        });
    }

    /// <summary>
    /// 点击通知进入某功能
    /// </summary>
    private void OnClickNotification(OnClickNotificationArgs args)
    {
        // The notification type enum is sent by its name through ToString.
        GA_Helper.Send_GAEvent("GA.1020.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1020.EventKey.1001",args._Type.ToString())
        });
    }

    /// <summary>
    /// 领任务奖励失败
    /// </summary>
    private void RewardNotFill(PlayRewardArgs args)
    {
        // Mirrors OnPlayRewardSuc field for field, but under the GA.1021 ID, so success and
        // failure can be counted separately.
        GA_Helper.Send_GAEvent("GA.1021.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1021.EventKey.1001", null, args._EventValueID_Format, args._EventValueID_FormatValue)
        });
    }

    /// <summary>
    /// 读档失败
    /// </summary>
    private void LoadError(LoadErrorArgs args)
    {
        // Load and save failures share one event ID and key and differ only in the value: 1001
        // here, 1002 for saves.
        GA_Helper.Send_GAEvent("GA.1022.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1022.EventKey.1001","GA.1022.EventValue.1001")
        });
    }

    /// <summary>
    /// 存档失败
    /// </summary>
    private void SaveError(SaveErrorArgs args)
    {
        // The args are not read; every save failure is counted the same way.
        GA_Helper.Send_GAEvent("GA.1022.EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA.1022.EventKey.1001","GA.1022.EventValue.1002")
        });
    }

    /// <summary>
    /// 评分通知弹出了打分界面
    /// </summary>
    /// <param name="args"></param>
    private void OnChooseRateUsButton(OnChooseRateUsButtonArgs args)
    {
        // Only the three listed button types send anything; any other _Type value falls through
        // with no event.
        switch (args._Type)
        {
            // The three cases differ only in the value suffix: 1001, 1002 or 1003.
            case OnChooseRateUsButtonType.Rate:
                GA_Helper.Send_GAEvent("GA_1023_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1023_EventKey", "GA_1023_EventValue_1001")
                });

                break;

            // Same event and key as Rate, with the 1002 value.
            case OnChooseRateUsButtonType.Complain:
                GA_Helper.Send_GAEvent("GA_1023_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1023_EventKey", "GA_1023_EventValue_1002")
                });

                break;

            // Same event and key again, with the 1003 value.
            case OnChooseRateUsButtonType.Close:
                GA_Helper.Send_GAEvent("GA_1023_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1023_EventKey", "GA_1023_EventValue_1003")
                });

                break;
        }
    }

    /// <summary>
    /// 教师升级
    /// </summary>
    private void OnTeacherLevelUp(OnTeacherLevelUpArgs args)
    {
        // The teacher ID and current level go in as two value arguments for a format-style value
        // name.
        GA_Helper.Send_GAEvent("GA_1025_EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA_1025_EventKey", null, "GA_1025_EventValue_1001_Format2", new string[] {args.TeacherID, args.CurLevel.ToString()})
        });
    }

    /// <summary>
    /// 进入探宝界面
    /// </summary>
    private void OnEnterExcavateGame(OnEnterExcavateGameArgs args)
    {
        // No args fields are used; every entry to this screen is counted the same way.
        GA_Helper.Send_GAEvent("GA_1026_EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA_1026_EventKey", "GA_1026_EventValue_1001")
        });
    }

    /// <summary>
    /// 发教师专业度0阶数据
    /// </summary>
    private void SendTeacherProfLevel0()
    {
        // Sends the GA_1027 event at its lowest value and begins the first TalkingData mission of
        // the teacher-rank chain that TeacherProfessionalUp moves forward.
        GA_Helper.Send_GAEvent("GA_1027_EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA_1027_EventKey", "GA_1027_EventValue_1001")
        });

        // This mission name must match exactly the name completed in case 1 of
        // TeacherProfessionalUp, or TalkingData sees two separate missions.
        TDGAMission.OnBegin("实习教师");
    }

    /// <summary>
    /// 教师专业度升级
    /// </summary>
    private void TeacherProfessionalUp(TeacherProfessionalUpArgs args)
    {
        // Each case completes the mission begun by the previous rank and begins the next one, so
        // ranks are tracked as a chain of TalkingData missions; a curPlv outside 1 to 5 sends
        // nothing.
        switch (args.curPlv)
        {
            // Ends the mission begun in SendTeacherProfLevel0 and starts the next, sending value
            // 1002.
            case 1:
                GA_Helper.Send_GAEvent("GA_1027_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1027_EventKey", "GA_1027_EventValue_1002")
                });

                TDGAMission.OnCompleted("实习教师");
                TDGAMission.OnBegin("三级教师");

                break;
            // Ends the mission begun in case 1 and starts the next, sending value 1003.
            case 2:
                GA_Helper.Send_GAEvent("GA_1027_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1027_EventKey", "GA_1027_EventValue_1003")
                });

                TDGAMission.OnCompleted("三级教师");
                TDGAMission.OnBegin("二级教师");

                break;
            // Ends the mission begun in case 2, sending value 1004.
            case 3:
                GA_Helper.Send_GAEvent("GA_1027_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1027_EventKey", "GA_1027_EventValue_1004")
                });

                TDGAMission.OnCompleted("二级教师");
                TDGAMission.OnBegin("一级教师");

                break;
            // Ends the mission begun in case 3, sending value 1005.
            case 4:
                GA_Helper.Send_GAEvent("GA_1027_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1027_EventKey", "GA_1027_EventValue_1005")
                });

                TDGAMission.OnCompleted("一级教师");
                TDGAMission.OnBegin("高级教师");
                break;
            // Ends the mission begun in case 4 and begins a final one; no case here completes that
            // last mission.
            case 5:
                GA_Helper.Send_GAEvent("GA_1027_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1027_EventKey", "GA_1027_EventValue_1006")
                });

                TDGAMission.OnCompleted("高级教师");
                TDGAMission.OnBegin("王牌教师");

                break;
        }
    }

    /// <summary>
    /// 猜谜奖励礼包
    /// </summary>
    private void OnGetRiddleGift(OnGetRiddleGiftArgs args)
    {
        // IsClaim chooses which key is used, while the level ID is always the value.
        GA_Helper.Send_GAEvent("GA_1028_EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct(args.IsClaim?"GA_1028_EventKey_1":"GA_1028_EventKey_2", args.LevelID)
        });
    }

    /// <summary>
    /// 猜谜使用钥匙开启提示
    /// </summary>
    private void OnUseKeyForHint(OnUseKeyForHintArgs args)
    {
        // The value joins the level ID and hint order with an underscore; level 1003 and order 2
        // give "1003_2".
        GA_Helper.Send_GAEvent("GA_1029_EventID", new List<GA_Helper.GA_Struct>()
        {
            new GA_Helper.GA_Struct("GA_1029_EventKey", (args.LevelID + "_" + args.Order))
        });
    }

    /// <summary>
    /// 完成所有引导
    /// </summary>
    /// <param name="args"></param>
    private void GuideCompleteAll(GuideCompleteAllArgs args)
    {
        // Each listed guide group sends its own value under the GA_1024 event; any other group ID
        // sends nothing.
        switch (args._GuideID)
        {
            case GuideGroupID.Riddle:
                GA_Helper.Send_GAEvent("GA_1024_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1024_EventKey", "GA_1024_EventValue_1001")
                });

                break;
            case GuideGroupID.HangUpGame:
                GA_Helper.Send_GAEvent("GA_1024_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1024_EventKey", "GA_1024_EventValue_1002")
                });

                break;
            case GuideGroupID.TeacherOffice:
                GA_Helper.Send_GAEvent("GA_1024_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1024_EventKey", "GA_1024_EventValue_1003")
                });

                // Finishing this guide also starts the teacher-rank mission chain, so the first
                // TalkingData rank mission begins only after this guide completes.
                SendTeacherProfLevel0();
                break;
            case GuideGroupID.AnswerGame:
                GA_Helper.Send_GAEvent("GA_1024_EventID", new List<GA_Helper.GA_Struct>()
                {
                    new GA_Helper.GA_Struct("GA_1024_EventKey", "GA_1024_EventValue_1004")
                });

                break;
        }
    }

    /// <summary>
    /// 开始引导
    /// </summary>
    /// <param name="args"></param>
    private void GuideStart(GuideStartArgs args)
    {
        // Only EnterRiddle reports here; HangUpGame is listed but does nothing, and any other ID
        // is ignored.
        switch (args.guideID)
        {
            case GuideGroupID.EnterRiddle:

                // StartTrace runs before StartGuide, so the trace is already running when the
                // guide start is recorded.
                GABeaconFirstGuide_Helper.GABeaconFirstGuide_Helper.StartTrace();

                GABeaconFirstGuide_Helper.GABeaconFirstGuide_Helper.StartGuide();

                // The TalkingData newbie task is told separately from the beacon helper, just as
                // on level entry and on closing the help box.
                GATalkingData_Helper.NewbieTask(GATalkingData_Helper.State.开始引导);

                break;
            case GuideGroupID.HangUpGame:
                break;
        }
    }

    /// <summary>
    /// 引导完成了某步骤
    /// </summary>
    /// <param name="args"></param>
    private void GuideCompleteStep(GuideCompleteStepArgs args)
    {
        switch (args._GuideID)
        {
            case GuideGroupID.EnterRiddle:
                break;
            case GuideGroupID.HangUpGame:
                break;
        }
    }

    #endregion talkingdata添加示例函数

}
