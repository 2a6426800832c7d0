/*
 * Finds the types in T's assembly whose direct base type is exactly T, and can instantiate each
 * with its parameterless constructor, passing every instance to a callback.
 */
using System;
using System.Collections.Generic;

namespace Utility
{
    public class ReflectionHelp
    {
        public static void CreateInherit<T>(Action<T> init)
        {
            if (null == init)
                init = x => { };
            
            foreach (var v in GetInherit<T>())
            {
                // Activator.CreateInstance needs a parameterless constructor and throws for
                // abstract types.
                var instance = (T)Activator.CreateInstance(v);
                init(instance);
            }
        }
        
        /// <summary>
        /// Get The Inherit Type of Given Type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<Type> GetInherit<T>()
        {
            var baseType = typeof(T);
            var allTypes = System.Reflection.Assembly.GetAssembly(baseType).GetTypes();
            var ret = new List<Type>();
            foreach (var type in allTypes)
            {
                if (null == type.BaseType)
                    continue;
                // Only direct subclasses match; types further down the chain and types in other
                // assemblies are not returned.
                if (type.BaseType.Equals(baseType))
                    ret.Add(type);
            }

            return ret;
        }
    }

}
