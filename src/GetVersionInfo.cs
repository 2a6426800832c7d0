using System;

/// <summary>
/// The game server's reply to GET /version: the newest version of the channel and how to get it.
/// </summary>
[Serializable]
public class GetVersionInfo
{
    public int versionCode;
    public string title;
    public string content;
    public string url;
    /// <summary>
    /// Chance, 0 to 1, that a start shows a splash ad.
    /// </summary>
    public float splashProb;
}
