/*
 * Daily sign-in popup. Open picks the signed or unsigned style and RefreshUI marks each day slot
 * as got or today, remembering today's slot and bonus config. A normal or ad-rewarded sign goes
 * through TrySign; on success the slot is marked got and a coroutine grants the bonus, may unlock
 * a character, waits one second, saves sign data and closes.
 */
using Character;
using Newtonsoft.Json;
using Sign;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// 奖励弹出窗口
/// </summary>
public class Pop_Sign : PopWindowBase
{
    public UIButton btnSign;
    public UIButton btnDoubleSign;
    public SignRect[] _SignRects;
    public DisplayChildSwitchTool _Styles;
    public Text _HasSignText;

    /// <summary>
    /// True only for the ad-rewarded sign; passed to GetSignBonus by SignGetBonusSchedule.
    /// </summary>
    private bool isDouble;
    private SignRect _Today;
    private SignBonusConfig _TodayBonusConfig;

    /// <summary>
    /// 窗口初始化
    /// </summary>
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);

        btnSign.onClick.AddListener(NormalSign);
        btnDoubleSign.onClick.AddListener(AdSign);
        _HasSignText.text = "Sign.1001".ToLanguage();
    }

    public override void Open()
    {
        base.Open();

        if (Singleton<SignCtrl>.Instance.HasSign())
        {
            _Styles.Display(1);
        }
        else
        {
            _Styles.Display(0);
        }

        // Reset on each open so an earlier ad sign does not carry over.
        isDouble = false;
        RefreshUI();
    }

    protected override void OnClose()
    {
        base.OnClose();

        _Today = null;
    }

    private void NormalSign()
    {
        TrySign();
        EventCentre.Broadcast(GameEventType.OnSignSuc, new OnSignSucArgs() { continuesDay = Singleton<SignCtrl>.Instance.GetCurSignWeek(), isAdBonus = false });
    }

    private void AdSign()
    {
        Singleton<AdPlayManager>.Instance.PlayReward(() =>
        {
            // Set before TrySign because the bonus coroutine reads it.
            isDouble = true;
            TrySign();
            EventCentre.Broadcast(GameEventType.OnSignSuc, new OnSignSucArgs() { continuesDay = Singleton<SignCtrl>.Instance.GetCurSignWeek(), isAdBonus = true });
        }, new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1012" });
    }

    private void TrySign()
    {
        if (Singleton<SignCtrl>.Instance.TrySign())
        {
            AfterSignSuc();
        }
        else
        {
            // When SignCtrl refuses the sign, the popup closes at once with no bonus.
            CloseImmediate();
        }
    }

    public void AfterSignSuc()
    {
        RefreshUIOnSign();

        CoroutineManager.Instance.AddCoroutine("Pop_Sign", SignGetBonusSchedule());
    }

    /// <summary>
    /// 签到领取奖励
    /// </summary>
    private IEnumerator SignGetBonusSchedule()
    {
        Singleton<SignCtrl>.Instance.GetSignBonus(isDouble, _TodayBonusConfig.Day.ToInt());

        //解锁角色
        bool unlockCharFlag = false;
        // An empty or "0" character ID means this day has no character reward.
        if (!string.IsNullOrEmpty(_TodayBonusConfig.BonusCharacterID) &&
            (_TodayBonusConfig.BonusCharacterID != "0") &&
            Singleton<CharacterCtrl>.Instance.UnlockCharacter(_TodayBonusConfig.BonusCharacterID, false))
        {
            unlockCharFlag = true;
        }

        // The unlock message is shown only after this one-second delay.
        yield return new WaitForSeconds(1.0f);

        if (unlockCharFlag)
        {
            Singleton<CharacterCtrl>.Instance.UnlockCharacterMessage(_TodayBonusConfig.BonusCharacterID);
        }

        Singleton<LocalDataCtrl>.Instance.SaveSign();
        Close();
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    private void RefreshUI()
    {
        int curWeek = Singleton<SignCtrl>.Instance.GetCurSignWeek();
        _Today = _SignRects[0];
        for (int i = 0, iMax = _SignRects.Length; i < iMax; i++)
        {
            SignRect signRect = _SignRects[i];

            // Slots are one-based weeks: with curWeek 3, slots 0-2 are got and slot 3 (week 4) is
            // today. If curWeek reaches the slot count, no slot is today, so _Today stays the
            // first slot and _TodayBonusConfig keeps whatever it held before.
            int week = i + 1;
            SignBonusConfig config = Singleton<SignCtrl>.Instance.signBonusConfig.GetConfigByWeek(week);
            bool isGot = i < curWeek;
            bool isToday = week == curWeek + 1;

            signRect.SetStyle(config, isToday, isGot);
            if (isToday)
            {
                _Today = signRect;
                _TodayBonusConfig = config;
            }
        }
    }

    /// <summary>
    /// 刷新UI-签到多一天时
    /// </summary>
    private void RefreshUIOnSign()
    {
        _Today.SetGot(true);
        _Today.SetFocus(false);
    }
}
