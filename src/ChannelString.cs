using System;

/// <summary>
/// The build's channel, from the setting GAME_CHANNEL (a ChannelType name, case ignored). Unset or
/// unknown means TapTap.
/// </summary>
public static class ChannelString
{
    public const ChannelType DefaultChannel = ChannelType.TapTap;

    public static ChannelType GetChannelID()
    {
        string setting = Environment.GetEnvironmentVariable("GAME_CHANNEL");
        if (Enum.TryParse(setting, true, out ChannelType channel) && Enum.IsDefined(typeof(ChannelType), channel))
        {
            return channel;
        }
        return DefaultChannel;
    }
}
