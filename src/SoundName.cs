/// <summary>
/// The game's sounds; each name is the clip's file in Resources/Sounds.
/// </summary>
public enum SoundName
{
    bgm_start,
    bgm_level,
    bgm_educate,
    click,
    right,
    error,
    win_01,
    countdown_second,
    countdown_start,
    educate,
    educate_suc,
    educate_fail,
    Sound_GameExcavate_Click,
}
