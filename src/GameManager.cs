/*
 * Boots the game and keeps app-wide hooks alive. Awake starts an async load of every bundle named
 * in AssetBundleNames, and a coroutine polls each frame until loading ends. It then runs Init,
 * reports any save-load error, broadcasts that modules are ready and sets IsGameStart. Init
 * registers the save-error and server-sync listeners first, then brings up data controllers, UI
 * and platform managers. Next it routes a one-second timer, notification clicks and reward-ad
 * closes into EventCentre broadcasts, and opens the logo transition last. Per-second ticks run
 * only after server time syncs, and they also drive a day-rollover check against a cached
 * next-midnight timestamp.
 */
using DG.Tweening;
using GameView;
using ItemSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using Teacher;
using Teacher.Office;
using UnityEngine;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Loads the prefab from Resources, not from an asset bundle, and parents it under the window
    /// panel at the prefab's own m_Depth. Because it needs UIRoot.Instance, Init calls it only
    /// after the UIRoot prefab has been created and initialized.
    /// </summary>
    public LogoTransition OpenLogoTransition()
    {
        var obj = Instantiate(Resources.Load<GameObject>("StartRes/Prefabs/LogoTransition"));
        var trans = obj.GetComponent<LogoTransition>();
        trans.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)trans.m_Depth], false);
        trans.Open();
        return trans;
    }

    public void ShowPrivacy()
    {
        EVVANOR.EVVANOR_Factory.Instance.ShowPrivacy(null, () =>
        {
            Debug.Log("你同意了用户协议!");
        });
    }

    public static GameManager Instance { get; private set; }
    /// <summary>
    /// Becomes true only after Init and the load-error check have run. SchedulePop_SaveError waits
    /// on it, and OnApplicationPause ignores events until it is set.
    /// </summary>
    public static bool IsGameStart { get; private set; }
    /// <summary>
    /// Set by CheckAppHash. Init passes its negation to the factory's Init.
    /// </summary>
    public static bool IsAppReliable { get; private set; }

    public Reporter _Reporter;
    public bool multiTouchEnabled;

    /// <summary>
    /// Timestamp of the next midnight, built by SyncPassDayTimestamp. It starts at 0, and
    /// CheckPassdayGlobal treats any value at or below 1,000,000,000 as not yet set.
    /// </summary>
    private long _WillPassDayTimestamp;

    private void Awake()
    {
        Instance = this;
        // Raises the priority of background loading while every bundle is queued below.
        Application.backgroundLoadingPriority = ThreadPriority.High;

        MonoSingleton<AssetBundleManager>.Instance.Init();
        // Each enum member's name is used as the bundle name, so members must match real bundle
        // names.
        foreach (var name in Enum.GetValues(typeof(AssetBundleNames)))
        {
            var abName = ((AssetBundleNames)name).ToString();
            MonoSingleton<AssetBundleManager>.Instance.LoadAssetBundleAsync(abName);
        }
        // Init cannot run here because the bundles load asynchronously. The coroutine defers it
        // until they finish.
        StartCoroutine(WaitForLoadAllAssetBundles());
    }

    private IEnumerator WaitForLoadAllAssetBundles()
    {
        while (MonoSingleton<AssetBundleManager>.Instance.IsLoadAseetBundle)
        {
            yield return 0;
        }

        Init();
        CheckLoadIfAnyError();
        EventCentre.Broadcast(GameEventType.OnModulesInited_NoArgs);
        IsGameStart = true;
    }

    private void CheckAppHash()
    {
        // Defaults to true before the signature check replaces it.
        IsAppReliable = true;
        Debug.Log("andr");
        List<string> keys = new List<string>() { "com.norvario.teacher.tt", "com.norvario.teacher.gg10" , "com.norvario.teacher.ylh" };

        var is_break = EVVANOR.Tools.IsBreak_Android("APP_SIGNATURE_SHA1_PLACEHOLDER");
        Debug.Log(is_break);
        // A positive IsBreak_Android result marks the app as unreliable.
        IsAppReliable = !is_break;

        Debug.Log("tst"+IsAppReliable.ToString());
    }

    public void Init()
    {
        // These listeners are registered before any controller loads data. A SaveError raised
        // during that loading is therefore caught, and its pop-up waits for IsGameStart.
        RegisterSpEventAtFirst();
        // Must run before the factory's Init, which reads IsAppReliable.
        CheckAppHash();
        // Basic
        Application.targetFrameRate = 300;
        Input.multiTouchEnabled = multiTouchEnabled;
        // Preallocates DOTween capacity for 500 tweeners and 200 sequences.
        DOTween.SetTweensCapacity(500, 200);

        TimeHelp.Instance.Init();
        // Ctrl
        // -- Local Data
        LocalConfigsCtrl.Init();
        LocalDataCtrl.Init();
        // --
        Character.CharacterCtrl.Init();
        HangupGame.ClassroomAbilityCtrl.Init();
        PlayerDataCtrl.Init();
        HangupGame.StudentCtrl.Init();
        Sign.SignCtrl.Init();
        Achieve.AchieveCtrl.Init();
        DailyMission.DailyMissionCtrl.Init();
        StudentDialoguePop.StudentDialoguePopCtrl.Init();
        GameNotification.LocalNotificationCtrl.Init();
        Teacher.Professional.TeacherProfessionalCtrl.Init();
        TeacherCharacterCtrl.Init();
        TeacherOfficeCtrl.Init();
        CollectableItemsCtrl.Init();
        Recall.RecallCtrl.Init();
        SchoolMaster.SchoolMasterCtrl.Init();
        HangUpGame_Classroom_Ctrl.Init();
        GuideSystem.HandTipCtrl.Init();
        UseableItemsCtrl.Init();
        RiddleCtrl.Init();


        // Manager
        Instantiate(MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot"), transform);
        UIRoot.Instance.Init();
        WindowManager.Instance.Init();
        MonoSingleton<GameViewManager>.Instance.Init();
        MonoSingleton<PopWindowManager>.Instance.Init();

        // The splash-ad flag is assigned before the factory's Init call.
        EVVANOR.EVVANOR_Factory.IsShowSplashAd = MonoSingleton<VersionUpdateManager>.Instance.SimulateSplashProb();
        EVVANOR.EVVANOR_Factory.Instance.Init(!IsAppReliable);
        EVVANOR.EVVANOR_Factory.InitBugly("BUGLY_APP_ID", "BUGLY_APP_KEY");
        IAPCtrl.Init();

        SoundManager.Instance.Init();
        Singleton<LanguageManager>.Instance.Init();
        PoolManager.Instace.Init();
        Singleton<MaterialManager>.Instance.Init();
        MonoSingleton<GuideSystem.GuideManager>.Instance.Init();
        Singleton<UrlManager>.Instance.Init();
        MonoSingleton<VersionUpdateManager>.Instance.Init(); //这个非复杂的Manager在关系上不要形成环路
        Singleton<RedPoint.RedPointManager>.Instance.Init();
        Singleton<AdPlayManager>.Instance.Init();
        Singleton<ChannelTapTap>.Instance.Init();
        Singleton<GameStatistics>.Instance.Init();
        // ADD NEW CONTROLER BEFORE THIS COLUMN


        RegisterEvent();
        OpenLogoTransition();
    }

    private void RegisterSpEventAtFirst()
    {
        // A save error can occur before the UI exists. The pop-up is therefore queued as a named
        // coroutine rather than opened directly.
        EventCentre.AddListener<SaveErrorArgs>(GameEventType.SaveError, (args) =>
        {
            CoroutineManager.Instance.AddCoroutine("SaveError", this.SchedulePop_SaveError());
        });

        // Each server-time sync asks the ad play data to check for a day change.
        EventCentre.AddListener(GameEventType.OnServerTimeSynced_NoArgs, SubfuncCheckPassDay);
    }

    private IEnumerator SchedulePop_SaveError()
    {
        yield return new WaitUntil(() => IsGameStart);
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_SaveError>(PopWindowName.Pop_SaveError);
    }

    private void CheckLoadIfAnyError()
    {
        if (LocalDataManager._LoadError)
        {
            Debug.LogError("加载遇到错误");
            EventCentre.Broadcast<LoadErrorArgs>(GameEventType.LoadError, new LoadErrorArgs());
        }
    }

    private void SubfuncCheckPassDay()
    {
        // Does nothing while the ad play data is null.
        Singleton<LocalDataCtrl>.Instance._AdPlayDatas?.CheckPassDay();
    }

    private void CheckPassdayGlobal()
    {
        // On the first synced tick the value is 0, so it is synced to the next midnight. Now is
        // not yet past it, so nothing is broadcast.
        if (_WillPassDayTimestamp <= 1000000000L && !SyncPassDayTimestamp())
        {
            return;// sync day time over day fail, will unknown pass day problem.
        }
        // Once now passes the cached midnight, the value is moved on to the following midnight
        // before the broadcast. This way each day change is broadcast once.
        if (TimeHelp.NowTimeStampTicks > _WillPassDayTimestamp)
        {
            SyncPassDayTimestamp();
            EventCentre.Broadcast(GameEventType.OnPassDayInGame_NoArgs);
        }
    }

    private bool SyncPassDayTimestamp()
    {
        DateTime nowTime = TimeHelp.NowDateTime;
        // Takes the year, month and day of the current time and labels midnight of that date as
        // UTC, then adds a day. Any time during one day therefore yields the start of the next
        // day.
        var dailyTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 0, 0, 0, DateTimeKind.Utc).AddDays(1d);
        var timeStamp = TimeHelp.GetTimeStamp(dailyTime, 10);
        // If the timestamp string does not parse, the old value is kept and false is returned.
        if (long.TryParse(timeStamp, out var res))
        {
            _WillPassDayTimestamp = res;
            return true;
        }
        return false;
    }

    private void RegisterEvent()
    {
        // Registers a repeating one-second timer named "PerSecond" that drives PerSecond.
        MonoSingleton<TimerManager>.Instance.AddTimerRepeat("PerSecond", 1f, PerSecond);
        LocalNotification.OnNotificationClick = OnClickNotification;
        AdManager.OnRewardClose = OnRewardClosed;
    }

    private void OnClickNotification(int id)
    {
        EventCentre.Broadcast(GameEventType.OnClickNotification, new OnClickNotificationArgs { NotificationID = id });
    }

    private void OnRewardClosed()
    {
        EventCentre.Broadcast(GameEventType.RewardClosed_Noargs);
    }

    private void PerSecond()
    {
        // Both the per-second broadcast and the day check wait for server time, because both rely
        // on TimeHelp's synced clock.
        if (TimeHelp.Instance.IsServerTimeSynced)
        {
            EventCentre.Broadcast(GameEventType.PerSecond_NoArgs);
            CheckPassdayGlobal();
        }
    }

    public static int GetVersionCode()
    {
        // int.Parse throws if the trimmed version code is not a plain integer.
        return int.Parse(EVVANOR.Tools.GetAppVersionCode().Trim());
    }

    private void Update()
    {
        EventCentre.Broadcast(GameEventType.PerFrame_NoArgs);
    }

    private void OnApplicationPause(bool isPause)
    {
        // Pause events before startup finishes are dropped, so no timestamps or broadcasts are
        // produced for them.
        if (!IsGameStart)
        {
            return;
        }
        if (TimeHelp.Instance.IsServerTimeSynced)
        {
            RecordFocusResumeTimestamp(isPause);
        }
        EventCentre.Broadcast(GameEventType.OnAppPause, new OnAppPauseArgs { isPause = isPause });
    }

    /// <summary>
    /// While an ad is playing, neither timestamp changes. A pause or resume caused by the ad
    /// therefore leaves the last focus-lose and focus-resume times as they were.
    /// </summary>
    private void RecordFocusResumeTimestamp(bool isPause)
    {
        if (!isPause)
        {
            if (!Singleton<AdPlayManager>.Instance.IsPlayingAD)
            {
                Singleton<LocalDataCtrl>.Instance._PlayerData.lastFocusResumeTimestamp = TimeHelp.NowTimeStampTicks;
            }
        }
        else
        {
            if (!Singleton<AdPlayManager>.Instance.IsPlayingAD)
            {
                Singleton<LocalDataCtrl>.Instance._PlayerData.lastFocusLoseTimestamp = TimeHelp.NowTimeStampTicks;
            }
        }
    }

    private void OnApplicationFocus(bool focusStatus)
    {

    }

    void OnApplicationQuit()
    {
        EventCentre.Broadcast(GameEventType.OnAppExit_NoArgs);
        // The exit broadcast and the offline-time record run before the player data and play state
        // are saved.
        Singleton<PlayerDataCtrl>.Instance.RecordOffLineTime();
        Debug.Log(string.Format("Quit Game , Exit time = {0}", Singleton<LocalDataCtrl>.Instance._PlayerData.lastFocusLoseTimestamp));
        Singleton<LocalDataCtrl>.Instance.SavePlayerData();
        Singleton<LocalDataCtrl>.Instance.SavePlayState();
    }

    void OnGUI()
    {

    }

}
