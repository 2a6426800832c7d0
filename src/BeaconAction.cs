/*
 * Starts an Android analytics agent from the channel's BeaconAsset and forwards events to it over
 * JNI. Init checks the asset, stamps it with the app version, serializes it to JSON and passes
 * that to the static Init of a Java class; only then does it set m_isInit. Event drops every call
 * made before that, turns the parameter dictionary into a java.util.HashMap, calls the Java Event
 * method, and then logs the call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using EVVANOR;

public class BeaconAction
{
    static AndroidJavaClass Agent;
    /// <summary>
    /// Set only after the Java Init call; Event checks it before doing anything.
    /// </summary>
    static bool m_isInit = false;
    public static void Init()
    {
        BeaconAsset config = BeaconAsset.GetConfig();
        if (BeaconAsset.CheckBeacon(config))
        {
            if (config != null)
            {
                var appID = config.AppKey;
                var channel = config.ChannelID;
                // Writes into the loaded asset itself so that the version goes into the JSON built
                // below.
                config.Version = Application.version;
                if (string.IsNullOrEmpty(appID))
                {
                    Log.w("渠道 [" + EVVANOR_Factory.ChannelName + "] ===未发现 [腾讯灯塔统计] 未配置跳过加载");
                    return;
                }
                if (Platform.IsBeacon)
                {
                    string data = JsonUtil.ToJson(config);
                    Agent = new AndroidJavaClass("com.norvario.qq_beaconaction.BeaconAction");
                    Agent.CallStatic("Init", data);
                    m_isInit = true;
                }
                else
                {
                    Log.w("渠道 [" + EVVANOR_Factory.ChannelName + "] ===未设置 [腾讯灯塔统计] 宏定义 跳过加载");
                }
            }
        }
    }

    public static void Event(string actionId, Dictionary<string, string> parameters)
    {
        if (!m_isInit)
        {
            return;
        }
        // This JSON is used only in the log line at the end of the method.
        string str = JsonConvert.SerializeObject(parameters);

        // Null or empty parameters send a null map rather than an empty one.
        if (parameters != null && parameters.Count > 0)
        {
            int size = parameters.Count;
            // Initial capacity equals the entry count; one put call per key follows, reusing
            // objArr2 for each pair.
            AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap", size);
            IntPtr putMethodID = AndroidJNIHelper.GetMethodID(map.GetRawClass(), "put", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/Object;");
            object[] objArr2 = new object[2];
            foreach (string key in parameters.Keys)
            {
                objArr2[0] = new AndroidJavaObject("java.lang.String", key);
                objArr2[1] = new AndroidJavaObject("java.lang.String", parameters[key]);
                AndroidJNI.CallObjectMethod(map.GetRawObject(), putMethodID, AndroidJNIHelper.CreateJNIArgArray(objArr2));
            }
            if (Agent != null)
            {
                Agent.CallStatic("Event", actionId, map);
            }
        }
        else
        {
            if (Agent != null)
            {
                Agent.CallStatic("Event", actionId, null);
            }
        }

        Debug.Log("==Beacon Event: " + actionId + " Content:" + str);
    }
}
