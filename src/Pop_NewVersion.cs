/*
 * New version pop-up that SetWindow fills with a title, a text and a download link from the
 * version info.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

public class Pop_NewVersion : PopWindowBase
{
    public Text _Topic;
    public Text _Content;
    public UIButton _Download;

    private string _linkUrl;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _Download.onClick.AddListener(OnClickDownload);
    }

    public void SetWindow(GetVersionInfo info)
    {
        _Topic.text = info.title;
        _linkUrl = info.url;
        // Turns literal backslash-n sequences in the info text into real line breaks.
        string content = info.content.Replace("\\n", "\n");
        _Content.text = content;
    }

    void OnClickDownload()
    {
        // A link from the version info is used first; otherwise the channel's own opener is tried,
        // and a fixed page opens only if that returns false.
        if (!string.IsNullOrEmpty(_linkUrl))
        {
            Application.OpenURL(_linkUrl);
            return;
        }
        if (Singleton<ChannelTapTap>.Instance.Open())
        {
            return;
        }
        Application.OpenURL("https://www.taptap.com/app/APP_ID");
    }
}
