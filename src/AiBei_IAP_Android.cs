/*
 * Bridges payment calls to a static Java class; on first use, and on Android only, the static
 * constructor fetches the current activity and passes it to the Java init method.
 */
using UnityEngine;

public class AiBei_IAP_Android : MonoBehaviour
{
    static AndroidJavaClass androidCall;
    static AiBei_IAP_Android()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        var thisActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall = new AndroidJavaClass("com.android.android2unity.CallMethod_AiBei");
        androidCall.CallStatic("init", thisActivity);
    }

    public static void init(string appId, string privateKey, string publicKey, string acid)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        // Forwards the app ID, both keys and acid as strings, in this positional order, to the
        // Java method.
        androidCall.CallStatic("initAiBeiIAP", appId, privateKey, publicKey, acid);
    }

    public static void startPayAiBeiIAP(int productID) 
    {
        androidCall.CallStatic("startPayAiBeiIAP", productID);
    }
}
