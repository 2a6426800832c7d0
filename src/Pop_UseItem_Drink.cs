/*
 * Drink item popup: Setdata must run before it is used, caching a simulated use result and filling
 * the title and a description naming the teacher with the largest preparing time. The use button
 * then consumes the item only if that cached simulation succeeded, otherwise it shows a failure
 * message.
 */
using Character;
using ItemSystem;
using Teacher;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// 牛奶说明窗口
/// </summary>
public class Pop_UseItem_Drink : PopWindowBase
{
    public UIButton _UseItem;
    public Text _Topic;
    public Text _Content;
    private ItemUseResult _UseSimulateResult;


    public string ID { get; set; }

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);

        _UseItem.onClick.AddListener(OnClickButton);
    }

    public void Setdata(string ID)
    {
        this.ID = ID;
        // The true flag makes this a trial run whose result is kept; the real use happens later
        // with false.
        _UseSimulateResult = Singleton<UseableItemsCtrl>.Instance.TryUseItem(ID, true);

        string teacherID;
        Singleton<TeacherCharacterCtrl>.Instance.GetPreparingTimeLargest(out teacherID);
        TeacherCharacterConfig teacherCharConfig = Singleton<TeacherCharacterCtrl>.Instance.FindConfig(teacherID);
        string teacherName;
        if (teacherCharConfig == null)
        {
            // Shown when no teacher config is found for the returned ID.
            teacherName = "没有";
        }
        else
        {
            teacherName = teacherCharConfig.Name;
        }
        UseableItemsConfig itemConfig = Singleton<UseableItemsCtrl>.Instance.FindConfig(ID);
        _Topic.text = itemConfig.ItemName.ToLanguage();
        Singleton<UseableItemsCtrl>.Instance.GetDrinkItemRelaseTime(ID);
        // UseIntroduce is a format string whose {0} receives the localized teacher name.
        _Content.text = string.Format(itemConfig.UseIntroduce, teacherName.ToLanguage());
    }

    void OnClickButton()
    {
        if (_UseSimulateResult == ItemUseResult.Suc)
        {
            UseItem();
            Close();
            return;
        }

        UIRoot.Instance.ShowMessageCenter("Msg_UseItemDrink_Fail".ToLanguage());
    }

    void UseItem()
    {
        Singleton<UseableItemsCtrl>.Instance.TryUseItem(ID, false);
    }
}
