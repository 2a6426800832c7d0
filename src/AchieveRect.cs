/*
 * Shows one achievement as an item of a DynamicInfinityItem list. OnRenderer takes the bound
 * Achieve.BaseAchieve and calls UpdateRender, which writes the name, description, progress text
 * and fill, bonus text, button style and red point from that object. While enabled, the item also
 * listens for achievement complete, bonus and progress events and repaints on each one. Its button
 * asks the achievement to grant its bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveRect : DynamicInfinityItem
{
    public Text _Name;
    public Text _NameShadow;
    public Text _Introduce;
    public Text _ProgressText;
    public Image _ProgressFill;
    public Emoji.EmojiMessage _BonusText;
    public UIButton _Butotn;
    public Transform _ButtonDisable;
    public DisplayChildSwitchTool _DiffButtonStyle;
    Achieve.BaseAchieve _CurAchieve;

    /// <summary>
    /// These subscriptions are paired with OnDisable, so a hidden or recycled item stops repainting
    /// and its handlers never stack across enables.
    /// </summary>
    void OnEnable()
    {
        _Butotn.onClick.AddListener(OnClickButton);

        EventCentre.AddListener<AchieveCompleteArgs>(GameEventType.AchieveComplete, OnAchieveComplete);
        EventCentre.AddListener<AchieveGetBonusArgs>(GameEventType.AchieveGetBonus, OnAchieveGetBonus);
        EventCentre.AddListener<AchieveProgressUpdateArgs>(GameEventType.AchieveProgressUpdate,
            AchieveProgressUpdate);
    }

    void OnDisable()
    {
        _Butotn.onClick.RemoveListener(OnClickButton);
        
        EventCentre.RemoveListener<AchieveCompleteArgs>(GameEventType.AchieveComplete, OnAchieveComplete);
        EventCentre.RemoveListener<AchieveGetBonusArgs>(GameEventType.AchieveGetBonus, OnAchieveGetBonus);
        EventCentre.RemoveListener<AchieveProgressUpdateArgs>(GameEventType.AchieveProgressUpdate,
            AchieveProgressUpdate);
    }

    /// <summary>
    /// Clicks are ignored when no achievement is bound or its bonus was already claimed; the item's
    /// look changes only when a later repaint runs.
    /// </summary>
    void OnClickButton()
    {
        if (_CurAchieve == null)
        {
            return;
        }

        if (_CurAchieve._AchieveData.HasGetBonus)
        {
            return;
        }

        _CurAchieve.GetAchieveBonus();
    }

    protected override void OnRenderer()
    {
        base.OnRenderer();

        _CurAchieve = GetData<Achieve.BaseAchieve>();
        UpdateRender();
    }

    /// <summary>
    /// None of the three handlers reads its args, so every enabled item repaints on any
    /// achievement's event, not just on its own.
    /// </summary>
    void OnAchieveComplete(AchieveCompleteArgs args)
    {
        UpdateRender();
    }

    void OnAchieveGetBonus(AchieveGetBonusArgs args)
    {
        UpdateRender();
    }

    void AchieveProgressUpdate(AchieveProgressUpdateArgs args)
    {
        UpdateRender();
    }

    void UpdateRender()
    {
        if (_CurAchieve == null)
        {
            return;
        }

        var curProg = _CurAchieve._AchieveData.CurrentProgress;
        // An achievement without a maximum is done in one step, so it counts to 1.
        var fullProg = string.IsNullOrEmpty(_CurAchieve._AchieveConfig.MaxProgress) ? "1" : _CurAchieve._AchieveConfig.MaxProgress;
        bool isDone = _CurAchieve._AchieveData.HasDone;
        bool isGetBonus = _CurAchieve._AchieveData.HasGetBonus;

        // The disable overlay stays up until the achievement is done.
        _ButtonDisable.gameObject.SetActive(!isDone);

        // A done achievement always shows a full bar, for example "10/10", whatever
        // CurrentProgress holds.
        if (isDone)
        {
            curProg = fullProg;
        }

        // Style 1 marks a claimed bonus and style 0 an unclaimed one.
        if (isGetBonus)
        {
            _DiffButtonStyle.Display(1);
        }
        else
        {
            _DiffButtonStyle.Display(0);
        }
        
        var pgStr = curProg + "/" + fullProg;
        var name = _CurAchieve._AchieveConfig.NameID.ToLanguage() ?? "";
        _Name.text = name;
        _NameShadow.text = name;
        _Introduce.text = _CurAchieve._AchieveConfig.Introduce;
        _ProgressText.text = pgStr;
        // Both progress values are strings of integers; for example, "3" out of "10" gives a fill
        // of 0.3.
        float pgNum = (float)int.Parse(curProg) / int.Parse(fullProg);
        _ProgressFill.fillAmount = pgNum;
        var bonus = Singleton<Achieve.AchieveCtrl>.Instance.GetBonusEmojiString(_CurAchieve._AchieveConfig);
        // Concatenating with "" turns a null bonus string into an empty one.
        _BonusText.SetMessage(bonus + "");

        // The red point receiver is optional; when it is present, it is keyed by the achievement's
        // config ID.
        var red = GetComponent<RedPoint.RedPointReceiverSimple>();
        if (null != red)
        {
            red.SetMessage(_CurAchieve._AchieveConfig.ID);
        }
    }
}
