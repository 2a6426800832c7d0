/*
 * Mission reward pop-up offering to double the bonus through a rewarded ad. _IsDouble tells
 * whether the ad was completed, and closing always reopens the mission pop-up.
 */
using DailyMission;
using UnityEngine;
using UnityEngine.UI;

public class Pop_MissionBonusDouble : PopWindowBase
{
    public UIButton _BtnDouble;
    public MissionRectRender_Bonus _MissionRect;
    public Text _Topic;
    public string _MessageAD_ID;

    public bool _IsDouble { get; private set; } = false;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _Topic.text = ExtendMethod.ToLanguage("Mission.1001");
    }

    public override void Open()
    {
        base.Open();
        // Cleared on each Open, so it is true only if the ad finished during this opening.
        _IsDouble = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        _BtnDouble.onClick.AddListener(OnClickDouble);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _BtnDouble.onClick.RemoveListener(OnClickDouble);
    }

    private void OnClickDouble()
    {
        // The analytics ID is the fixed prefix joined with _MessageAD_ID by the "{0}{1}" format.
        Singleton<AdPlayManager>.Instance.PlayReward(()=>{
            _IsDouble = true;
            Close();
        }, new PlayRewardArgs()
        {
            _EventValueID_Format = "{0}{1}",
            _EventValueID_FormatValue = new string[]{ "GA.1001.EventValue.1013" , _MessageAD_ID }
        });
    }

    protected override void OnClose()
    {
        base.OnClose();
        // After the mission pop-up is reopened, the ad ID is cleared, so it must be set again
        // before each opening.
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Mission>(PopWindowName.Pop_Mission);
        // 生成后续弹窗
        _MessageAD_ID = "";
    }
}
