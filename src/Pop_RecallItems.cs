/*
 * Lists collectable items in a recycled infinite list. Init registers empty render callbacks, and
 * each Open refreshes the controller's popup list and hands it to the list as its data.
 */
using ItemSystem;

public class Pop_RecallItems : PopWindowBase {
    public DynamicInfinityListRenderer _DynamicList;
    public Recall.RecallView _RecallView;
    public override void Init(PopWindowName Name) {
        base.Init(Name);
        _DynamicList.InitRendererList(delegate (DynamicInfinityItem a, object[] b)
        {
        }, delegate (DynamicInfinityItem a)
        {
        });
    }
    public override void Open() {
        base.Open();
        Singleton<CollectableItemsCtrl>.Instance.RefreshPopNeedList();
        var list = Singleton<CollectableItemsCtrl>.Instance._PopList;
        _DynamicList.SetDataProvider(list);
    }
}
