/*
 * Runs the root UI canvas. It fits the canvas scaler to the screen and owns reusable text tweens,
 * screen transitions, a shake effect, a tap-hint hand and the mouse effect, all reached through
 * the static Instance set in Awake. Most members depend on Init having run. Init caches the Canvas
 * used by InvertPos, initializes the transition manager, sets the screen scale, builds the paused
 * tweens that the text methods restart, and creates the MouseEffect that Update and the mouse
 * handlers forward to. Messages go through ShowMessageCenter, which localizes a text ID and hands
 * it to UIHints.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Diagnostics;
using UnityEngine.Events;

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// ScreenAdapt sets this for iPad device models and also for any screen narrower than the
    /// reference aspect; nothing here sets it back to false.
    /// </summary>
    public static bool IsPad = false; //是否为iPad

    public RectTransform[] m_WindowPanels;//窗口Panel
    public RectTransform[] m_GameViewPanels;//游戏界面待机中时Panel
    public RectTransform[] m_PopWindowPanels; //特殊情况下，游戏暂停时弹出窗口Panel

    [Space(10)]
    public Transform m_MouseEffect;//鼠标特效
    public MouseEffect m_mouseEffectTool;//鼠标特效管理

    public Transform m_HandTip;//手势提示


    public CanvasGroup m_popMask;//弹窗遮罩

    //区域转换遮罩
    public TransitionManager m_transManager;


    //顶部提示调试信息
    public Text m_TopText;
    private Sequence m_TopTextTweener;

    //手游界面中心焦点规则性事件提示
    public Text m_CenterFocusText;
    private Sequence m_CenterFocusTextTweener;



    //界面提示
    public UIHints _UIHints;

    public RectTransform m_RegionResolutionTran;

    /// <summary>
    /// Each Awake overwrites Instance, so the last UIRoot to wake is the one in use.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    public static UIRoot Instance
    {
        get;
        private set;
    }
    public Canvas m_Canvas
    {
        get;
        private set;
    }

    public void Init()
    {
        // m_Canvas stays null until this line runs, so InvertPos only works after Init.
        m_Canvas = this.GetComponent<Canvas>();
        m_transManager.Init();

        //效果屏幕适配
        ScreenAdapt();
        // Builds the sequences that ShowTopTestLog and ShowCenterFocusTxt restart, so those calls
        // need Init to have run first.
        MakeEffectAtFirst();
        m_mouseEffectTool = new MouseEffect(m_MouseEffect, 0.1f, 2);
    }
    [HideInInspector]
    public float m_ScreenAspect = 1;
    //屏幕适配，设置canvas。调节物体的缩放
    void ScreenAdapt()
    {
        string model = SystemInfo.deviceModel.ToLower();
        UnityEngine.Debug.Log(model);
        if (model.StartsWith("ipad"))
        {
            IsPad = true;
            UnityEngine.Debug.Log("Screen adapt IPad");
        }
        var cs = this.GetComponent<CanvasScaler>();
        // Example: a 1136x640 reference gives an aspect of 1.775. A 1024x768 screen (1.333) is
        // narrower, so the canvas matches width, the scale stays one and IsPad is set.
        var referenceScreenAspect = cs.referenceResolution.x / cs.referenceResolution.y;
        var currScreenAspect = (float)Screen.width / (float)Screen.height;
        m_ScreenAspect = currScreenAspect;
        //等比例放大
        if (referenceScreenAspect > currScreenAspect)
        {
            cs.matchWidthOrHeight = 0;
            m_FullScreenScale = Vector3.one;
            m_FullScreenSize = cs.referenceResolution;
            IsPad = true;
            return;
        }
        //否则，匹配高度，等比调整
        cs.matchWidthOrHeight = 1;

        var sizeRatioWidth = Screen.width / 1136f;
        var sizeRatioHeight = Screen.height / 640f;
        var sizeRatio = Screen.width / (1136f * sizeRatioHeight);

        m_FullScreenScale = new Vector3(sizeRatio, sizeRatio, 1);
        m_FullScreenSize = new Vector2(1136 * sizeRatio, 640 * sizeRatio);
    }


    /// <summary>
    /// 查找对应窗口最大层级
    /// </summary>
    /// <returns></returns>
    public Transform GetBaseWindowDepth(object type)
    {
        return null;
    }

    /// <summary>
    /// 检测鼠标指向的UGUI对象。
    /// </summary>
    /// <returns>所有对象</returns>
    public List<RaycastResult> MousePointCheck_UGUI()
    {
        //射线检测UGUI
        var pointEventData = new PointerEventData(EventSystem.current);
        // Raycasts through every UI raycaster at the current mouse position and returns all hits;
        // the list is empty when nothing is under the pointer.
        pointEventData.pressPosition = Input.mousePosition;
        pointEventData.position = Input.mousePosition;
        List<RaycastResult> list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointEventData, list);

        return list;
    }

    public static Vector2 InvertPos(Vector2 worldPos)
    {
        // Converts with the WorldToCanvas extension on the cached canvas, which Init sets.
        return Instance.m_Canvas.WorldToCanvas(worldPos);
    }

    public bool PopUnReliable()
    {
        // The unreliable-app popup opens only when the app is flagged unreliable and the last
        // unlocked level ID is 1015 or higher; true tells the caller that it was shown.
        if (!GameManager.IsAppReliable
            && GameView.RiddleCtrl.Instance.GetLastUnlockLevelID() >= 1015)
        {
            PopWindowManager.Instance.OpenWindow<Pop_UnReliable>(PopWindowName.Pop_UnReliable);
            return true;
        }
        return false;
    }


    [Space(10)]
    internal Vector3 m_FullScreenScale;
    internal Vector2 m_FullScreenSize;


    //======================================================================
    //===================生成一次性界面元素==================================

    private void MakeEffectAtFirst()
    {
        float fadeInDuration = 0.2f;
        float displayDuration = 2.0f;

        // Fades to white over 0.2 s, shifts to red over 2 s, then fades to clear over 0.2 s, 2.4 s
        // in all. Autokill is off and the sequence starts paused, so it is kept and replayed
        // through Restart.
        this.m_TopTextTweener = DOTween.Sequence();
        this.m_TopTextTweener
            .Append(m_TopText.DOColor(Color.white, fadeInDuration))
            .Append(m_TopText.DOColor(Color.red, displayDuration))
            .Append(m_TopText.DOColor(new Color(1f, 1f, 1, 0), fadeInDuration))
            .SetAutoKill(false).Pause();

        var inSecond = 0.3f;
        var inSecond_delay = 0.3f;
        var outSecond = 0.5f;
        // Scales to full size over 0.3 s while the colour fades in from time 0 in parallel; then,
        // after a 0.5 s delay, it fades out over 0.3 s, 1.1 s in all. It is likewise kept paused
        // for reuse.
        this.m_CenterFocusTextTweener = DOTween.Sequence();
        this.m_CenterFocusTextTweener.Append(m_CenterFocusText.transform.DOScale(Vector3.one, inSecond).SetEase(Ease.OutCubic))
            .Insert(0.0f, m_CenterFocusText.DOColor(new Color(1, 1, 1, 1), inSecond))
            .Append(m_CenterFocusText.DOColor(new Color(1, 1, 1, 0), inSecond_delay).SetDelay(outSecond))
            .SetAutoKill(false).Pause();
    }

    /// <summary>
    /// 顶部调试日志文字
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public void ShowTopTestLog(string Text)
    {
        // Because of the Conditional attribute, calls to this method and their arguments are
        // dropped from non-editor builds.
        if (null == m_TopText)
        {
            return;
        }
        m_TopText.text = Text;
        m_TopText.gameObject.SetActive(true);
        // Restart replays the shared sequence from the start, so a new message cuts short any fade
        // that is still running.
        this.m_TopTextTweener.Restart(true);
    }



    /// <summary>
    /// 玩家体验向，屏幕中心焦点区域渐变显示
    /// </summary>
    public void ShowCenterFocusTxt(string text)
    {
        if (null == m_CenterFocusText)
        {
            return;
        }
        m_CenterFocusText.text = text;
        m_CenterFocusText.gameObject.SetActive(true);
        // As with the top text, each call restarts the one shared sequence from the beginning.
        this.m_CenterFocusTextTweener.Restart(true);
    }

    /// <summary>
    /// 中央文字提示面板。
    /// </summary>
    public void ShowMessageCenter(string textID)
    {
        // Null or empty IDs show nothing. Any other text goes through ToLanguage before it is
        // shown, so callers pass a text ID, not final text.
        if (string.IsNullOrEmpty(textID))
        {
            return;
        }
        _UIHints.ShowText(textID.ToLanguage());
    }

    /// <summary>
    /// 显示学生人数变化
    /// </summary>
    /// <param name="value"></param>
    public void ShowMessage_Student(string value)
    {
        string message = "+" + value;
        // Example: value "3" becomes "[" + the Student emoji ID + "] +3", which ShowMessageCenter
        // then passes through ToLanguage.
        message = string.Format("[{0}] {1}", Emoji.EmojiID.Student, message);
        this.ShowMessageCenter(message);
    }

#region================区域转换遮罩

    public void ShowTransition(UnityAction inscene)
    {
        // Plays the in half, runs the callback while the screen is covered, then plays the out
        // half, even when the callback is null.
        this.m_transManager._transition.InScene(() =>
        {
            if (null != inscene)
            {
                inscene();
            }
            this.m_transManager._transition.OutScene(null);
        });
    }

    //遮罩enter
    public void ShowTransition_In(UnityAction inscece = null)
    {
        // These single halves let callers place their own work between in and out.
        this.m_transManager._transition.InScene(inscece);
    }

    public void ShowTransition_Out(UnityAction outScene = null)
    {
        this.m_transManager._transition.OutScene(outScene);
    }

#endregion

#region =============区域分辨率超限处理 震动动

    private Tweener shakeTweener;
    /// <summary>
    /// 振动
    /// </summary>
    public void DoShake()
    {
        // Stops any running shake first so that only one tween moves the panel. The shake lasts
        // 0.5 s, moves 8 units on x only with vibrato 50 and randomness 180, and snaps back to
        // zero on completion.
        StopShake();

        this.shakeTweener = m_RegionResolutionTran.DOShakeAnchorPos(0.5f, new Vector2(8, 0), 50, 180).SetEase(Ease.Linear).SetAutoKill(true).OnComplete(() =>
        {
            this.m_RegionResolutionTran.anchoredPosition = Vector2.zero;
        });
    }

    /// <summary>
    /// 循环振动
    /// </summary>
    public void DoShakeLoop()
    {
        StopShake();

        // SetLoops(-1) repeats forever, so this shake only ends through StopShake or DoShake.
        this.shakeTweener = m_RegionResolutionTran.DOShakeAnchorPos(0.5f, new Vector2(8, 0), 50, 180).SetEase(Ease.Linear).SetLoops(-1).SetAutoKill(true).OnComplete(() =>
        {
            this.m_RegionResolutionTran.anchoredPosition = Vector2.zero;
        });
    }

    public void StopShake()
    {
        if (null == shakeTweener)
        {
            return;
        }
        // Pause then Complete ends the tween. The position is also reset here, so the panel ends
        // at zero however the tween ended.
        shakeTweener.Pause();
        shakeTweener.Complete();
        shakeTweener = null;
        m_RegionResolutionTran.anchoredPosition = Vector2.zero;
    }

#endregion


#region ====================手势操作/左键点击
    /// <summary>
    /// 显示点击引导
    /// </summary>
    public void ShowHandTipClick(Vector2 position, float duration)
    {
        // The position is set in world space. A positive duration schedules HideHandTip on a timer
        // named HandTipClick; otherwise the hint stays until HideHandTip is called.
        m_HandTip.transform.position = position;
        m_HandTip.gameObject.SetActive(true);
        m_HandTip.GetComponent<Animator>().Play("Start", 0, 0f);

        if (duration > 0)
        {
            TimerManager.Instance.AddTimer("HandTipClick", duration, () => { HideHandTip(); });
        }
    }

    public void HideHandTip()
    {
        if (!m_HandTip.gameObject.activeInHierarchy)
        {
            //避免重复播放动画
            return;
        }

        // Switches the animator to its Null state before hiding the hint, so the Start animation
        // does not carry over.
        m_HandTip.GetComponent<Animator>().Play("Null", 0, 0f);
        m_HandTip.gameObject.SetActive(false);
    }

#endregion


    /// <summary>
    /// 请求视频，无到视频
    /// </summary>
    public void NoAdFill()
    {
        // The message is passed to ShowMessageCenter as a text key, so it goes through ToLanguage
        // like any other ID.
        this.ShowMessageCenter("没有获取到视频，请检查您的网络后重试。");
    }


#region =====================逻辑演算====================================

    /// <summary>
    /// 鼠标按下特效
    /// </summary>
    public void MouseEffectDown()
    {
        m_mouseEffectTool.MouseDown();
    }

    /// <summary>
    /// 鼠标弹起特效
    /// </summary>
    public void MouseEffectUp()
    {
        m_mouseEffectTool.MouseUp();
    }


    /// <summary>
    /// 鼠标点击特效
    /// </summary>
    void Update()
    {
        // Forwards each frame to the MouseEffect that Init creates.
        m_mouseEffectTool.Update();
    }


    /// <summary>
    /// 针对手机效果，为物体设置位移(准确的说是位移坐标)
    /// </summary>
    public void SetPosOnMouse(Transform forSet)
    {
        // Uses the main camera and sets z to 0 so that the object lies on the z = 0 plane.
        var tempForset = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        tempForset.z = 0;
        forSet.position = tempForset;
    }

#endregion
}
