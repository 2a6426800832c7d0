/*
 * Main level-selection window that pages through riddle levels six per page. Init builds the page
 * data from the riddle configs once and wires the buttons, drag handler and riddle-complete event;
 * Open hands the pages to the list renderer, jumps to the remembered or last-unlocked page,
 * refreshes red dots and starts a half-second timer that either starts a forced guide or runs the
 * normal-open checks. Left, right and drag move _CurrentSelectIndex within the page range, and
 * UpdatePage keeps the counter text and arrow greying in step.
 */
using DG.Tweening;
using GameView;
using HangupGame;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// 主界面的关卡选择窗口
/// </summary>
public class Window_ChooseLevel : WindowBase
{
    public UIButton _Office;
    public UIButton left;
    public UIButton right;
    public Text page;
    public Transform _RpStudent;
    public Text _RpStudent_Number;
    public Transform _RpBook;
    public Transform bulb;

    public DynamicInfinityListRenderer _DyncListRender;
    public UIDrag handlerLsn;



    /// <summary>
    /// -1 means no page chosen yet; SelectPage then uses the page of the last unlocked level.
    /// </summary>
    private int _CurrentSelectIndex = -1;

    private const int LEVEL_PER_PAGE = 6;

    private readonly string TIMER_KEY_CHECK = "ChooseLevelStart";

    private int lastPageIndex
    {
        // Max with 0 keeps the upper clamp bound at least 0.
        get { return Mathf.Max(0, DataProvider.Count - 1); }
    }

    /// <summary>
    /// One list of level IDs per page; built in InitDataProvider during Init.
    /// </summary>
    List<List<int>> DataProvider;



    // Use this for initialization
    public override void Init(WindowName Name)
    {
        base.Init(Name);

        InitDataProvider();

        AddListener();


    }

    void AddListener()
    {
        _Office.onClick.AddListener(delegate { Utility.SceneUtility.GotoTeacherOffice(); });
        left.onClick.AddListener(OnSelectLeftHandler);
        right.onClick.AddListener(OnSelectRightHandler);
        handlerLsn.onEndDrag.AddListener(DragMap);
        // Completing a riddle forgets the current page, so the next Open jumps to the last
        // unlocked level again.
        EventCentre.AddListener(GameEventType.OnCompleteRiddleGame_NoArgs, OnRiddleComplete);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // The per-second red-dot refresh runs only while the window is enabled.
        EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateNotice);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateNotice);
    }

    private void OnRiddleComplete()
    {
        _CurrentSelectIndex = -1;
    }

    /// <summary>
    /// 检查答题系统解锁时弹出提示
    /// </summary>
    private void CheckAnswerGameUnlockPop()
    {
        string key = "AnswerGameUnlock";
        // The popup is offered at most once: the setting key is written on the first check where
        // the answer game is unlocked, even when HasGuide for the answer-game group makes it skip
        // opening the popup.
        if (string.IsNullOrEmpty(Singleton<LocalDataCtrl>.Instance._GameSettings.Get(key)) &&
            (Singleton<AnswerGameSystem.AnswerGameCtrl>.Instance._GameUnlocked))
        {
            if (!MonoSingleton<GuideSystem.GuideManager>.Instance.HasGuide(GuideSystem.GuideGroupID.AnswerGame))
            {
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AnswerFuncUnlockHint>(PopWindowName.Pop_AnswerFuncUnlockHint);
            }
            Singleton<LocalDataCtrl>.Instance._GameSettings.Set(key, "True");
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// 根据JSON表格初始化数据源
    /// </summary>
    void InitDataProvider()
    {
        DataProvider = new List<List<int>>();

        Dictionary<int, RiddleTriggerConfig> triggerConfig = Singleton<LocalConfigsCtrl>.Instance._RiddleTriggerConfigs.DataDic;
        Dictionary<int, RiddleLevelConfig> levelConfig = Singleton<LocalConfigsCtrl>.Instance._RiddleLevelConfigs.DataDic;

        //偶数最优选择，为了简单直接选择解锁和关卡的最大ID
        int maxID = Mathf.Min(triggerConfig.Count, levelConfig.Count);
        // maxID / LEVEL_PER_PAGE is integer division, so only full pages are built: with 20
        // configs, 3 pages hold 1001-1018 and 1019-1020 get no page.
        int pageCount = Mathf.FloorToInt(maxID / LEVEL_PER_PAGE);
        int index = 1;
        for (int i = 0; i < pageCount; i++)
        {
            List<int> item = new List<int>();
            for (int j = 0; j < LEVEL_PER_PAGE; j++)
            {
                item.Add(1000 + index++);
            }

            DataProvider.Add(item);
        }

        // A trailing empty page is always added, so DataProvider.Count is pageCount + 1 (4 in that
        // example).
        DataProvider.Add(new List<int>());

        _DyncListRender.InitRendererList(OnSelectRiddleLevelHandler, null);
    }

    /// <summary>
    /// 打开关卡窗口
    /// </summary>
    public override void Open()
    {
        base.Open();

        _DyncListRender.SetDataProvider(DataProvider);
        // Passing the stored index lets a -1 resolve to the last unlocked page.
        SelectPage(_CurrentSelectIndex, 0f);

        UpdatePage();

        UpdateNotice();

        SoundManager.Instance.PlayBGM(SoundName.bgm_start);

        //刷新 各种引导
        MonoSingleton<TimerManager>.Instance.AddTimer(TIMER_KEY_CHECK, .5f, () =>
        {
            CheckState();
        });
    }

    private void CheckState()
    {
        //需要引导的 强制引导
        bool startFlag = false;
        // Only on the first opening is the enter-riddle guide set up on the node for level 1001.
        if (OpenTimes <= 1)
        {
            LevelRenderNode firstLevelNode = ChooseLevel_PageItemRender.FindItem("1001");
            if (firstLevelNode != null)
            {
                GuideSystem.GuidePoint.SetGuide(GuideSystem.GuideGroupID.EnterRiddle, 0, firstLevelNode.GetComponent<UIButton>(), firstLevelNode.GetComponent<RectTransform>());
                startFlag |= MonoSingleton<GuideSystem.GuideManager>.Instance.StartGuide(GuideSystem.GuideGroupID.EnterRiddle);
            }
        }
        //空闲状态掉线赚钱提示 优先级最低
        if (!startFlag && Singleton<HangUpGame_Classroom_Ctrl>.Instance.NeedGuide())
        {
            // The hang-up guide starts only if the riddle guide cannot run and the hang-up guide
            // can.
            if (!MonoSingleton<GuideSystem.GuideManager>.Instance.CheckCanGuide(GuideSystem.GuideGroupID.Riddle) &&
                MonoSingleton<GuideSystem.GuideManager>.Instance.CheckCanGuide(GuideSystem.GuideGroupID.HangUpGame))
            {
                startFlag |= MonoSingleton<GuideSystem.GuideManager>.Instance.StartGuide(GuideSystem.GuideGroupID.HangUpGame);
            }
        }
        if (!startFlag && Singleton<Teacher.Office.TeacherOfficeCtrl>.Instance.IsFuncUnlocked())
        {
            startFlag |= MonoSingleton<GuideSystem.GuideManager>.Instance.StartGuide(GuideSystem.GuideGroupID.TeacherOffice);
        }

        //无自动引导
        if (!startFlag)
        {
            // Sign-in, version checks, character supply, unlock hint and banner run only when no
            // guide was started.
            OnNormalOpen();
        }
    }

    //普通打开窗口时触发内容
    private void OnNormalOpen()
    {
        SignCheck();

        MonoSingleton<VersionUpdateManager>.Instance.CheckVersionUpdate();

        //根据玩家数据确认当前角色状态
        Singleton<Character.CharacterCtrl>.Instance.CharacterSupply();

        Singleton<Teacher.TeacherCharacterCtrl>.Instance.CharacterSupply();

        CheckAnswerGameUnlockPop();

        Singleton<AdPlayManager>.Instance.ShowBannerAd();
    }

    public override void Close()
    {
        base.Close();

        Singleton<AdPlayManager>.Instance.HideBannerAd();
        MonoSingleton<TimerManager>.Instance.BreakTimer(TIMER_KEY_CHECK);
    }

    int GetLocationPageIndex()
    {
        int index = Singleton<RiddleCtrl>.Instance.GetLastUnlockLevelID();
        // Page of the last unlocked level: 1007 gives ceil(7/6)-1 = 1, 1006 gives 0; 1000 gives
        // -1, which SelectPage clamps to 0.
        return Mathf.CeilToInt((float)(index - 1000f) / LEVEL_PER_PAGE) - 1;
    }

    /// <summary>
    /// 点击指定关卡
    /// </summary>
    public void OrderPageByLevel(int levelIndex)
    {
        // Same mapping as GetLocationPageIndex, but for a given level ID.
        int pageIndex = Mathf.CeilToInt((float)(levelIndex - 1000f) / LEVEL_PER_PAGE) - 1;
        SelectPage(pageIndex, 0f);
    }

    /// <summary>
    /// 拖动地图
    /// </summary>
    private void DragMap(UnityEngine.EventSystems.PointerEventData data)
    {
        // A drag that ends left of its press point (disX > 2) goes to the next page, right of it
        // to the previous; drags are ignored while any guide is active.
        float disX = data.pressPosition.x - data.position.x;
        if (MonoSingleton<GuideSystem.GuideManager>.Instance.currentGuideID == GuideSystem.GuideGroupID.UnKnown)
        {
            if (disX > 2f)
            {
                OnSelectRightHandler();
            }
            else if (disX < -2f)
            {
                OnSelectLeftHandler();
            }
        }
    }

    void SignCheck()
    {
        //签名部分
        if (Singleton<Sign.SignCtrl>.Instance.CanSign())
        {
            PopWindowManager.Instance.OpenWindow<Pop_Sign>(PopWindowName.Pop_Sign);
        }
    }

    /// <summary>
    /// 更新红点
    /// </summary>
    private void UpdateNotice()
    {
        if (IsOpen)
        {
            // New students are the difference between the saved student total and the count last
            // checked; e.g. 12 saved versus 9 checked shows "+3".
            bool isHasNewStudent = (Singleton<HangupGame.StudentCtrl>.Instance._StudentNumberLastCheck != Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count);
            _RpStudent.gameObject.SetActive(isHasNewStudent);
            _RpStudent_Number.gameObject.SetActive(isHasNewStudent);
            // The book red dot is always hidden.
            _RpBook.gameObject.SetActive(false);
            if (isHasNewStudent)
            {
                int increase = Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count - Singleton<HangupGame.StudentCtrl>.Instance._StudentNumberLastCheck;
                _RpStudent_Number.text = string.Format("+{0}", increase);
            }
            else
            {
                bool bookBoxCheck1 = Singleton<PlayerDataCtrl>.Instance.IsFullOutLineBonus();
                bool bookCheck2 = Singleton<HangupGame.StudentCtrl>.Instance._IsFullBookNowEstimate;
            }

            //时间机器小红点
            bool teacherCanGet = Singleton<Teacher.TeacherCharacterCtrl>.Instance.HasAnyUncheckStorePrepareBonus();
            bulb.gameObject.SetActive(teacherCanGet);
        }
    }

    /// <summary>
    /// 联动左展示区域
    /// </summary>
    private void OnSelectLeftHandler()
    {
        // Decrement first, then clamp, so pressing left on page 0 stays at 0.
        _CurrentSelectIndex = Mathf.Clamp(--_CurrentSelectIndex, 0, lastPageIndex);
        _DyncListRender.LocateRenderItemAtIndex(_CurrentSelectIndex, 0.5f);
        UpdatePage();
    }

    /// <summary>
    /// 联动右展示区域
    /// </summary>
    private void OnSelectRightHandler()
    {
        _CurrentSelectIndex = Mathf.Clamp(++_CurrentSelectIndex, 0, lastPageIndex);
        _DyncListRender.LocateRenderItemAtIndex(_CurrentSelectIndex, 0.5f);
        UpdatePage();
    }

    public void SelectPage(int pageIndex, float duration)
    {
        _CurrentSelectIndex = pageIndex;
        if (_CurrentSelectIndex == -1)
        {
            _CurrentSelectIndex = GetLocationPageIndex();
        }

        // Any result, including a negative page from GetLocationPageIndex, is clamped into
        // 0..lastPageIndex before the renderer is moved.
        _CurrentSelectIndex = Mathf.Clamp(_CurrentSelectIndex, 0, lastPageIndex);

        _DyncListRender.LocateRenderItemAtIndex(_CurrentSelectIndex, duration);
        UpdatePage();
    }



    /// <summary>
    /// 联动页面索引
    /// </summary>
    private void UpdatePage()
    {
        // The counter is one-based: index 2 of 4 pages reads "3/4".
        page.text = string.Format("{0}/{1}", (_CurrentSelectIndex + 1).ToString(), DataProvider.Count.ToString());

        //更新灰度
        SetGreyStyle(left.gameObject.GetComponentInChildren<Image>(), _CurrentSelectIndex == 0);
        // Arrows turn grey at the first and last page; SetGreyStyle clears the material otherwise.
        SetGreyStyle(right.gameObject.GetComponentInChildren<Image>(), _CurrentSelectIndex == lastPageIndex);
    }

    private void SetGreyStyle(Image image, bool isGrey)
    {
        if (null == image)
        {
            return;
        }

        if (isGrey)
        {
            image.material = Singleton<MaterialManager>.Instance.GetMaterial(MaterialType.ImageGrey);
        }
        else
        {
            image.material = null;
        }
    }

    /// <summary>
    /// 选择关卡处理
    /// </summary>
    private void OnSelectRiddleLevelHandler(DynamicInfinityItem item, params object[] args)
    {
        // The renderer must pass the level ID as a boxed int in args[0].
        int levelID = (int)args[0];

        EnterLevel(levelID);
    }

    //进入关卡 关卡的开启条件暂时弃用
    private void EnterLevel(int levelID)
    {
        Singleton<RiddleCtrl>.Instance.EnterLevel(levelID);
    }

    /// <summary>
    /// 前往指定关卡
    /// </summary>
    public static void JumpToPage(int levelID, System.Action onOpen)
    {
        // Inside the scene-load callback, onOpen, when given, runs first, then the window is paged
        // to the level's page.
        Utility.SceneUtility.GotoChooseLevel(()=>
        {
            if (onOpen != null)
            {
                onOpen();
            }
            var window = WindowManager.Instance.GetWindow<Window_ChooseLevel>(WindowName.Window_ChooseLevel);
            window.OrderPageByLevel(levelID);
        });
    }
}
