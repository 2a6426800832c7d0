/*
 * Pop-up whose button closes it, jumps to the level-selection page for the stored unlock value,
 * and then closes the teacher office window.
 */
using UnityEngine.UI;

public class Pop_GotoLvCheck : PopWindowBase
{
    public int _UnlockValue { get; set; }
    public UIButton _GotoUnlock;

    protected override void OnEnable()
    {
        base.OnEnable();
        _GotoUnlock.onClick.AddListener(OnClickYes);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _GotoUnlock.onClick.RemoveListener(OnClickYes);
    }

    private void OnClickYes()
    {
        Close();
        // The page number is the unlock value plus 1000, e.g. 5 gives 1005.
        Window_ChooseLevel.JumpToPage(_UnlockValue + 1000, () =>
        {
            WindowManager.Instance.GetWindow<Window_TeacherOffice>(WindowName.Window_TeacherOffice).Close();
        });
    }
}
