/*
 * Teacher office window. Init wires the back, teacher list, collection and help buttons and
 * listens for guide completion. Open refreshes the collection progress and the result and item
 * bars, and starts the office guide for a new player. While the window is enabled it is subscribed
 * to the per-second event. Update polls for presses on preparation bulbs, so the player can pick
 * up a bulb group by holding over it.
 */
using Character;
using Excavate;
using ItemSystem;
using ItemSystem.Drink;
using Teacher;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Window_TeacherOffice : WindowBase
{
    public Excavate.ExcavateResultDelayShow _ResultShow;
    public DrinkItemsCreator _ItemBar;
    public UIButton _BackHangUp;
    public Transform _ClassroomBookFullNotice;
    public UIButton _TeacherList;

    public UIButton _Collection;
    public Transform _CollectionRender;
    public UIButton _Help;
    public Text _ItemsCollectionProgress;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        _BackHangUp.onClick.AddListener(BackHangUpGame);
        _TeacherList.onClick.AddListener(OpenTeacherList);

        _Collection.onClick.AddListener(OpenCollection);
        _Help.onClick.AddListener(PopOfficeHelp);
        EventCentre.AddListener<GuideCompleteAllArgs>(GameEventType.GuideCompleteAll, OnGuideCompleteAll);
    }

    public override void Open()
    {
        base.Open();
        UpdateItemCollectionProgress();
        _ResultShow.OnOpen();
        _ItemBar.OnOpen();
        CheckGuide();
    }

    void OnGuideCompleteAll(GuideCompleteAllArgs args)
    {
        if (args._GuideID == GuideSystem.GuideGroupID.TeacherOffice)
        {
            // The rate-us popup opens only after the office guide itself has completed.
            var rateUs = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_RateUs>(PopWindowName.Pop_RateUs);
        }
    }

    void CheckGuide()
    {
        // A total teacher level of 1 or less counts as a new player, who gets the office guide on
        // every open while that holds.
        if (TeacherCharacterCtrl.Instance.GetTotalLv() <= 1)
        {
            MonoSingleton<GuideSystem.GuideManager>.Instance.StartGuide(GuideSystem.GuideGroupID.TeacherOffice);
        }
    }

    public override void Close()
    {
        base.Close();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        FullBookNoticeUpdate();
        // The subscription follows enable and disable, so enabling the window again does not add a
        // second handler.
        EventCentre.AddListener(GameEventType.PerSecond_NoArgs, Persecond);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, Persecond);
    }

    void Persecond()
    {
        FullBookNoticeUpdate();
    }

    void FullBookNoticeUpdate()
    {
    }

    public void PopOfficeHelp()
    {
        var help = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_OfficeHelp>(PopWindowName.Pop_OfficeHelp);
    }

    public void OpenTeacherList()
    {
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_TeacherList>(PopWindowName.Pop_TeacherList);
    }

    public void BackHangUpGame()
    {
        // Both the close and the switch to the hang-up view happen inside the transition callback.
        UIRoot.Instance.ShowTransition(() =>
        {
            Close();
            MonoSingleton<GameViewManager>.Instance.OpenWindow<GameView_HangUp>(GameViewName.GameView_HangUp);
        });
    }

    public void OpenCollection()
    {
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_RecallItems>(PopWindowName.Pop_RecallItems);
    }

    void UdpatePickBulbs()
    {
        // Input.GetMouseButton reports the button as held, so this runs every frame while it is
        // down. Only the first UI hit that has a PreparePointBulb on itself or a parent picks up
        // its group; the break stops further picks that frame.
        if (Input.GetMouseButton(0))
        {
            var r = UIRoot.Instance.MousePointCheck_UGUI();
            for (int i = 0, imax = r.Count; i < imax; i++)
            {
                var g = r[i].gameObject.transform.GetComponentInParent<PreparePointBulb>();
                if (null != g)
                {
                    g._Group.PlayerPickUpGroup();
                    break;
                }
            }
        }
    }

    protected virtual void Update()
    {
        UdpatePickBulbs();
    }

    void UpdateItemCollectionProgress()
    {
        // Counts every entry in _PopList and those fully collected. The text turns red while
        // incomplete, e.g. 3 of 10 gives "<Color=red>3</Color>/10". An empty list gives a plain
        // "0/0", since 0 >= 0.
        var allItemsArr = CollectableItemsCtrl.Instance._PopList;
        var all = 0;
        var have = 0;
        foreach (var item in allItemsArr)
        {
            all++;

            if (CollectableItemsCtrl.Instance.IsFullCollection(item.ID))
            {
                have++;
            }
        }
        if (have >= all)
        {
            _ItemsCollectionProgress.text = string.Format("{0}/{1}", have, all);
        }
        else
        {
            _ItemsCollectionProgress.text = string.Format("<Color=red>{0}</Color>/{1}", have, all);
        }
    }
}
