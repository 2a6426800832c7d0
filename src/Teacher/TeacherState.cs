/*
 * Saved state for teacher characters plus a shared time-machine cooldown. Characters live in a
 * dictionary keyed by ID, which is flattened into _List before Unity serializes and rebuilt after
 * it deserializes. Each character has a level, where -1 means locked, level-up timestamps, and a
 * prepare cycle. Prepare starts the in-progress info, CompleteCurrentPrepare moves it into the
 * stored list, and the stored bonuses and bulbs are summed and then cleared once claimed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Teacher
{
  [System.Serializable]
  public class TeacherState : UnityEngine.ISerializationCallbackReceiver
  {
    /// <summary>
    /// 人物状态数据
    /// </summary>
    public Dictionary<string, TeacherCharacterData> _Dic;

    [SerializeField]
    List<TeacherCharacterData> _List;

    /// <summary>
    /// 时光机技能 冷却完成的时间点,用于计时,购买道具则修改这个值
    /// </summary>
    public int TimeMachineSkillFinishCDStamp;

    public TeacherState()
    {
      // Both collections start empty, so a new state works without any deserialization.
      _Dic = new Dictionary<string, TeacherCharacterData>();
      _List = new List<TeacherCharacterData>();
    }

    public void OnAfterDeserialize()
    {
      Utility_DicSerializ<TeacherCharacterData, string>.List2Dic(_List, out _Dic,
        (TeacherCharacterData x) => { return x.ID; });
    }

    public void OnBeforeSerialize()
    {
      Utility_DicSerializ<TeacherCharacterData, string>.Dic2List(_Dic, out _List);
    }

    /// <summary>
    /// 检查时机器技能cd完成
    /// </summary>
    /// <param name="remainCD">当前剩余cd时间</param>
    /// <returns>cd是否已经完成了</returns>
    public bool CheckTimeMachineCDFinish(out int remainCD)
    {
      // A stamp of 0 means the cooldown was never started; the first check sets it to now, which
      // gives a remaining time of 0 and reports the cooldown as finished.
      if (this.TimeMachineSkillFinishCDStamp == 0)
      {
        //如果都没有计时
        //则开始计时
        this.TimeMachineSkillFinishCDStamp = TimeHelp.NowTimeStampTicks;
      }

      int fullTimeCD = Singleton<TeacherCharacterCtrl>.Instance.GetTimeMachineCDTotal();

      // The remaining time is the finish stamp minus now, never below 0.
      remainCD = Mathf.Max(0, this.TimeMachineSkillFinishCDStamp - TimeHelp.NowTimeStampTicks);
      // A stamp more than one full cooldown ahead is pulled back. For example, with finish 1000,
      // now 400 and a full cooldown of 300, the remaining 600 is capped at 300 and the stamp
      // becomes 700.
      if (remainCD > fullTimeCD)
      {
        remainCD = fullTimeCD;
        this.TimeMachineSkillFinishCDStamp = TimeHelp.NowTimeStampTicks + fullTimeCD;
      }

      return remainCD <= 0;
    }
  }

  [Serializable]
  public class TeacherCharacterData
  {
    public string ID;

    public int Lv;
    public int LastLevelUpTimestamp;
    public int ReleaseLevelUpTime;

    public TeacherPrepareInfo HandingPrepareInfos = new TeacherPrepareInfo();

    /// <summary>
    /// 存储的待领取的加成数值
    /// </summary>
    public List<TeacherPrepareInfo> StorePrepareInfos = new List<TeacherPrepareInfo>();

    /// <summary>
    /// 是否解锁
    /// </summary>
    public bool IsUnlock
    {
      // Level -1 is locked; level 0 already counts as unlocked.
      get { return Lv >= 0; }
    }

    public TeacherCharacterData(string id)
    {
      this.ID = id;
      // Characters created with only an ID start locked.
      this.Lv = -1;
    }

    public TeacherCharacterData(string id, int lv) : this(id)
    {
      this.Lv = lv;
    }

    /// <summary>
    /// 使用灯泡领取的奖励
    /// </summary>
    public void LevelUp()
    {
      this.Lv++;
      // A level-up restarts the level-up timing from now and clears the accumulated release time.
      this.LastLevelUpTimestamp = TimeHelp.NowTimeStampTicks;
      this.ReleaseLevelUpTime = 0;
    }

    /// <summary>
    /// 类似举杆,开始加成集气
    /// </summary>
    public void Prepare()
    {
      if (!IsUnlock)
        return;
      // Locked characters and level 0 characters cannot start preparing.
      if (this.Lv <= 0)
        return;
      //开始预备
      var con = Singleton<TeacherCharacterCtrl>.Instance._Config
        .CharacterDic.TryGetDicValue(ID);
      var levelUpdata = con.FindLevelUpData(this.Lv);

      TeacherPrepareInfo info = new TeacherPrepareInfo();
      info.IsPreparing = true;
      info.BonusValue = levelUpdata.TotalBulbBonusValue.ToInt(0);
      info.BulbCount = levelUpdata.BulbCount.ToInt(1);
      // A new info replaces the in-progress one, including one still preparing, without storing
      // it.
      this.HandingPrepareInfos = info;

      this.HandingPrepareInfos.StartTimeStamp = TimeHelp.NowTimeStampTicks;
    }

    public int GetStoreAllBonus()
    {
      var bonus = 0;
      // Sums over the stored infos; an empty list gives 0.
      foreach (TeacherPrepareInfo prepare in this.StorePrepareInfos)
      {
        bonus += prepare.BonusValue;
      }

      return bonus;
    }

    public int GetStoreBulbsCount()
    {
      var count = 0;
      foreach (TeacherPrepareInfo prepare in this.StorePrepareInfos)
      {
        count += prepare.BulbCount;
      }

      return count;
    }

    public void SetStoreBonusGeted()
    {
      this.StorePrepareInfos.Clear();
    }

    /// <summary>
    /// 点击表情包 的唤醒 清除时间
    /// </summary>
    public void ClearLvupCd()
    {
      // A zero timestamp makes the last level-up count as long ago.
      this.LastLevelUpTimestamp = 0;
    }

    /// <summary>
    /// 是否有保存的预备奖励可领取
    /// </summary>
    /// <returns></returns>
    public bool HasStorePrepareBonus()
    {
      return this.StorePrepareInfos.Count > 0;
    }

    /// <summary>
    /// 完成当前进行中的预备
    /// </summary>
    /// <returns>是否有任务完成</returns>
    public bool CompleteCurrentPrepare()
    {
      // This is null after a completion until Prepare runs again.
      if (this.HandingPrepareInfos == null)
        return false;

      if (!this.HandingPrepareInfos.IsPreparing)
        return false;

      HandingPrepareInfos.IsPreparing = false;
      // The same object moves into the stored list, and the in-progress slot is then cleared.
      this.StorePrepareInfos.Add(HandingPrepareInfos);
      this.HandingPrepareInfos = null;

      return true;
    }
  }

  /// <summary>
  /// One prepare cycle: while IsPreparing is true it is the character's in-progress info, and after
  /// completion it waits in the stored list until it is claimed.
  /// </summary>
  [System.Serializable]
  public class TeacherPrepareInfo
  {
    /// <summary>
    /// 是否正在预备(为了读取设计的太复杂了，简单搞一下)
    /// </summary>
    public bool IsPreparing;

    /// <summary>
    /// 预备的总加成
    /// </summary>
    public int BonusValue;

    /// <summary>
    /// 预备的总个数
    /// </summary>
    public int BulbCount;

    /// <summary>
    /// 预备开始的时间
    /// </summary>
    public int StartTimeStamp;

    /// <summary>
    /// 当前预备释放的总时间(可能中间回去过,需要延时)
    /// </summary>
    public int CurPrepareReleaseTime;
  }
}
