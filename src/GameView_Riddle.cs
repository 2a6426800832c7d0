/*
 * Runs the riddle level screen. After preloading the level's asset bundle, it shows the clue text
 * and board image and places an invisible rectangle over the answer spot. Tapping the board drops
 * a pulsing marker, and Expose judges the marker once HP can be paid for. The right or wrong flash
 * plays for flashDuration before a popup opens. Closing the success popup redraws the plot from
 * the current play progress, while closing the failure popup only re-enables submitting.
 * _canExpose gates both tapping and submitting while a plot loads or an answer is being judged.
 */
using System.Linq;
using DG.Tweening;
using Emoji;
using GameView;
using GuideSystem;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 游戏界面  只和逻辑相关，不涉及数据操作
/// </summary>
public class GameView_Riddle : GameViewBase
{
    public GameObject clickMarker;
    public UGUITypeWritter plotLabel;
    public Image boradImage;
    public bool _canExpose { get; set; }
    public UIButton plotButton;
    public UIButton _BtnHint;
    public UIButton _BtnExpose;
    public UIButton helpCloseBtn;

    public Transform _AnswerAnimAnchor;
    public Animator _AnswerRight;
    public Animator _AnswerError;
    public Transform help;

    private Sprite _loadedSprite;

    /// <summary>
    /// Read live from the controller's current data on every use, so it reflects any change made
    /// elsewhere between calls.
    /// </summary>
    private int _currentPlayIndex => _curData._RiddleLevelState.PlayProgress;
    private RiddleGameData _curData => Singleton<RiddleCtrl>.Instance._CurrentRiddleData;

    private void AddListener()
    {
        _BtnExpose.onClick.AddListener(Expose);
        _BtnHint.onClick.AddListener(PopHint);
        plotButton.onClick.AddListener(() => { plotLabel.TextAccel(100); });
    }

    private Tweener _MarkTween;
    private void InitMarkTween()
    {
        // SetRelative makes 0.1 an offset on the starting scale, so a marker at scale 1 swings
        // between 1 and 1.1 every 0.5 s, forever.
        _MarkTween = clickMarker.transform.DOScale(Vector3.one * 0.1f, 0.5f).SetRelative().SetLoops(-1, LoopType.Yoyo);
        _MarkTween.SetEase(Ease.Linear);
        // The tween isn't killed and starts paused, so ShowMarker can Restart this same tween each
        // time the marker appears.
        _MarkTween.SetAutoKill(false).Pause();
    }

    public override void Init(GameViewName name)
    {
        base.Init(name);
        AddListener();

        InitMarkTween();
    }

    public override void Open()
    {
        base.Open();
        // When PopUnReliable returns true, the whole open sequence is skipped: no preload, plot or
        // BGM.
        if (UIRoot.Instance.PopUnReliable())
        {
            return;
        }

        StartCoroutine(OpenSchedule());
    }

    public override void Close()
    {
        base.Close();
        SoundManager.Instance.StopBGM();
        EventCentre.Broadcast(GameEventType.OnCloseRiddleGame_NoArgs);
    }

    System.Collections.IEnumerator Preload()
    {
        string bundleName;
        GameRiddleHelper.GenBundleName(_curData.ID, out bundleName);
        var request = MonoSingleton<AssetBundleManager>.Instance.LoadAssetBundleAsync(bundleName);
        // Polls each frame until the bundle request is done, and a null request ends the wait at
        // once.
        yield return new WaitUntil(() =>
        {
            if (null == request) return true;

            Debug.Log(request.progress);
            return request.isDone;
        });
    }

    System.Collections.IEnumerator OpenSchedule()
    {
        //预加载
        yield return Preload();

        // This runs only after the preload finishes, because LoadSprite reads the level sprite
        // synchronously from that bundle.
        ResetParms();
        HideMark();
        SetRiddleGamePlot(_currentPlayIndex);
        CheckGuide();

        EventCentre.Broadcast(GameEventType.OnEnterRiddleGame, new OnEnterRiddleGameArgs(_curData.ID.ToString()));
        SoundManager.Instance.PlayBGM(SoundName.bgm_level);
    }

    void ResetParms()
    {
        _canExpose = false;
    }

    private float flashDuration = 1.5f;

    void CheckGuide()
    {
        // The help box appears only for level 1001, and only while the riddle guide group can
        // still be guided; closing it starts that guide.
        if (_curData.ID == 1001)
        {
            if (MonoSingleton<GuideManager>.Instance.CheckCanGuide(GuideGroupID.Riddle))
            {
                help.gameObject.SetActive(true);

                helpCloseBtn.onClick.AddListener(StartGuideCallBack);

                return;
            }
        }
    }
    
    void StartGuideCallBack()
    {
        EventCentre.Broadcast(GameEventType.OnCloseRiddleHelpBox_NoArgs);
        // The handler removes itself, so one close of the help box starts the guide once.
        helpCloseBtn.onClick.RemoveListener(StartGuideCallBack);
        help.gameObject.SetActive(false);
        MonoSingleton<GuideManager>.Instance.StartGuide(GuideGroupID.Riddle);
    }

    Sprite LoadSprite()
    {
        int id = _curData.ID;
        string bundleName;
        var fileName = $"Level_{id}";
        GameRiddleHelper.GenBundleName(id, out bundleName);
        // Looks for Level_<id> (e.g. Level_1001) in the level's own bundle first, then in the
        // shared textures bundle; the result can still be null, which is only logged below.
        Sprite sprite = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(bundleName, fileName);
        if (null == sprite)
        {
            sprite = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, fileName);
        }

        return sprite;
    }
    

    public void SetRiddleGamePlot(int index)
    {
        plotLabel.Clear();
        // Each plot drawn resets the controller's consecutive-failure count.
        Singleton<RiddleCtrl>.Instance._RiddleExposeFail_ContinuesTimes = 0;

        boradImage.sprite = LoadSprite();
        boradImage.color = Color.white;

        if (_curData == null) return;

        // Clamps progress into the plot range, e.g. progress 5 with LevelCount 3 becomes 2. With
        // LevelCount 0 the clamp yields -1, so the next line stops before any text or trigger is
        // set.
        index = Mathf.Clamp(index, 0, _curData.LevelCount - 1);
        if (index < 0) return;

        // Text is looked up with the clamped index, the same one used for the trigger, so the clue
        // matches the trigger.
        var id = Singleton<LanguageManager>.Instance.GetText(_curData._RiddleTextConfigs[index].PlotID);
        // The clue is numbered from 1, e.g. index 0 shows as "1.<text>".
        plotLabel.SetMessage($"{index + 1}.{id}");
        //播放剧情
        plotLabel.Play();

        if (null == boradImage.sprite)
        {
            Debug.LogError($"Load sprite Fail , ID ={_curData.ID}");
        }

        // Trigger events must have an entry for every plot index up to LevelCount - 1.
        UpdateTriggerTargetCol(_curData._RiddleTriggerConfig.events[index]);
        // Submitting opens only once both the clue and the trigger rectangle are ready.
        _canExpose = true;
    }

    /**提示*/
    void PopHint()
    {
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Riddle_Hint>(PopWindowName.Pop_Riddle_Hint);
    }

    /**曝头*/
    public void Expose()
    {
        if (!_canExpose)
        {
            return;
        }
        
        // A visible marker is what counts as an answer; without one, nothing is checked or
        // charged.
        if (!IsMarked())
        {
            UIRoot.Instance.ShowMessageCenter("请先在上方的图片中点击正确的线索");
            return;
        }
        // The marker is hidden before the HP check, so a player who lacks HP must tap again after
        // topping up.
        HideMark();
                                
        if (!Singleton<RiddleCtrl>.Instance.CanPayForExpose())
        {
            UIRoot.Instance.ShowMessageCenter("体力不足 无法提交");
            Pop_AwardByAds_HP window = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AwardByAds_HP>(PopWindowName.Pop_AwardByAds_HP);

            window._ShopOpenInfo = new Pop_AwardByAds_HP.PopShopHpInfo("提交线索");
            return;
        }

        // Blocks further taps and submits until a popup's close callback or the next plot
        // re-enables them.
        _canExpose = false;

        RectTransform markRect = clickMarker.GetComponent<RectTransform>();
        RectTransform triggerRect = currentTriggerTarget.GetComponent<RectTransform>();

        // Correctness comes only from whether the marker rect overlaps the current trigger rect.
        // HP is taken only in the wrong branch below.
        var right = markRect.Overlaps(triggerRect);


        HideMark();
        if (right)
        {
            _AnswerRight.gameObject.SetActive(true);
            _AnswerRight.Play("Flash");

            //播放正确特效
            TimerManager.Instance.AddTimer("RiddleFlash_Right", flashDuration, AnswerRight);
        }
        else
        {
            var needHp = Singleton<RiddleCtrl>.Instance.GetExposeHp();
            Singleton<PlayerDataCtrl>.Instance.ReleaseHP(needHp, true);

            _AnswerError.gameObject.SetActive(true);
            _AnswerError.Play("Flash");

            //播放错误特效
            TimerManager.Instance.AddTimer("RiddleFlash_Error", flashDuration, AnswerError);
        }
    }

    private void AnswerRight()
    {
        // When the data isn't whole, this stops with just a log, and no popup opens.
        if (!Singleton<RiddleCtrl>.Instance._CurrentRiddleData.IsWholeData)
        {
            Debug.Log("当前关卡 非完整数据");
            return;
        } //非完整数据
        
        // On the last trigger event the all-right popup opens instead of the step popup, and
        // NextPlot is not hooked; e.g. with 3 events, progress 2 ends the level.
        if (_currentPlayIndex == Singleton<RiddleCtrl>.Instance._CurrentRiddleData._RiddleTriggerConfig.events.Count - 1)
        {
            AllRight();
            return;
        }

        var window = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Riddle_Suc>(PopWindowName.Pop_Riddle_Suc,
            (baseWindow) =>
            {
                SoundManager.Instance.PlayEffect(SoundName.right);
                _AnswerRight.gameObject.SetActive(false);
                var window2 = (Pop_Riddle_Suc)baseWindow;
                // NextPlot runs once when this popup closes. The success text is read at callback
                // time, using the progress as it stands then.
                window2.onCloseDoOnce.AddListener(NextPlot);
                window2.popSucText.text =
                    Singleton<LanguageManager>.Instance.GetText(_curData._RiddleTextConfigs[_currentPlayIndex].TureTextID);
            });
    }

    private void AnswerError()
    {
        // Counts consecutive wrong answers; SetRiddleGamePlot resets the count to zero.
        Singleton<RiddleCtrl>.Instance._RiddleExposeFail_ContinuesTimes++;

        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Riddle_Fail>(PopWindowName.Pop_Riddle_Fail,
            (baseWindow) =>
            {
                SoundManager.Instance.PlayEffect(SoundName.error);
                _AnswerError.gameObject.SetActive(false);

                var window = (Pop_Riddle_Fail)baseWindow;
                // Closing the failure popup only re-enables submitting for the same plot, since
                // the HP was already taken in Expose.
                window.onCloseDoOnce.AddListener(ReStarCurPlot);

                EventCentre.Broadcast(GameEventType.OnRiddleStepFail_NoArgs);
            });
    }

    void AllRight()
    {
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Riddle_AllRight>(PopWindowName.Pop_Riddle_AllRight,
            (baseWindow) =>
            {
                SoundManager.Instance.PlayEffect(SoundName.right);
                _AnswerRight.gameObject.SetActive(false);
            });
    }

    public void PopEducateSuc()
    {
        //曝头成功弹窗
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Educate_Bonus>(PopWindowName.Pop_Educate_Bonus);
    }

    public void PopEducateFail()
    {
        //曝头失败弹窗
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Educate_Fail>(PopWindowName.Pop_Educate_Fail);
    }

    /// <summary>
    /// 曝头成功后开启下一关 
    /// </summary>
    void NextPlot()
    {
        // The step-complete broadcast is made before the plot is redrawn from _currentPlayIndex.
        EventCentre.Broadcast(GameEventType.OnRiddleStepComplete_NoArgs);
        SetRiddleGamePlot(_currentPlayIndex);
    }

    /// <summary>
    /// 曝头失败后重开本关卡
    /// </summary>
    void ReStarCurPlot()
    {
        _canExpose = true;
    }
    

    GameObject currentTriggerTarget;

    /// <summary>
    /// Rebuilds the answer target for each plot: it destroys the previous rectangle and places a
    /// new graphic-less RectTransform using the trigger's size, z-angle and anchored position.
    /// </summary>
    void UpdateTriggerTargetCol(RiddleTrigger i)
    {
        if (null != currentTriggerTarget)
        {
            Destroy(currentTriggerTarget);
        }

        GameObject go = new GameObject($"Col", new System.Type[] { typeof(RectTransform) });
        RectTransform rect = go.GetComponent<RectTransform>();
        // Parenting with worldPositionStays false puts the trigger's values in board space; this
        // view's transform is used when the board is missing.
        go.transform.SetParent(boradImage?.transform ?? transform, false);

        rect.sizeDelta = i.colSize;
        rect.rotation = Quaternion.Euler(0, 0, i.colAngleZ);
        rect.anchoredPosition = i.colPos;

        currentTriggerTarget = go;
    }

    void Update()
    {
        // A left click drops the marker only when no popup is open, submitting is allowed, and the
        // UGUI hit list includes the board image.
        if (Input.GetMouseButtonDown(0))
        {
            if (MonoSingleton<PopWindowManager>.Instance._HasPopOpenning ||
                !_canExpose)
            {
                return;
            }

            var list = UIRoot.Instance.MousePointCheck_UGUI();

            var trans = boradImage.transform;
            // Only a hit whose transform is the board itself counts; hits on its children don't.
            var hitTrans = list.FirstOrDefault(x => x.gameObject.transform == trans).gameObject;
            if (null == hitTrans) return;

            ShowMarkerAtMousePos();
        }
    }

    void HideMark()
    {
        clickMarker.gameObject.SetActive(false);
    }

    void ShowMarkerAtMousePos()
    {
        ShowMarker(Camera.main.ScreenToWorldPoint(Input.mousePosition));
    }

    void ShowMarker(Vector3 worldPos)
    {
        clickMarker.gameObject.SetActive(true);
        // Flattens z to 0, since the converted screen point carries the camera's depth.
        worldPos.z = 0;
        clickMarker.gameObject.transform.position = worldPos;

        // Replays the paused pulse from its start each time the marker moves.
        _MarkTween?.Restart();
    }

    /// <summary>
    /// Puts the marker on the answer target's pivot, and does nothing before any plot has created a
    /// target.
    /// </summary>
    public void ShowMarkerRight()
    {
        if (null == currentTriggerTarget) return;

        ShowMarker(currentTriggerTarget.transform.position);
    }

    bool IsMarked()
    {
        // A marker counts as placed exactly while its GameObject is active, and HideMark clears
        // it.
        return clickMarker.gameObject.activeSelf;
    }
}
