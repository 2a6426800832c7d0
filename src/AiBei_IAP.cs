/*
 * Static payment front end backed by one hidden GameObject that the static constructor creates on
 * first use of the class; the two result handlers on that object report success or failure through
 * the shared onPaySuccess callback.
 */
using System;
using UnityEngine;

public class AiBei_IAP : MonoBehaviour
{
    static Action<bool, string> onPaySuccess;
    static AiBei_IAP()
    {
        try
        {
            GameObject obj = new GameObject("AiBeiIAP");
            obj.AddComponent<AiBei_IAP>();
            // Keeps the handler object alive across scene loads, so a scene change does not
            // destroy the result handlers.
            GameObject.DontDestroyOnLoad(obj);
        }
        catch (UnityException)
        {
            Debug.LogWarning("It looks like you have the AiBeiIAP on a GameObject in your scene. Please remove the script from your scene.");
        }
    }
    static int m_productID = -1;

    public static void init()
    {
    }

    void onPayResultSuccess(string resultInfo)
    {
        if (onPaySuccess != null)
            onPaySuccess(true, resultInfo);
        Debug.Log(resultInfo);
    }

    void onPayResultFail(string resultInfo)
    {
        if (onPaySuccess != null)
            onPaySuccess(false, resultInfo);
        Debug.Log(resultInfo);
    }

    public static void BuyProduct(int productID, Action<bool, string> paySuccess)
    {
        m_productID = productID;
    }
}
