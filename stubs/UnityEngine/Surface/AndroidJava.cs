// Stand-in for UnityEngine's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI, AndroidJNIHelper):
// off Android there is no Java VM, so every call fails, as Unity's does on a desktop player.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw NoJava();
        }

        protected AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            throw NoJava();
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw NoJava();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            throw NoJava();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw NoJava();
        }

        public T GetStatic<T>(string fieldName)
        {
            throw NoJava();
        }

        public IntPtr GetRawClass()
        {
            throw NoJava();
        }

        public IntPtr GetRawObject()
        {
            throw NoJava();
        }

        /// <summary>
        /// Does nothing, since no Java reference is ever held here; Unity's Dispose releases the
        /// Java object.
        /// </summary>
        public void Dispose()
        {
        }

        internal static Exception NoJava()
        {
            return new InvalidOperationException("Java classes are only available on Android");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw NoJava();
        }
    }

    /// <summary>
    /// Has none of the fields of Unity's jvalue.
    /// </summary>
    public struct jvalue
    {
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
        {
            throw AndroidJavaObject.NoJava();
        }

        public static jvalue[] CreateJNIArgArray(object[] args)
        {
            throw AndroidJavaObject.NoJava();
        }
    }

    public static class AndroidJNI
    {
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            throw AndroidJavaObject.NoJava();
        }
    }
}
