using System;
using UnityEngine;

/// <summary>
/// The addresses the game talks to: the game server (the setting GAME_SERVER_URL, by default a
/// server on this machine) and the store and promotion links of the build's channel.
/// </summary>
public class UrlManager : Singleton<UrlManager>
{
    public const string DefaultServerUrl = "http://127.0.0.1:8765";

    public static string ServerUrl
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            return (string.IsNullOrEmpty(url) ? DefaultServerUrl : url).TrimEnd('/');
        }
    }

    public ChannelUrlAssets _ChannelUrls { get; private set; }

    /// <summary>
    /// Loads the links of the channel from Resources/ChannelUrls/&lt;ChannelType&gt;.
    /// </summary>
    public void Init()
    {
        string channel = ChannelString.GetChannelID().ToString();
        _ChannelUrls = Resources.Load<ChannelUrlAssets>("ChannelUrls/" + channel);
        if (_ChannelUrls == null)
        {
            Debug.LogWarning("No channel urls for " + channel);
        }
    }
}
