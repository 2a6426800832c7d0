/// <summary>
/// The full-screen windows; each name is also the name of its prefab in the prefabs bundle.
/// </summary>
public enum WindowName
{
    Window_Start,
    Window_ChooseLevel,
    Window_HangUp,
    Window_TeacherOffice,
}
