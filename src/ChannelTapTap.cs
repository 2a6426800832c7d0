using UnityEngine;

/// <summary>
/// The TapTap channel's store app. Open shows the game's page in it and reports whether it did, so the caller
/// can fall back to the web page.
/// </summary>
public class ChannelTapTap
{
    bool _IsTapTap;

    public void Init()
    {
        _IsTapTap = ChannelString.GetChannelID() == ChannelType.TapTap;
    }

    public bool Open()
    {
        // The app is reached through its Android bridge, which only a TapTap build on Android carries.
        if (!_IsTapTap || Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        Debug.LogWarning("ChannelTapTap: this build carries no TapTap bridge");
        return false;
    }
}
