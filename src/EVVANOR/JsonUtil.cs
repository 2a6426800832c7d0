using UnityEngine;

namespace EVVANOR
{
    /// <summary>
    /// JSON for the native SDK bridges.
    /// </summary>
    public static class JsonUtil
    {
        public static string ToJson(object obj)
        {
            return JsonUtility.ToJson(obj);
        }
    }
}
