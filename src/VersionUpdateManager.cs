using UnityEngine;

/// <summary>
/// Fetches the newest version of the channel from the game server and, when it is newer than this
/// build, offers the update once per run.
/// </summary>
public class VersionUpdateManager : MonoSingleton<VersionUpdateManager>
{
    private GetVersionInfo _VersionInfo;
    private bool _HasPrompted;

    public void Init()
    {
        string url = string.Format("{0}/version?channel={1}", UrlManager.ServerUrl, ChannelString.GetChannelID());
        HttpRequestManager.Instance.Request<GetVersionInfo>(url, OnVersionInfo, false, false);
    }

    private void OnVersionInfo(GetVersionInfo info)
    {
        _VersionInfo = info;
        // The splash chance applies from the next start on.
        LocalDataCtrl.Instance._GameSettings.SetFloat(GameSettingType.SplashProb, info.splashProb);
        LocalDataCtrl.Instance.SaveSettings();
    }

    /// <summary>
    /// Opens Pop_NewVersion when the server knows a newer version than this build.
    /// </summary>
    public void CheckVersionUpdate()
    {
        if (_HasPrompted || _VersionInfo == null || _VersionInfo.versionCode <= GameManager.GetVersionCode())
        {
            return;
        }
        _HasPrompted = true;
        var pop = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_NewVersion>(PopWindowName.Pop_NewVersion);
        pop.SetWindow(_VersionInfo);
    }

    /// <summary>
    /// Rolls whether this start shows a splash ad, by the chance the server gave on an earlier start.
    /// </summary>
    public bool SimulateSplashProb()
    {
        LocalDataCtrl.Instance._GameSettings.GetFloat(GameSettingType.SplashProb, out float prob);
        return Random.value < prob;
    }
}
