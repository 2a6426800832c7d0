/*
 * Wraps Unity's Java bridge so game code can query and drive the Android app. A lazily created
 * singleton fetches the player's current activity once. Each public method then forwards either to
 * that activity or to a helper Java object built on first use. On other platforms the Java objects
 * are never created, so each public method except GetCurrentActivity checks the platform first and
 * returns an empty string, true or nothing instead. Callers should go through Instance so the
 * activity is fetched before any call uses it.
 */
using UnityEngine;

public class AndroidJavaClassMgr
{
    private static AndroidJavaClassMgr m_Instance;
    /// <summary>
    /// These stay null off Android, because InitAndroidClass returns before setting them, so
    /// GetCurrentActivity then returns null.
    /// </summary>
    private AndroidJavaClass unityPlayer;
    private AndroidJavaObject currentActivity;
    /// <summary>
    /// Built lazily by GetAppUtils and reused for every later call.
    /// </summary>
    private AndroidJavaObject appUtils;

    public static AndroidJavaClassMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new AndroidJavaClassMgr();
                // Runs only when the singleton is first created, so the activity reference is
                // taken once and kept for the life of the instance.
                m_Instance.InitAndroidClass();
            }

            return m_Instance;
        }
    }

    private void InitAndroidClass()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public AndroidJavaObject GetCurrentActivity()
    {
        return currentActivity;
    }

    /// 获取包名
    public string GetPackageName()
    {
        if (Application.platform != RuntimePlatform.Android)
            return "";

        // Asks the activity itself for the name, whereas GetPackageName2 asks the helper object
        // and passes the activity as an argument.
        return currentActivity.Call<string>("getPackageName");
    }

    /// 获取包名
    public string GetPackageName2()
    {
        if (Application.platform != RuntimePlatform.Android)
            return "";
        
        var rpt = GetAppUtils().Call<string>("packageName", this.currentActivity);
        return rpt;
    }

    /// 获取当前版本号
    public string GetAppVer()
    {
        if (Application.platform != RuntimePlatform.Android)
            return "";

        var rpt = GetAppUtils().Call<string>("appVer", this.currentActivity);
        return rpt;
    }
    /// 获取当前版本号
    public string GetAppVersionCode()
    {
        if (Application.platform != RuntimePlatform.Android)
            return "";

        // The helper returns an int, which is turned into text to match the other getters; for
        // example, 12 becomes "12".
        var code = GetAppUtils().Call<int>("versionCode", this.currentActivity);
        var rpt = code.ToString();
        return rpt;
    }

    /// 获取当前计算SHA1的
    public string GetAppSha1()
    {
        if (Application.platform != RuntimePlatform.Android)
            return "";

        var rpt = GetAppUtils().Call<string>("getSingInfo", this.currentActivity);
        return rpt;
    }


    /// 显示加载UI
    public void ShowLoading()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
    }
    /// 隐藏加载UI
    public void HideLoading()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
    }
    /// <summary>
    /// 显示系统提示框
    /// </summary>
    public void ShowAlert(string sTitle, string sMsg, string sOneBtn, string sTwoBtn)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        
        GetAppUtils().Call("ShowAlert", this.currentActivity, sTitle, sMsg, sOneBtn, sTwoBtn);
    }

    //获取androidjava类
    AndroidJavaObject GetAppUtils()
    {
        // The Java constructor runs at most once per manager, because the object is cached after
        // the first call.
        if (appUtils == null)
        {
            appUtils = new AndroidJavaObject("com.norvario.sdk.AppUtils");
        }
        return appUtils;
    }

    //显示隐私政策
    public void ShowPrivacy(string sTitle = "title", string sContent = "content", string sProtocol = "protocol1,protocol2", string sBtnText = "OK")
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        // Unlike most helper calls, the privacy dialog and web view calls pass no activity, only
        // their own arguments.
        GetAppUtils().Call("ShowPrivacyDialog", sTitle, sContent, sProtocol, sBtnText);
    }
    //显示隐私政策的网页
    public void ShowPrivacyWeb(string sUrl = "")
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        GetAppUtils().Call("ShowWeb", sUrl);
    }
    //获取通知的开关状态
    public bool IsMessageNotificationServiceOpen()
    {
        // Off Android, callers always see notifications as enabled.
        if (Application.platform != RuntimePlatform.Android)
            return true;

        return GetAppUtils().Call<bool>("IsNotificationOpen", this.currentActivity);
    }
    //打开设置的通知界面
    public void OpenNotification()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        GetAppUtils().Call("OpenNotificationSetting", this.currentActivity);
    }

    public void RequestPermissions(string permissions)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        
        // The permissions are passed on as a single string exactly as given, with no splitting
        // here.
        GetAppUtils().Call("requestPermissions", permissions);
    }
    public string GetUUID()
    {
        if (Application.platform != RuntimePlatform.Android)
            return "";
        
        return GetAppUtils().Call<string>("GetUUID");
    }

    public string GetInternalPath()
    {
        if (Application.platform != RuntimePlatform.Android)
            return "";
        
        return GetAppUtils().Call<string>("GetInternalPath", this.currentActivity);
    }
}
