/*
 * Shows a teacher's lesson-preparation popup and starts preparation when its button is pressed.
 * SetData must be called before the button is used, because StartPrepareLesson reads the teacher
 * id from the config that SetData stores.
 */
using UnityEngine.UI;

public class Pop_PrepareLessons : PopWindowBase {
    public Text _Topic;
    public Text _Topic_Level;
    public Text _Info;
    public UIButton _Button;
    Teacher.TeacherCharacterConfig _Config;
    Teacher.TeacherCharacterData _Data;

    public override void Open() {
        base.Open();
    }

    /// <summary>
    /// 开始前设置数据（只有老师课程）
    /// </summary>
    /// <param name="data"></param>
    public void SetData(Teacher.TeacherCharacterConfig config , Teacher.TeacherCharacterData data) {
        _Config = config;
        _Data = data;
        _Topic.text = config.Name + "老师";
        _Topic_Level.text = string.Format("{0}级",data.Lv);
        string id = _Config.ID;
        // The info text fills the three-slot format with the teacher name, the formatted
        // preparation time and the current preparation bonus count, in that order.
        int timeNeed = Singleton<Teacher.TeacherCharacterCtrl>.Instance.GetPrepareTimeNeedTotal(id, true);
        int currPrepareArr = Singleton<Teacher.TeacherCharacterCtrl>.Instance.GetCurrentPrepareBonusCount(id);
        string str = string.Format(ExtendMethod.ToLanguage("UI_PopPrepareLesson_Content_Format3"), config.Name, ExtendMethod.Second2String_Ch2(timeNeed), currPrepareArr);
        _Info.text = str;
    }
    protected override void OnEnable() {
        base.OnEnable();
        _Button.onClick.AddListener(StartPrepareLesson);
    }

    protected override void OnDisable() {
        base.OnDisable();
        _Button.onClick.RemoveListener(StartPrepareLesson);
    }

    void StartPrepareLesson() {
        Singleton<Teacher.TeacherCharacterCtrl>.Instance.StartPrepare(_Config.ID, true, true);
        // The play state is saved before the popup closes, so the started preparation is
        // persisted.
        Singleton<LocalDataCtrl>.Instance.SavePlayState();
        Close();
    }
}
