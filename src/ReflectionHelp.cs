/*
 * Finds every class in T's own assembly whose direct base type is T. CreateInherit instantiates
 * each one through its parameterless constructor and passes it to a callback.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public  class  ReflectionHelp
{

    public static void CreateInherit<T>(Action<T> init) 
    {
        if (init == null)
        {
            init = x => { };
        }
        List<Type> types = GetInherit<T>();
        foreach (Type t in types)
        {
            T instance = (T)Activator.CreateInstance(t);
            init(instance);
        }
    }

    public static List<Type> GetInherit<T>()
    {
        Type BaseType = typeof(T);
        Type[] types = BaseType.Assembly.GetTypes();
        List<Type> inheritType = new List<Type>();
        foreach (Type type in types)
        {
            if (type.BaseType == null)
            {
                continue;
            }

            // Only direct subclasses match, so a class that derives from a subclass of T is
            // skipped.
            if (type.BaseType.Equals(BaseType))
            {
                inheritType.Add(type);
            }
        }
        return inheritType;
    }


}
