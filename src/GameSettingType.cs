/// <summary>
/// Keys of the player's settings kept in GameSettings.
/// </summary>
public enum GameSettingType
{
    OpenSound,
    SplashProb,
}
