/*
 * Wraps the player's saved currencies and counters (learn points, hearts, stars, prepare points,
 * keys) and the offline-bonus timestamps. Reads and writes go through the PlayerData held by
 * LocalDataCtrl, and most changes broadcast an EventCentre event. At game start it waits for
 * server time sync and then shortens the patrol timer by the time spent away; later app resumes do
 * the same. Offline bonus follows an order: RecordOffLineTime stamps the leave time,
 * GetOfflineMinus and GetOffLineBonusValue size the reward, and GetOfflineBonus pays it and resets
 * the stamp to -1. GetAward and GetAwards send award configs to the matching Append or Add method
 * based on their type string.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerDataCtrl : BaseCtrl<PlayerDataCtrl>
{
    /// <summary>
    /// Each access reads through to LocalDataCtrl, so this controller never holds its own copy of
    /// the player data.
    /// </summary>
    public PlayerData _PlayerData
    {
        get
        {
            return LocalDataCtrl.Instance._PlayerData;
        }
    }

    public PlayState _PlayState
    {
        get
        {
            return LocalDataCtrl.Instance._PlayState;
        }
    }

    public string LearnPoint
    {
        get
        {
            return _PlayerData.learnPoint;
        }
    }

    protected override void Initialize()
    {

    }


    protected override void OnGameStart()
    {
        EventCentre.AddListener<OnAppPauseArgs>(GameEventType.OnAppPause, OnAppPause);

        // The coroutine key includes this instance's hash code, and the coroutine runs once per
        // game start.
        CoroutineManager.Instance.AddCoroutine(GetHashCode() + "WaitForTimeSync", WaitForTimeSync());
    }

    private IEnumerator WaitForTimeSync()
    {
        // Waits because ReleaseTimeByFocus returns early while server time is unsynced, so calling
        // it before sync would skip the deduction.
        yield return new WaitUntil(() => TimeHelp.Instance.IsServerTimeSynced); // 第一次开启同步服务器时间

        LocalDataCtrl.Instance._PlayerData.lastFocusResumeTimestamp = TimeHelp.NowTimeStampTicks;
        ReleaseTimeByFocus();
    }


    // 退频加速的逻辑
    private void OnAppPause(OnAppPauseArgs args)
    {
        // Only resuming (isPause false) triggers the deduction; pausing does nothing here.
        if (!args.isPause)
        {
            ReleaseTimeByFocus();
        }
    }

    //恢复焦点时按离开时间扣减剩余时间
    public void ReleaseTimeByFocus()
    {
        if (!TimeHelp.Instance.IsServerTimeSynced)
            return;

        // Clamped at 0, so an absence longer than the remaining patrol time sets it to 0 rather
        // than a negative value.
        _PlayerData._ClassCommitteePatrolTimeRemain = Mathf.Max(
            0,
            _PlayerData._ClassCommitteePatrolTimeRemain - _PlayerData.GetLeaveGameTime()
        );
    }


    /// <summary>
    /// Works on decimal strings through BigDecimal, so values can exceed the range of built-in
    /// numbers.
    /// </summary>
    public bool AppendLearnPoint(string appendValue, bool showMessage)
    {
        string calResult = BigDecimal.Add(LearnPoint, appendValue);

        // A negative result rejects the change and leaves learnPoint untouched, so a negative
        // appendValue acts as a spend that fails when funds are short.
        if (!BigDecimal.IsBiggerOrEqualThan(calResult, "0"))
            return false;

        // From one billion upward the fractional part is cut off by truncating at the dot, so
        // "1234567890.75" is stored as "1234567890"; smaller values keep their decimals.
        if (BigDecimal.IsBiggerOrEqualThan(calResult, "1000000000"))
        {
            int dotIndex = calResult.IndexOf('.');
            if (dotIndex != -1)
            {
                calResult = calResult.Substring(0, dotIndex);
            }
        }

        if (showMessage)
        {
            // The notice shows the appended amount in scientific form, not the new total.
            UIRoot.Instance.ShowMessageCenter(string.Format("[{0}] +{1}", Emoji.EmojiID.LearnPoint, BigDecimal.ToScientific(appendValue)));
        }

        _PlayerData.learnPoint = calResult;
        EventCentre.Broadcast(GameEventType.OnChangeLearnPoint, new OnChangeLearnPointArgs() { appendValue = appendValue });
        return true;
    }


    public int HeartPoint
    {
        get { return _PlayerData.heartPoint; }
    }

    public bool AppendHp(int valueChange, bool showNotice)
    {
        if (valueChange == 0)
        {
            return false;
        }


        // A negative valueChange is allowed here, and ChangeHp rejects it when the total would
        // drop below 0.
        if (ChangeHp(_PlayerData.heartPoint + valueChange))
        {
            if (showNotice)
            {
                // Only positive changes get a "+" prefix, because a negative number already prints
                // its own "-": 5 shows "+5" and -3 shows "-3".
                var signal = valueChange > 0 ? "+" : "";
                UIRoot.Instance.ShowMessageCenter(string.Format("[{0}] {1}{2}", Emoji.EmojiID.HeartPoint, signal, valueChange));
            }
            return true;
        }
        return false;
    }

    public bool AppendHp(int valueChange)
    {
        return AppendHp(valueChange, true);
    }

    public bool ReleaseHP(int valueChange, bool showNotice)
    {

        if (valueChange == 0)
        {
            return false;
        }

        // The new total must stay at 0 or above, so with 2 hearts a release of 3 returns false and
        // changes nothing.
        if (_PlayerData.heartPoint - valueChange >= 0)
        {
            if (ChangeHp(_PlayerData.heartPoint - valueChange))
            {
                if (showNotice)
                {
                    UIRoot.Instance.ShowMessageCenter(string.Format("[{0}] -{1}", Emoji.EmojiID.HeartPoint, valueChange));
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The only method that writes heartPoint: it rejects negatives, broadcasts, then saves, and
    /// both AppendHp and ReleaseHP depend on it.
    /// </summary>
    public bool ChangeHp(int newValue)
    {
        if (0 > newValue)
        {
            return false;
        }

        _PlayerData.heartPoint = newValue;
        EventCentre.Broadcast(GameEventType.OnChangeHP_NoArgs);
        SavePlayerData();
        return true;
    }

    public void AppendStarPoint(int appendValue)
    {
        ChangeStarPoint(appendValue, true, true);
    }

    public void AppendStarPoint(int appendValue, bool showMessage)
    {
        ChangeStarPoint(appendValue, true, showMessage);
    }

    /// <summary>
    /// With append true, a value of 0 returns without broadcasting or saving; with append false,
    /// the value replaces the total, even when it is 0.
    /// </summary>
    public void ChangeStarPoint(int value, bool append, bool ShowMessage)
    {
        if (append)
        {
            if (value == 0)
                return;
            _PlayerData.starPoint += value;
            if (ShowMessage)
            {
                UIRoot.Instance.ShowMessageCenter(string.Format("[{0}] +{1}", Emoji.EmojiID.StarPoint, value));
            }
        }
        else
        {
            _PlayerData.starPoint = value;
        }

        EventCentre.Broadcast(GameEventType.OnChangeStarPoint, new OnChangeStarPointArgs());
        SavePlayerData();
    }

    public int GetStar()
    {
        return _PlayerData.starPoint;
    }

    public bool ReleaseStarPoint(int release)
    {
        // Succeeds only when at least release stars remain; on success it broadcasts but does not
        // call SavePlayerData.
        if (_PlayerData.starPoint - release >= 0)
        {
            _PlayerData.starPoint -= release;
            EventCentre.Broadcast(GameEventType.OnChangeStarPoint, new OnChangeStarPointArgs());
            return true;
        }
        return false;
    }

    public void AppenPreparePoint(int value, bool showMessage = true)
    {
        ChangePreparePoint(value, true, showMessage);
    }

    /// <summary>
    /// Follows the same append/replace rules as ChangeStarPoint, but applies them to preparePoint.
    /// </summary>
    public void ChangePreparePoint(int value, bool append, bool ShowMessage)
    {
        if (append)
        {
            if (value == 0)
                return;

            _PlayerData.preparePoint += value;
            if (ShowMessage)
            {
                UIRoot.Instance.ShowMessageCenter(string.Format("[{0}] +{1}", Emoji.EmojiID.PreparePoint, value));
            }
        }
        else
        {
            _PlayerData.preparePoint = value;
        }

        EventCentre.Broadcast(GameEventType.PreparePointChanged_NoArgs);
        SavePlayerData();
    }

    //减少预备分
    public bool ReleasePreparePoint(int release)
    {
        if (_PlayerData.preparePoint - release >= 0)
        {
            _PlayerData.preparePoint -= release;
            EventCentre.Broadcast(GameEventType.PreparePointChanged_NoArgs);
            return true;
        }
        return false;
    }

    //获取预备分
    public int GetPreparePoint()
    {
        return _PlayerData.preparePoint;
    }

    public void SavePlayerData()
    {
        LocalDataManager.Save<PlayerData>(_PlayerData);
    }

    //获取最新的 离线效益 时长（秒）
    public float GetOutLineTimeSecond()
    {
        // A timestamp of 0 or below means no offline period has been recorded, since
        // GetOfflineBonus sets it to -1 after paying out.
        if (LocalDataCtrl.Instance._PlayerData.offLineBonusFrom_Timestamp <= 0)
        {
            return 0f;
        }

        var offLineSeconds = TimeHelp.NowTimeStampTicks - LocalDataCtrl.Instance._PlayerData.offLineBonusFrom_Timestamp;
        return offLineSeconds;
    }

    //判断离线收益是否达到上限
    public bool IsFullOutLineBonus()
    {
        if (!TimeHelp.Instance.IsServerTimeSynced)
            return false;

        // Converts to minutes by dividing by 60 and compares with the configured limit
        // LimitOutlineBonus.
        return this.GetOutLineTimeSecond() / 60f >= LocalConfigsCtrl.Instance._GameConfig.LimitOutlineBonus;
    }

    //检查离线效益
    public bool CheckOfflineBonus()
    {
        if (!TimeHelp.Instance.IsServerTimeSynced)
            return false;

        if (MonoSingleton<GuideSystem.GuideManager>.Instance.IsGuiding)
            return false;

        int offLineMinute;
        // Opens the offline-bonus popup only when at least one whole minute has passed.
        if (GetOfflineMinus(out offLineMinute))
        {
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_OffLineBonus>(PopWindowName.Pop_OffLineBonus).SetData(offLineMinute);

            return true;
        }
        return true;
    }

    public bool GetOfflineMinus(out int offLineMinu)
    {
        var secondMinus = PlayerDataCtrl.Instance.GetOutLineTimeSecond();
        // Truncates to an integer before dividing, so 150 becomes 2 minutes and 59 becomes 0,
        // which makes the method return false.
        offLineMinu = (int)secondMinus / 60;
        if (offLineMinu <= 0)
        {
            return false;
        }
        else
        {
            int max = LocalConfigsCtrl.Instance._GameConfig.LimitOutlineBonus;
            // Caps the minutes at LimitOutlineBonus; with a limit of 120, an absence of 500
            // minutes pays for 120.
            offLineMinu = Mathf.Min(offLineMinu, max);
            return true;
        }
    }

    public string GetOffLineBonusValue(int offLineMinu)
    {
        // Takes item 1001's last bonus value from ClassroomAbilityCtrl as the per-unit rate, which
        // is then multiplied by the offline minutes.
        string AvgBonusAddPerSecond = BigDecimal.SubFloat(Singleton<HangupGame.ClassroomAbilityCtrl>.Instance.GetItemBonusValue(1001).lastValue, 0, true);//整个反射流的效益
        string AvgBonusAddPerMinute = BigDecimal.Mul(offLineMinu.ToString(), AvgBonusAddPerSecond);//总的离线效益
        float haozhiAddBouns;
        Singleton<Character.CharacterCtrl>.Instance.GetCharacterBonus(1016, out haozhiAddBouns, 0f);//获得好知加成离线效益
        // Character 1016's bonus is a percentage: 20 gives a factor of 0.2, so a base of "600"
        // adds "120" for a total of "720".
        var haozhiBonusFactor = haozhiAddBouns * 0.01f;
        // Invariant culture keeps a dot as the decimal separator for BigDecimal, whatever the
        // device locale.
        string haozhiResult = BigDecimal.Mul(AvgBonusAddPerMinute, haozhiBonusFactor.ToString(System.Globalization.CultureInfo.InvariantCulture));//离线好知加成的量
        return BigDecimal.Add(AvgBonusAddPerMinute, haozhiResult);//总收益
    }

    public void GetOfflineBonus(string basicBonus, string bonusScale)
    {
        if (string.IsNullOrEmpty(basicBonus))
            return;

        string calResult = BigDecimal.Mul(basicBonus, bonusScale.ToString());

        PlayerDataCtrl.Instance.AppendLearnPoint(calResult, true);

        // Resetting to -1 makes GetOutLineTimeSecond return 0 until RecordOffLineTime stamps a new
        // leave time, which stops the same absence from being paid twice.
        LocalDataCtrl.Instance._PlayerData.offLineBonusFrom_Timestamp = -1;

        EventCentre.Broadcast(GameEventType.OnGetOffLineBonus, new OnGetOffLineBonusArgs());
    }


    /// <summary>
    /// 调用时记录下当前的时间，用于计算离线效益。
    /// </summary>
    public void RecordOffLineTime()
    {
        // Without synced server time nothing is stamped, so the previous offline stamp stays in
        // place.
        if (TimeHelp.Instance.IsServerTimeSynced)
        {
            LocalDataCtrl.Instance._PlayerData.offLineBonusFrom_Timestamp = TimeHelp.NowTimeStampTicks;
            LocalDataCtrl.Instance._PlayerData.lastFocusLoseTimestamp = TimeHelp.NowTimeStampTicks;
            SavePlayerData();
        }
        else
        {
            Debug.Log("Please Sync ServerTime");
        }
    }

    public int GetKeyCount()
    {
        // A stored negative count is read as 0.
        return Mathf.Max(0, _PlayerData.keyConut);
    }
    public bool ReleaseKey(int releaseCount = 1, bool ShowMessage = true)
    {
        int oldvalue = GetKeyCount();
        // Fails when there are no keys or too few: with 2 keys, releasing 3 returns false and
        // changes nothing.
        if (oldvalue <= 0 || oldvalue < releaseCount)
        {
            return false;
        }

        _PlayerData.keyConut -= releaseCount;

        if (ShowMessage)
        {
            UIRoot.Instance.ShowMessageCenter(string.Format("[{0}] -{1}",Emoji.EmojiID.Key,releaseCount));
        }
        EventCentre.Broadcast(GameEventType.OnKeyCountChanged, new OnKeyCountChangedArgs(oldvalue, _PlayerData.keyConut));
        return true;
    }

    public void AddKey(int appendCount = 1,bool ShowMessage = true)
    {
        int oldvalue = _PlayerData.keyConut;
        // Adds to the clamped count, so a stored -3 plus 2 becomes 2, while the event still
        // reports the raw -3 as the old value.
        _PlayerData.keyConut = GetKeyCount() + appendCount;
        if (ShowMessage)
        {
            UIRoot.Instance.ShowMessageCenter(string.Format("[{0}] +{1}", Emoji.EmojiID.Key, appendCount));
        }
        EventCentre.Broadcast(GameEventType.OnKeyCountChanged, new OnKeyCountChangedArgs(oldvalue, _PlayerData.keyConut));
    }

    /// <summary>
    /// Returns true when at least one config is applied, not only when all are, and joins each
    /// applied award's notice with two spaces into a single message.
    /// </summary>
    public bool GetAwards<T>(params T[] configs)
        where T : IAwardConfig
    {
        bool allSuc = false;
        bool oneSuc;
        string message = string.Empty;
        foreach (var config in configs)
        {
            oneSuc = GetAward<T>(config);
            allSuc |= oneSuc;
            if (oneSuc)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    message += "  ";
                }

                message += "[" + config.GetAwardType() + "] +" + config.GetAwardValue();
            }
        }

        if (allSuc)
            UIRoot.Instance.ShowMessageCenter(message);

        return allSuc;
    }

    public bool GetAward<T>(T config)
        where T : IAwardConfig
    {
        string awardValue = config.GetAwardValue();
        // An empty value or the exact string "0" counts as no award; any other text, such as
        // "0.0", goes on to the type switch.
        if (string.IsNullOrEmpty(awardValue) || awardValue == "0")
        {
            return false;
        }

        switch (config.GetAwardType())
        {
            case "Key":
                this.AddKey(awardValue.ToInt(), false);
                break;
            case "StarPoint":
                this.AppendStarPoint(awardValue.ToInt(), false);
                break;
            // Learn points keep the raw string so that large decimal values pass through
            // unchanged, while the other types are converted with ToInt.
            case "LearnPoint":
                this.AppendLearnPoint(awardValue, false);
                break;
            case "PreparePoint":
                this.AppenPreparePoint(awardValue.ToInt(), false);
                break;
            // An unknown award type applies nothing and returns false, so GetAwards leaves it out
            // of the message.
            default:
                return false;
        }

        return true;

    }
}
