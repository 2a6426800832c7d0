/*
 * Event payload classes, each a GameEventArgs subclass that carries data from the code that raises
 * an event to the code that handles it. Most are plain holders: some fill their fields through a
 * constructor, others expose public fields to be set after construction, and several have no
 * fields at all and are told apart by their type alone. Only three members compute anything: the
 * reward value text is looked up and formatted per language on request, a notification ID is cast
 * to its enum, and a teacher's new level is derived from the old one.
 */
using System.Collections.Generic;

// The payloads that EventCentre carries with each GameEventType. Fields are the ones the
// broadcasters fill and the listeners read.

#region Ads and rewards

public class PlayRewardArgs : GameEventArgs
{
    /// <summary>
    /// Language key of the format text; its placeholders {0}, {1} and so on are filled, in order,
    /// from the texts looked up for _EventValueID_FormatValue.
    /// </summary>
    public string _EventValueID_Format;
    /// <summary>
    /// These are keys, not texts: each is looked up in the requested language before it goes into
    /// the format. When null or empty, the format text is returned as looked up.
    /// </summary>
    public string[] _EventValueID_FormatValue;

    /// <summary>
    /// The value text in the given language: the format text filled with its localised values,
    /// spaces in them turned to underscores (as GA_Helper.GA_Struct does).
    /// </summary>
    public string GetValueFormatLanguage(MultiLanguageType type)
    {
        LanguageManager language = Singleton<LanguageManager>.Instance;
        // The format is looked up in the same language as its values, so a mixed-language result
        // cannot come from here.
        string text = language.GetText(_EventValueID_Format, type);
        // Without values the text never reaches string.Format, so any braces in it come back
        // unchanged.
        if (_EventValueID_FormatValue != null && _EventValueID_FormatValue.Length > 0)
        {
            string[] values = new string[_EventValueID_FormatValue.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Only the value texts lose their spaces, never the format text around them; for
                // example a value text "Gold Coin" is inserted as "Gold_Coin".
                values[i] = language.GetText(_EventValueID_FormatValue[i], type).Replace(' ', '_');
            }
            // string.Format throws a FormatException when the looked-up format names an index at
            // or beyond the number of values; values the format does not name are ignored.
            text = string.Format(text, values);
        }
        return text;
    }
}

public class AD_MonthTestArgs : GameEventArgs
{
    public bool isAdBonus;
}

public class AD_FinalTestArgs : GameEventArgs
{
    public bool isAdBonus;
}

public class AD_OffLineArgs : GameEventArgs
{
    public bool isAdBonus;
}

public class AD_ItemLevelUpContinueArgs : GameEventArgs
{
    public int continueLevelUpItemID;
    public bool isAdBonus;
}

public class AD_UnlockLevel : GameEventArgs
{
    public string LevelID;
}

public class EducateBonusArgs : GameEventArgs
{
    public bool isAdBonus;
}

public class OnSignSucArgs : GameEventArgs
{
    public int continuesDay;
    public bool isAdBonus;
}

public class OnGetHpInShopArgs : GameEventArgs
{
}

public class OnNoticeGetHPInShopArgs : GameEventArgs
{
}

public class OnIAPPurchaseSucArgs : GameEventArgs
{
    /// <summary>
    /// The purchase result is stored as given, so handlers read it from this payload.
    /// </summary>
    public IAPResult _ItemResult;

    public OnIAPPurchaseSucArgs(IAPResult itemResult)
    {
        _ItemResult = itemResult;
    }
}

public class OnChooseRateUsButtonArgs : GameEventArgs
{
    public OnChooseRateUsButtonType _Type;

    public OnChooseRateUsButtonArgs(OnChooseRateUsButtonType type)
    {
        _Type = type;
    }
}

#endregion

#region App, save and notification

/// <summary>
/// Set by the raiser after construction; the default false is what handlers see if it is never
/// assigned.
/// </summary>
public class OnAppPauseArgs : GameEventArgs
{
    public bool isPause;
}

/// <summary>
/// Carries no data; handlers react to the event type itself, as with the other field-less payloads
/// in this file.
/// </summary>
public class LoadErrorArgs : GameEventArgs
{
}

public class SaveErrorArgs : GameEventArgs
{
}

public class OnClickNotificationArgs : GameEventArgs
{
    /// <summary>
    /// Any int casts to the enum without error, so a value that is not a defined NotificationType
    /// reaches handlers as an unnamed enum value rather than failing here.
    /// </summary>
    public int NotificationID;

    /// <summary>
    /// A notification's ID is its type's value (NotificationBase._NotifyID).
    /// </summary>
    public GameNotification.NotificationType _Type => (GameNotification.NotificationType)NotificationID;
}

#endregion

#region Riddle

public class OnEnterRiddleGameArgs : GameEventArgs
{
    public string _EnterLevelID;

    public OnEnterRiddleGameArgs(string enterLevelID)
    {
        _EnterLevelID = enterLevelID;
    }
}

public class OnCompleteRiddleGameArgs : GameEventArgs
{
    public string LevelID;
}

public class OnAllRightSelectArgs : GameEventArgs
{
    public bool isNextLevel;
}

public class OnEducateFailArgs : GameEventArgs
{
    public bool selectGiveup;
}

public class PayHintArgs : GameEventArgs
{
    public string leveID;
    public string step;
}

public class OnGetADHintArgs : GameEventArgs
{
    /// <summary>
    /// The level ID is an int in this payload, while the other riddle payloads carry level IDs as
    /// strings.
    /// </summary>
    public int LevelID;
    public int Progress;
}

public class OnUseKeyForHintArgs : GameEventArgs
{
    public string LevelID;
    public string Order;

    public OnUseKeyForHintArgs(string levelID, string order)
    {
        LevelID = levelID;
        Order = order;
    }
}

public class OnGetRiddleGiftArgs : GameEventArgs
{
    public bool IsClaim;
    public string LevelID;

    public OnGetRiddleGiftArgs(bool isClaim, string levelID)
    {
        IsClaim = isClaim;
        LevelID = levelID;
    }
}

public class PopFinalTestCompleteArgs : GameEventArgs
{
    public ScoreCreator _ScoreCreator;

    public PopFinalTestCompleteArgs(ScoreCreator scoreCreator)
    {
        _ScoreCreator = scoreCreator;
    }
}

public class AnswerStartPlayArgs : GameEventArgs
{
    public int TodayPlayTimes;
}

public class AnswerContinueArgs : GameEventArgs
{
}

#endregion

#region Classroom and characters

public class OnChangeLearnPointArgs : GameEventArgs
{
    public string appendValue;
}

public class OnChangeStarPointArgs : GameEventArgs
{
}

public class OnKeyCountChangedArgs : GameEventArgs
{
    /// <summary>
    /// Both counts are carried so a handler can work out the change itself: old 3 and new 5 means
    /// two keys gained, old 5 and new 3 means two spent.
    /// </summary>
    public int _OldValue;
    public int _NewValue;

    public OnKeyCountChangedArgs(int oldValue, int newValue)
    {
        _OldValue = oldValue;
        _NewValue = newValue;
    }
}

public class OnItemLvUpArgs : GameEventArgs
{
    public string itemID;
    public string itemLv;
}

public class OnGetOffLineBonusArgs : GameEventArgs
{
}

public class OnCharacterLevelUpArgs : GameEventArgs
{
    /// <summary>
    /// Both the fixed config and the player's own data are carried, so a handler needs no lookup to
    /// show the new level.
    /// </summary>
    public Character.CharacterConfig characterConfig;
    public Character.OwnCharacterData characterData;
}

public class OnCharacterLevelUpFirstArgs : GameEventArgs
{
    public Character.CharacterConfig character;
}

public class PlayerHandle_ClassroomStartOverlapArgs : GameEventArgs
{
}

public class OnClasscommitteeEternalActiveChangedArgs : GameEventArgs
{
    public bool _EternalActive;

    public OnClasscommitteeEternalActiveChangedArgs(bool eternalActive)
    {
        _EternalActive = eternalActive;
    }
}

public class OnSchoolMasterEternalActiveToggleArgs : GameEventArgs
{
    public bool _EternalActive;

    public OnSchoolMasterEternalActiveToggleArgs(bool eternalActive)
    {
        _EternalActive = eternalActive;
    }
}

public class SchoolMasterAddTimeArgs : GameEventArgs
{
}

public class SchoolMasterWorkStartArgs : GameEventArgs
{
}

public class SchoolMasterWorkEndArgs : GameEventArgs
{
}

#endregion

#region Office

public class OnTeacherUnlockedArgs : GameEventArgs
{
    public string TeacherID;

    public OnTeacherUnlockedArgs(string teacherID)
    {
        TeacherID = teacherID;
    }
}

public class OnTeacherLevelUpArgs : GameEventArgs
{
    public string TeacherID;
    public int PrevLevel;
    public int CurLevel;

    /// <summary>
    /// A level-up raises the level by one (TeacherCharacterData.LevelUp).
    /// </summary>
    public OnTeacherLevelUpArgs(string teacherID, int prevLevel)
    {
        TeacherID = teacherID;
        PrevLevel = prevLevel;
        // The caller passes the level before the raise: prevLevel 4 gives CurLevel 5. Passing the
        // level after the raise would report one level too high.
        CurLevel = prevLevel + 1;
    }
}

public class OnTeacherStartPrepareArgs : GameEventArgs
{
    public string _TeacherID;
    public bool _PlayerActiveWork;

    public OnTeacherStartPrepareArgs(string teacherID, bool playerActiveWork)
    {
        _TeacherID = teacherID;
        _PlayerActiveWork = playerActiveWork;
    }
}

public class OnPrepareCompleteArgs : GameEventArgs
{
    public string _TeacherID;

    public OnPrepareCompleteArgs(string teacherID)
    {
        _TeacherID = teacherID;
    }
}

public class OnGetPreparePointBonusArgs : GameEventArgs
{
    public string _TeacherID;
    public string _TotalBonus;

    public OnGetPreparePointBonusArgs(string teacherID, string totalBonus)
    {
        _TeacherID = teacherID;
        _TotalBonus = totalBonus;
    }
}

public class OnPlayerPickUpBulbArgs : GameEventArgs
{
    public string _TeacherID;

    public OnPlayerPickUpBulbArgs(string teacherID)
    {
        _TeacherID = teacherID;
    }
}

public class TeacherProfessionalUpArgs : GameEventArgs
{
    public int prePlv;
    public int curPlv;

    /// <summary>
    /// Both levels are stored as given; unlike OnTeacherLevelUpArgs, nothing here derives one from
    /// the other or requires them to differ by one.
    /// </summary>
    public TeacherProfessionalUpArgs(int prePlv, int curPlv)
    {
        this.prePlv = prePlv;
        this.curPlv = curPlv;
    }
}

public class OnUseDrinkArgs : GameEventArgs
{
    public string _ItemID;
    public string _TeacherID;

    public OnUseDrinkArgs(string itemID, string teacherID)
    {
        _ItemID = itemID;
        _TeacherID = teacherID;
    }
}

#endregion

#region Items

public class OnAddItemArgs : GameEventArgs
{
    public string _ItemID;

    public OnAddItemArgs(string itemID)
    {
        _ItemID = itemID;
    }
}

public class OnUseItemSucArgs : GameEventArgs
{
    public string _ItemID;

    public OnUseItemSucArgs(string itemID)
    {
        _ItemID = itemID;
    }
}

public class OnAddItemFragArgs : GameEventArgs
{
    public string _ItemID;

    public OnAddItemFragArgs(string itemID)
    {
        _ItemID = itemID;
    }
}

public class OnItemFragFullCollectedArgs : GameEventArgs
{
    public string _ItemID;

    public OnItemFragFullCollectedArgs(string itemID)
    {
        _ItemID = itemID;
    }
}

#endregion

#region Dig

public class OnEnterExcavateGameArgs : GameEventArgs
{
}

public class UpdateHandleTimesArgs : GameEventArgs
{
}

public class HandleExcavateBlockArgs : GameEventArgs
{
}

public class BreakExcavateBlockArgs : GameEventArgs
{
    public ExcavateBlock _Block;

    /// <summary>
    /// The block is stored as a reference, so handlers get the same object the raiser holds.
    /// </summary>
    public BreakExcavateBlockArgs(ExcavateBlock block)
    {
        _Block = block;
    }
}

public class ExcavateGetTreasureArgs : GameEventArgs
{
    public Excavate.ExcavateTreasure _CurrentGetBonus;
    /// <summary>
    /// The IDs of every treasure dug out so far this board, the new one last.
    /// </summary>
    public List<string> _GetBonusIDs;

    public ExcavateGetTreasureArgs(Excavate.ExcavateTreasure currentGetBonus, List<string> getBonusIDs)
    {
        _CurrentGetBonus = currentGetBonus;
        // The list reference is stored, not copied, so any later change the raiser makes to that
        // list also shows through this payload.
        _GetBonusIDs = getBonusIDs;
    }
}

#endregion

#region Daily missions, achievements and guides

public class OnMissionCompleteArgs : GameEventArgs
{
    public DailyMission.BaseDailyMissionInfo _Info;

    public OnMissionCompleteArgs(DailyMission.BaseDailyMissionInfo info)
    {
        // The mission object itself is carried, so handlers see its state at the time they read it
        // rather than a snapshot taken when the event was raised.
        _Info = info;
    }
}

public class OnMissionProgressUpdateArgs : GameEventArgs
{
    public DailyMission.BaseDailyMissionInfo _Info;

    public OnMissionProgressUpdateArgs(DailyMission.BaseDailyMissionInfo info)
    {
        _Info = info;
    }
}

public class AchieveCompleteArgs : GameEventArgs
{
}

public class AchieveProgressUpdateArgs : GameEventArgs
{
}

public class AchieveGetBonusArgs : GameEventArgs
{
    /// <summary>
    /// Has no constructor; the field stays null until the raiser assigns it, so handlers depend on
    /// it being set before the event is sent.
    /// </summary>
    public Achieve.BaseAchieve _CompletedAchieve;
}

public class GuideStartArgs : GameEventArgs
{
    public GuideSystem.GuideGroupID guideID;
    public int order;

    /// <summary>
    /// Names the guide group and the step order being started; GuideCompleteStepArgs carries the
    /// same pair under underscore field names.
    /// </summary>
    public GuideStartArgs(GuideSystem.GuideGroupID guideID, int order)
    {
        this.guideID = guideID;
        this.order = order;
    }
}

public class GuideCompleteStepArgs : GameEventArgs
{
    public GuideSystem.GuideGroupID _GuideID;
    public int _Order;

    public GuideCompleteStepArgs(GuideSystem.GuideGroupID guideID, int order)
    {
        _GuideID = guideID;
        _Order = order;
    }
}

public class GuideCompleteAllArgs : GameEventArgs
{
    public GuideSystem.GuideGroupID _GuideID;

    /// <summary>
    /// Only the guide group is carried; no step order is needed once the whole group is complete.
    /// </summary>
    public GuideCompleteAllArgs(GuideSystem.GuideGroupID guideID)
    {
        _GuideID = guideID;
    }
}

#endregion
