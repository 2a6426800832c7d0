/*
 * Builds T by reflection through its parameterless non-public constructor and calls
 * OnSingletonInit before returning it.
 */
using System;
using System.Reflection;


namespace EVVANOR
{
    public static class SingletonCreator
    {
        public static T CreateSingleton<T>() where T : class, ISingleton
        {
            var ctors = typeof(T).GetConstructors(BindingFlags.Instance
                                                    | BindingFlags.NonPublic);

            // Only non-public instance constructors are searched, so a type with just a public one
            // throws below.
            var ctor = Array.Find(ctors, c => c.GetParameters().Length == 0);

            if (ctor == null)
            {
                throw new Exception("Non-Public Constructor() not found! in " + typeof(T));
            }

            var retInstance = ctor.Invoke(new object[] { }) as T;

            retInstance.OnSingletonInit();

            return retInstance;
        }
    }
}
