/*
 * Help pop-up that fills each child of _HelpParent once, at Init, with the professional icon and
 * the item level limit for one professional level.
 */
using UnityEngine;
using UnityEngine.UI;
using Teacher.Professional;
using Teacher;

public class Pop_OfficeHelp : PopWindowBase
{
    public Transform _HelpParent;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);

        for (int i = 0; i < _HelpParent.transform.childCount; i++)
        {
            Transform trans = _HelpParent.transform.GetChild(i);

            trans.transform.Find("ProfessionalIcon").GetComponent<DisplayChildSwitchTool>().Display(i);
            var lv = trans.transform.Find("Lv").GetComponent<Text>();
            // Child index i serves both as the icon index and as the professional level key, e.g.
            // the third child reads level "2".
            TeacherProfConfig conf = Singleton<TeacherProfessionalCtrl>.Instance.GetPfcByPLv(i.ToString());
            lv.text = "Lv." + conf.PLimitItemLevel;
        }
    }
}
