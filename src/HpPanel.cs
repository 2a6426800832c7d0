/*
 * Shows current HP and a countdown to the next +1, refreshing every second and on each HP change,
 * and grants the HP that elapsed recovery cycles have earned. While HP is at or above max, it
 * keeps resetting the recovery stamp to now, so recovery timing starts fresh once HP drops.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpPanel : DataPannel<HpPanel>
{
    public Text txtHeartPoint;
    public Text txtRecoverTime;
    public UIButton PlusHP;

    protected override void OnAwake()
    {
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        PlusHP.onClick.AddListener(OnClickPlusHP);

        EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateHeartPoint);
        EventCentre.AddListener(GameEventType.OnChangeHP_NoArgs, UpdateHeartPoint);
        // Draws at once, so the panel doesn't wait for the next per-second event.
        UpdateHeartPoint();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        PlusHP.onClick.RemoveListener(OnClickPlusHP);

        EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateHeartPoint);
        EventCentre.RemoveListener(GameEventType.OnChangeHP_NoArgs, UpdateHeartPoint);
    }

    void OnClickPlusHP()
    {
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AwardByAds_HP>(PopWindowName.Pop_AwardByAds_HP);
        
    }

    public void UpdateHeartPoint()
    {
        var cur = HPHelper.GetHP();
        var max = HPHelper.GetMaxHP();
        var cycle = HPHelper.GetRecoverCycle();

        txtHeartPoint.text = cur.ToString();

        if (cur >= max)
        {
            txtRecoverTime.text = "";

            HPHelper.SetRecoverTimeStampFromCycle(0);
            return;
        }

        var passed = HPHelper.GetRecoverTimeStampPassBy();
        //将已流逝的时间转为刷新周期
        var mod = passed % cycle; //当前周期流逝的Tick(秒，时间戳)
        // Example: cycle 300 and 700 ticks passed give mod 100 and nextTime 200, shown as
        // "03:20后+1", plus addHp 2.
        var nextTime = cycle - mod; //下个周期所需时间Tick(秒，时间戳)
        var addHp = passed / cycle; //整个流逝时间内可刷新的HP

        //格式化时间显示
        var next = Mathf.Max(0, nextTime);
        txtRecoverTime.text = $"{(next / 60).ToString().PadLeft(2, '0')}:{(next % 60).ToString().PadLeft(2, '0')}后+1";
        

        if (addHp > 0 && cur < max)
        {
            //当流逝时间可刷新的HP,超过了上限 或 后期血量上限改变时，取 可计算的恢复HP
            var lostHp = Mathf.Max(0, addHp + cur - max);
            // Only the HP that fits below max is added, e.g. cur 9, max 10 and addHp 2 give lostHp
            // 1 and appendHp 1.
            var appendHp = addHp - lostHp;

            if (appendHp > 0)
            {
                //Mod已流逝刷新部分，取 当前周期已恢复的Tick
                HPHelper.SetRecoverTimeStampFromCycle(mod);
                // The stamp is moved to now minus mod before HP is added, so the partial cycle
                // carries over and the same cycles aren't counted again next second.
                Singleton<PlayerDataCtrl>.Instance.AppendHp(appendHp);
            }
        }
    }
}
