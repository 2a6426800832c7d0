/*
 * Loads each JSON configuration table once from the gamedatas AssetBundle and exposes it as a
 * read-only property, reached through the BaseCtrl singleton Instance. Initialize calls
 * LoadConfigFromAB for each table type. The one-argument overload uses the type's name as the
 * asset name. The two-argument overload fetches the TextAsset and parses it with JsonUtility,
 * which also runs each table's ISerializationCallbackReceiver hooks, so lookup dictionaries are
 * ready on return. A missing asset logs an error and yields null for that table.
 */
using UnityEngine;
using Character;
using Sign;
using DailyMission;
using Teacher.Professional;
using Excavate;
using Teacher;
using Recall;
using Achieve;
using StudentDialoguePop;
using ItemSystem;

public class LocalConfigsCtrl : BaseCtrl<LocalConfigsCtrl>
{
    protected override void Initialize()
    {
        // A missing GameConfigs asset or an empty list makes this line throw, and then none of the
        // loads below it run.
        _GameConfig = LoadConfigFromAB<GameConfigs>().gameConfigs[0];
        _HangupItemConfigs = LoadConfigFromAB<HangupItemConfigs>();
        _RiddleTriggerConfigs = LoadConfigFromAB<RiddleTriggerConfigs>();
        _RiddleLevelConfigs = LoadConfigFromAB<RiddleLevelConfigs>();
        _RiddleTextConfigs = LoadConfigFromAB<RiddleTextConfigs>();
        _ScoreSimulateConfigs = LoadConfigFromAB<ScoreSimulateConfigs>();
        _AnswerConfigs = LoadConfigFromAB<AnswerConfigs>();
        _CharacterConfigs = LoadConfigFromAB<CharacterConfigs>();
        _SignBonusConfig = LoadConfigFromAB<SignBonusConfigs>();
        _AnswerDataBase = LoadConfigFromAB<AnswerDatabase>();
        _DailyMissionConfigs = LoadConfigFromAB<DailyMissionConfigs>();
        _AchieveConfigs = LoadConfigFromAB<AchieveConfigs>();
        _DialoguePopConfigs = LoadConfigFromAB<DialoguePopConfigs>();

        _TeacherProfessionalConfigs = LoadConfigFromAB<TeacherProfConfigs>();
        _TeacherCharacterConfigs = LoadConfigFromAB<TeacherCharacterConfigs>();

        _ExcavateItemsConigs = LoadConfigFromAB<ExcavateItemsConigs>();
        _RecallConfigs = LoadConfigFromAB<RecallConfigs>();
        _RecallCharacterConfigs = LoadConfigFromAB<RecallCharacterConfigs>();
        _UseableItemsConfigs = LoadConfigFromAB<UseableItemsConfigs>();
    }

    protected override void OnGameStart()
    {
    }

    /// <summary>
    /// 从 AssetBundle 加载保存在文件中配置数据 （文件名==类型名）
    /// </summary>
    public static TData LoadConfigFromAB< TData >()
    {
        // Example: LoadConfigFromAB<AnswerConfigs>() loads the asset named "AnswerConfigs".
        return LoadConfigFromAB<TData>(typeof(TData).Name);
    }

    /// <summary>
    /// 从 AssetBundle 加载保存在文件中配置数据 （指定文件名）
    /// </summary>
    public static TData LoadConfigFromAB<TData>(string dataFileName)
    {
        TData data = default(TData);
        TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, dataFileName);
        if (null != textAsset)
        {
            // JsonUtility builds a fresh TData and calls OnAfterDeserialize on the parts that
            // implement ISerializationCallbackReceiver, for example to build the DataDic of the
            // table classes.
            data = JsonUtility.FromJson<TData>(textAsset.text);
        }
        else
        {
            // For reference types the result stays null here, so callers that read its fields will
            // fail.
            Debug.LogError("Gameconfig 损坏 :" + dataFileName);
        }

        return data;
    }

    #region =======Proerty==========

    /// <summary>
    /// 游戏常数性配置
    /// </summary>
    public GameConfig _GameConfig
    {
        // The setters are private, so only Initialize assigns these tables, and every reader
        // shares the same instances.
        get;
        private set;
    }

    /// <summary>
    /// 挂机物品配置
    /// </summary>
    public HangupItemConfigs _HangupItemConfigs
    {
        get;
        private set;
    }

    // 计算子贡献的积分
    public ScoreSimulateConfigs _ScoreSimulateConfigs
    {
        get;
        private set;
    }

    // 关卡配置表
    public RiddleLevelConfigs _RiddleLevelConfigs
    {
        get;
        private set;
    }
    // 动态事件配置表。
    public RiddleTriggerConfigs _RiddleTriggerConfigs
    {
        get;
        private set;
    }
    /// <summary>
    /// RiddleLevelConfig.GetPlots reads this table to turn each level's TextsID entries into text
    /// rows.
    /// </summary>
    public RiddleTextConfigs _RiddleTextConfigs
    {
        get;
        private set;
    }

    public AnswerConfigs _AnswerConfigs
    {
        get;
        private set;
    }

    public AnswerDatabase _AnswerDataBase
    {
        get;
        private set;
    }

    // 角色配置表
    public CharacterConfigs _CharacterConfigs
    {
        get;
        private set;
    }

    //签到奖励配置表;
    public SignBonusConfigs _SignBonusConfig
    {
        get;
        private set;
    }

    //每日任务配置
    public DailyMissionConfigs _DailyMissionConfigs
    {
        get;
        private set;
    }

    //成就配置
    public AchieveConfigs _AchieveConfigs
    {
        get;
        private set;
    }

    //角色对话配置表;
    public DialoguePopConfigs _DialoguePopConfigs
    {
        get;
        private set;
    }

    //老师职业配置表;
    public TeacherProfConfigs _TeacherProfessionalConfigs
    {
        get;
        private set;
    }

    //老师角色配置表;
    public TeacherCharacterConfigs _TeacherCharacterConfigs
    {
        get;
        private set;
    }

    //挖掘配置表
    public ExcavateItemsConigs _ExcavateItemsConigs
    {
        get;
        private set;
    }

    //回忆配置表
    public RecallConfigs _RecallConfigs
    {
        get;
        private set;
    }

    //回忆角色配置表
    public RecallCharacterConfigs _RecallCharacterConfigs
    {
        get;
        private set;
    }

    //可使用物品配置
    public UseableItemsConfigs _UseableItemsConfigs
    {
        get;
        private set;
    }

    #endregion
}
