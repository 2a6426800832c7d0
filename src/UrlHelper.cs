using UnityEngine;

/// <summary>
/// Opens a link of the build's channel, as UrlManager loaded them.
/// </summary>
public static class UrlHelper
{
    public static void OpenURL(LinkType type)
    {
        var urls = Singleton<UrlManager>.Instance._ChannelUrls;
        string url = null;
        if (urls != null)
        {
            url = (type == LinkType.Channel_RateUs) ? urls.rateUs : urls.mainPage;
        }
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogWarning("No url for " + type);
            return;
        }
        Application.OpenURL(url);
    }
}
