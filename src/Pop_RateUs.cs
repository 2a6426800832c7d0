/// <summary>
/// Runs a rate-us popup with two pages switched by index: Open shows page 0, and the complain
/// button switches to page 1. All button handlers are wired once in Init. Complain, rate and close
/// each broadcast which choice was made, and rate also opens the channel's rating link. Submitting
/// a complaint closes the popup with a thank-you message but broadcasts nothing.
/// </summary>
public class Pop_RateUs : PopWindowBase {

    public DisplayChildSwitchTool _DiffPage;
    public UIButton _Complain;
    public UIButton _ComplainSubmit;
    public UIButton _Rate;
    public UIButton _Close;

    public override void Init(PopWindowName Name) {
        base.Init(Name);
        _Complain.onClick.AddListener(() => {
            Complain();
            EventCentre.Broadcast<OnChooseRateUsButtonArgs>(GameEventType.OnChooseRateUsButton, new OnChooseRateUsButtonArgs(OnChooseRateUsButtonType.Complain));
        }
            );
        _ComplainSubmit.onClick.AddListener(() => {
            CloseSelf();
            UIRoot.Instance.ShowMessageCenter("反馈已收到，感谢您!");
        }
            );
        _Rate.onClick.AddListener(() => {
            CloseSelf();
            UrlHelper.OpenURL(LinkType.Channel_RateUs);
            EventCentre.Broadcast<OnChooseRateUsButtonArgs>(GameEventType.OnChooseRateUsButton, new OnChooseRateUsButtonArgs(OnChooseRateUsButtonType.Rate));

        }
            );
        _Close.onClick.AddListener(() => {
            CloseSelf();
            EventCentre.Broadcast<OnChooseRateUsButtonArgs>(GameEventType.OnChooseRateUsButton, new OnChooseRateUsButtonArgs(OnChooseRateUsButtonType.Close));
        }
            );
    }

    public override void Open() {
        base.Open();
        _DiffPage.Display(0);
    }

    void Complain() {
        _DiffPage.Display(1);
    }

}
