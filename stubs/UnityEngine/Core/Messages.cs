// Stand-in helper (not Unity API): finds and sends Unity's script messages (Awake, Update, ...) by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> found = new Dictionary<(Type, string), MethodInfo>();

        // The most derived method of that name (any visibility) below MonoBehaviour, taking no argument or one bool.
        internal static MethodInfo Find(Type type, string name)
        {
            if (found.TryGetValue((type, name), out MethodInfo m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (candidate.Name != name || candidate.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = candidate.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && ps[0].ParameterType == typeof(bool)))
                    {
                        m = candidate;
                        break;
                    }
                }
                if (m != null)
                {
                    break;
                }
            }
            found[(type, name)] = m;
            return m;
        }

        internal static bool Has(MonoBehaviour mb, string name)
        {
            return Find(mb.GetType(), name) != null;
        }

        // Sends the message if the script declares it; an exception is logged and does not travel further.
        internal static void Send(MonoBehaviour mb, string name, bool arg = false)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
                if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) is System.Collections.IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static Action Bind(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0 || m.ReturnType != typeof(void))
            {
                return null;
            }
            return (Action)m.CreateDelegate(typeof(Action), mb);
        }
    }
}
