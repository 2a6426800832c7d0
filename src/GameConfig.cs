/*
 * Holds the game's tuning constants, read from JSON into a GameConfigs wrapper; LocalConfigsCtrl
 * keeps only the first entry of its list. GameConfig is a flat set of fields grouped by feature.
 * Field initializers are the values that stay when the JSON leaves a field out. Several numeric
 * settings are stored as strings, so their readers have to parse them.
 */
using System;
using System.Collections.Generic;
using GameView;
using UnityEngine;

public class GameConfigs
{
    /// <summary>
    /// Only element 0 is used at load, so an empty list makes LocalConfigsCtrl.Initialize throw
    /// when it indexes the list.
    /// </summary>
    public List<GameConfig> gameConfigs ;


}

[System.Serializable]
public class GameConfig
{
    public float HpRecoverCycle;
    public float SecondPerDay;
    public int AutoRecoverMaxHp;
    public float[] SleepLimit;
    public int MaxBookNumber;
    public int MatriculateCycle;
    public float MonthGiftLifeTime;
    public float ClassCommitteePatrolTime;
    public int LimitOutlineBonus;

    public int ChaseCountDown = 5;


    public int DefaultHP;
    public int DefaultLearnPoint;
    public int Pay_Hint = 3;
    public int PassLvBonus = 1;
    public int Bonus_Educate_Ad = 5;
    public int Bonus_Shop_Ad = 5;
    public float TeacherChaseReleaseSpeed;


    /// <summary>
    /// 考试场次奖励的金钱
    /// </summary>
    public int AnswerNeedStudent;
    public int AnswerLimitPerdayOrigin;
    public string[] AnswerLimitPerday_OverStudentBonus;
    public float AnswerLimitSecond;
    /// <summary>
    /// Obsolete with error set, so any read of this property fails to compile. The getter returns 0
    /// while the current riddle ID is 1002 or lower and -1 above that, and it reads
    /// RiddleCtrl.Instance, so it needs a current riddle.
    /// </summary>
    [Obsolete("每一关现在单独配置HP", true)]
    public int RiddleFailRelaseHP
    {
        get
        {
            if (RiddleCtrl.Instance._CurrentRiddleData.ID <= 1002)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }

    public float autoCloseFinalTestSecond = 5f;

    /// <summary>
    /// 月考提高倍率
    /// </summary>
    public float Reward_MonthTestMult = 5f;
    /// <summary>
    /// 期末考核提高倍率
    /// </summary>
    public float Reward_FinalTestMult = 10;

    /// <summary>
    /// 考试开始时考试场次加成（基础加成）
    /// </summary>
    public string AnswerBasicBonusOnEnter = "1";

    public int PerAnserCD = 60;

    /// <summary>
    /// 双倍金币奖励广告显示后的升级次数
    /// </summary>
    public int m_HangupLevelUpTimes = 1;

    #region 弹窗逻辑配置

    /// <summary>
    /// These popup counts and time bounds are strings, not numbers, so whoever reads them must
    /// parse each one; each Min and Max pair is two separate strings.
    /// </summary>
    public string DiaPop_CountNormal = "3";
    public string DiaPop_CountSp = "1";

    public string DiaPop_RandTimeMin = "3";
    public string DiaPop_RandTimeMax = "5";
    public string DiaPop_LifeTimeMin = "3";
    public string DiaPop_LifeTimeMax = "5";

    #endregion

    #region =================挖掘界面相关=====//

    /// <summary>
    /// 挖掘，体力交易市场回复冷却时间，s
    /// </summary>
	public int ExcavateTimesRecoverCycle = 600;

    /// <summary>
    /// 挖掘，广告体力奖励
    /// </summary>
    public int AdBonusExcavateGameTimes = 3;
    /// <summary>
    /// 通过固定血量解锁,挖掘，交易市场学生积分level要求
    /// </summary>
    public int UnlockFunc_Character_Level = 18;
    /// <summary>
    /// 通过固定血量解锁,挖掘，交易考试院学生积分level要求
    /// </summary>
    public int UnlockFunc_ClassRoom_Level = 6;
    /// <summary>
    /// 挖掘，方块直接消除物品几率
    /// </summary>
    public int HandleBlockGetbonusPercent = 10;
    /// <summary>
    /// 挖掘，命中奖励数量区间
    /// </summary>
    public int BlockBonusMin = 1;
    public int BlockBonusMax = 1;




    #region Tool
    public float _ExcavateCreateCharProb = 0.5f;
    #endregion

    #endregion

    public int ExcavateHandleTimesReward = 5;

    public int SchoolMasterRewardDuration = 300;

    #region Tool


    public int _RewardKeyCount = 1;



    /// <summary>
    /// 砸方块，挖到两次宝箱后，获得物品和角色的区间[0]-[1]
    /// </summary>
    public int[] ExcavateBlockLv2Count;





    #endregion

}
