/*
 * A popup shows one teacher's level, bonuses, upgrade cost and level-up cooldown, and runs the
 * recruit or level-up button. SetData loads the state and config for an ID and fills the static
 * texts. UpdateStatus then caches a simulated level-up result, which UpdateTimeRemain turns into
 * the cooldown text, fill bar and button variant. While the popup is enabled, a per-second event
 * refreshes the cooldown, and unlock or level-up events rerun SetData through the stored ID, which
 * closing clears.
 */
using DG.Tweening;
using EVVANOR;
using Teacher;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Pop_TeacherInfo : PopWindowBase
{
    public Text _LevelText;
    public Text _NameText;
    public Text _IntroText;
    public Text _ConsumeText;
    public Text _CDText;
    public Text _CurLvInfoText;
    public Text _NextLvInfoText;
    public Text _CurLvInfo2Text;
    public Text _NextLvInfo2Text;
    public Text _LevelUpBtnText;
    public Image _CDFill;
    public UIButton _LevelUpBtn;
    public Emoji.Icon _ConsumeIcon;

    public DisplayChildSwitchTool _DiffButton;

    /// <summary>
    /// _Lv0 marks an unrecruited teacher and _MaxLevel one with no next level; both steer the
    /// branches in UpdateTimeRemain.
    /// </summary>
    bool _Lv0;
    bool _MaxLevel;

    private LevelUpResult _SimulateLevelUpCurrent;

    private TeacherCharacterData _Data;
    private TeacherCharacterConfig _Config;

    string _TeacherID;

    protected override void OnClose()
    {
        base.OnClose();
        _TeacherID = "";
    }

    public void UpdateData()
    {
        if (string.IsNullOrEmpty(_TeacherID))
        {
            // After close the ID is empty, so events that arrive then do not refill the popup.
            return;
        }
        SetData(_TeacherID);
    }

    public void SetData(string teacherID)
    {
        _TeacherID = teacherID;
        _Data = Singleton<TeacherCharacterCtrl>.Instance.FindState(teacherID);
        _Config = Singleton<TeacherCharacterCtrl>.Instance.FindConfig(teacherID);
        if (_Data == null || _Config == null)
        {
            Debug.LogError($"Null Data/Config Error ,ID = {teacherID}");
            // Returns before touching the views, which keep whatever the previous teacher showed.
            return;
        }
        LevelData curData = Singleton<TeacherCharacterCtrl>.Instance.GetTeacherLevelData(teacherID, default);
        LevelData nextData = Singleton<TeacherCharacterCtrl>.Instance.GetTeacherNextLevelData(_Data.ID);

        // Having no next level data means the teacher is at max level.
        if (nextData == null)
        {
            _MaxLevel = true;
        }
        else
        {
            _MaxLevel = false;
        }

        _ConsumeIcon.Display(Singleton<TeacherCharacterCtrl>.Instance.GetConsumeIconEmoji(curData._ConsumeType));

        // A level of 0 or below means not yet recruited, so the button recruits instead of
        // upgrading.
        if (_Data.Lv <= 0)
        {
            _LevelUpBtnText.text = "招募";
            _LevelText.text = $"未招募";
            _Lv0 = true;
        }
        else
        {
            _LevelUpBtnText.text = "升级";
            _LevelText.text = $"等级:{_Data.Lv}";
            _Lv0 = false;
        }

        _NameText.text = _Config.Name;
        _IntroText.text = _Config.Introduce;
        _CurLvInfoText.text = string.Format(_Config.BonusInfo_1, curData.BonusValue_1);
        _CurLvInfo2Text.text = string.Format(_Config.BonusInfo_2, curData.BonusValue_2);
        // At max level the cost and next-level lines are hidden, since nextData is null and cannot
        // be formatted.
        if (_MaxLevel)
        {
            _ConsumeText.gameObject.SetActive(false);
            _NextLvInfoText.gameObject.SetActive(false);
            _NextLvInfo2Text.gameObject.SetActive(false);
        }
        else
        {
            _ConsumeText.gameObject.SetActive(true);
            _ConsumeText.text = curData.Consume;
            _NextLvInfoText.gameObject.SetActive(true);
            _NextLvInfoText.text = string.Format(_Config.BonusInfo_1, nextData.BonusValue_1);
            _NextLvInfo2Text.gameObject.SetActive(true);
            _NextLvInfo2Text.text = string.Format(_Config.BonusInfo_2, nextData.BonusValue_2);
        }         
        
        UpdateStatus();
    }

    void UpdateTimeRemainPerSecond()
    {
        UpdateTimeRemain(1f);
    }

    void UpdateStatus()
    {
        Singleton<TeacherCharacterCtrl>.Instance.SimulateLevelUpResult(_Data.ID, out _SimulateLevelUpCurrent);
        // _MaxLevel is recomputed because a level-up may have happened since SetData.
        _MaxLevel = Singleton<TeacherCharacterCtrl>.Instance.GetTeacherNextLevelData(_Data.ID) == null;
        UpdateTimeRemain(0f);
    }

    void UpdateTimeRemain(float duration)
    {
        int currentRemainCD = Singleton<TeacherCharacterCtrl>.Instance.CheckLvUpCdRemain(_Data);
        int fullLengthCD = Singleton<TeacherCharacterCtrl>.Instance.GetLevelUpCD(_Data.ID);

        // Checks run in priority order: unrecruited, max level, cooldown running, global level
        // limit, then resources. The first two return before the fill is computed.
        if (_Lv0)
        {
            _CDText.text = $"招募...";
            _CDFill.fillAmount = 1f;
            return;
        }

        if (_MaxLevel)
        {
            _CDText.text = "已满级";
            // _DiffButton variants used here are 0 ready, 1 cooling down, 2 max level and 3
            // blocked by the global limit.
            _DiffButton.Display(2);

            _CDFill.fillAmount = 1f;
            return;
        }

        if (currentRemainCD > 0)
        {//cd未刷完
            _CDText.text = $"努力提升资历中,{currentRemainCD}秒后可升级";
            _DiffButton.Display(1);
        }
        else if (_SimulateLevelUpCurrent == LevelUpResult.Fail_GlobalLvLimit)
        {
            _CDText.text = "升级其他教师以解锁更高职称";
            _DiffButton.Display(3);
        }
        else
        {//cd已经刷完
            _DiffButton.Display(0);

            if (_SimulateLevelUpCurrent == LevelUpResult.Fail_PayPreparePoint || _SimulateLevelUpCurrent == LevelUpResult.Fail_PayStarPoint)
            { 
                // Red cost text shows that prepare points or star points fall short.
                _ConsumeText.color = Color.red;
                _CDText.text = "资源不足，无法升级";
            }
            else
            {
                _ConsumeText.color = Color.white;
                _CDText.text = "资质充盈，是时候升级了";
            }
        }




        // This is the elapsed share of the cooldown: a full CD of 60 with 15 remaining gives 45 /
        // 60 = 0.75, and 0 remaining fills the bar.
        float fill = (float)(fullLengthCD - currentRemainCD) / (float)(fullLengthCD);
        _CDFill.fillAmount = fill;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Listeners added here are removed one for one in OnDisable, so reopening does not stack
        // handlers.
        _LevelUpBtn.onClick.AddListener(LevelUp);
        DataPannel<PreparePoint>.FloatStarPannel(true);
        DataPannel<StarPannel>.FloatStarPannel(true);
        EventCentre.AddListener<OnTeacherUnlockedArgs>(GameEventType.OnTeacherUnlocked, OnTeacherUnlocked);
        EventCentre.AddListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);
        EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateTimeRemainPerSecond);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _LevelUpBtn.onClick.RemoveListener(LevelUp);
        DataPannel<PreparePoint>.FloatStarPannel(false);
        DataPannel<StarPannel>.FloatStarPannel(false);
        EventCentre.RemoveListener<OnTeacherUnlockedArgs>(GameEventType.OnTeacherUnlocked, OnTeacherUnlocked);
        EventCentre.RemoveListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);
        EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateTimeRemainPerSecond);
    }

    private void OnTeacherUnlocked(OnTeacherUnlockedArgs args)
    {
        UpdateData();
    }

    private void OnTeacherLevelUp(OnTeacherLevelUpArgs args)
    {
        UpdateData();
    }

    void LevelUp()
    {
        var result = Singleton<TeacherCharacterCtrl>.Instance.TryLevelUp(_Data.ID);
        // A level-up refused for cooldown goes to RewardClearLvUpCd instead of a message, and
        // every other result is shown to the player.
        if (result == LevelUpResult.Fail_CD)
        {
            Singleton<TeacherCharacterCtrl>.Instance.RewardClearLvUpCd(_Data);
        }
        else
        {
            Singleton<TeacherCharacterCtrl>.Instance.ShowMessageWithResult(result);
        }
        // Refreshes the cooldown and button state at once. The texts SetData fills change only
        // through UpdateData when unlock or level-up events arrive.
        UpdateStatus();
    }
}
