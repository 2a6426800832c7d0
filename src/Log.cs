/*
 * Thin static wrappers over Unity's console logging; report writes an error only when
 * Platform.IsDebug is set and is silent otherwise.
 */
using UnityEngine;
using EVVANOR;

public class Log
{
    public static void i(object message)
    {
        Debug.Log(message);
    }
    public static void w(object message)
    {
        Debug.LogWarning(message);
    }
    public static void e(object message)
    {
        Debug.LogError(message);
    }
    public static void report(object message)
    {
        if (Platform.IsDebug)
        {
            Log.e(message);
        }
    }
    
}
