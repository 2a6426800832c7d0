// Stand-in helper (not Unity API): Unity's serialization rules for Instantiate. A clone gets the serialized fields
// of each component (public or [SerializeField], non-static, of a type Unity serializes; for the engine's own
// components every field except events' listeners); references into the cloned hierarchy are pointed into the
// clone, other references stay; [Serializable] class values, arrays and lists are copied deeply.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Assembly engine = typeof(Object).Assembly;

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also clones ScriptableObjects and other Objects. Here anything
            // other than a GameObject or a component throws ArgumentException.
            if (source == null)
            {
                throw new ArgumentException("Instantiate: only GameObjects and components can be cloned here: " + original.GetType().Name);
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Transform st)
                {
                    CopyTransform(st, (Transform)pair.Value);
                }
                else if (pair.Key is Component sc)
                {
                    CopyComponent(sc, (Component)pair.Value, map);
                }
            }
            bool inScene = parent == null || parent.go.inScene;
            foreach (GameObject g in EngineLoop.Subtree(clone))
            {
                g.inScene = inScene;
            }
            if (parent != null)
            {
                clone.tf.parentT = parent;
                parent.children.Add(clone.tf);
            }
            else if (inScene)
            {
                EngineLoop.roots.Add(clone);
            }
            if (clone.activeInHierarchy)
            {
                EngineLoop.ActivationChanged(clone, true);
            }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, false, source.tf is RectTransform);
            g.activeSelfFlag = source.activeSelfFlag;
            map[source] = g;
            map[source.tf] = g.tf;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    map[c] = g.Attach(c.GetType());
                }
            }
            foreach (Transform child in source.tf.children)
            {
                GameObject cg = CloneTree(child.go, map);
                cg.tf.parentT = g.tf;
                g.tf.children.Add(cg.tf);
            }
            return g;
        }

        private static void CopyTransform(Transform s, Transform d)
        {
            d.px = s.px; d.py = s.py; d.pz = s.pz;
            d.ex = s.ex; d.ey = s.ey; d.ez = s.ez;
            d.sx = s.sx; d.sy = s.sy; d.sz = s.sz;
            if (s is RectTransform sr && d is RectTransform dr)
            {
                dr.w = sr.w;
                dr.h = sr.h;
                dr.pivotX = sr.pivotX;
                dr.pivotY = sr.pivotY;
                dr.aMin = sr.aMin;
                dr.aMax = sr.aMax;
            }
        }

        private static void CopyComponent(Component s, Component d, Dictionary<Object, Object> map)
        {
            if (s is Behaviour sb)
            {
                ((Behaviour)d).isEnabled = sb.isEnabled;
            }
            for (Type t = s.GetType(); !IsBookkeeping(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsLiteral || (!engineType && !IsSerialized(f)))
                    {
                        continue;
                    }
                    if (TryCopy(f.GetValue(s), f.FieldType, map, 0, out object copy))
                    {
                        f.SetValue(d, copy);
                    }
                }
            }
            FillSerializedNulls(d);
        }

        private static bool IsBookkeeping(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object);
        }

        // A copy for the clone; false when Unity would not copy the value (delegates, dictionaries, other classes).
        private static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = null;
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return false;
            }
            if (value == null)
            {
                return true;
            }
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }
            Type vt = value.GetType();
            if (vt.IsValueType || value is string)
            {
                copy = value;
                return true;
            }
            if (depth > 10)
            {
                return false;
            }
            if (value is Array array && vt.GetArrayRank() == 1)
            {
                Type et = vt.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(et))
                {
                    return false;
                }
                Array result = Array.CreateInstance(et, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (TryCopy(array.GetValue(i), et, map, depth + 1, out object item))
                    {
                        result.SetValue(item, i);
                    }
                }
                copy = result;
                return true;
            }
            if (IsList(vt, out Type elementType))
            {
                if (typeof(Delegate).IsAssignableFrom(elementType))
                {
                    return false;
                }
                var result = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value)
                {
                    result.Add(TryCopy(item, elementType, map, depth + 1, out object c) ? c : null);
                }
                copy = result;
                return true;
            }
            if (IsSerializableClass(vt))
            {
                object result = New(vt);
                CopySerializedFields(value, result, map, depth + 1);
                copy = result;
                return true;
            }
            return false;
        }

        private static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                if (TryCopy(f.GetValue(source), f.FieldType, map, depth, out object copy))
                {
                    f.SetValue(target, copy);
                }
            }
        }

        internal static bool IsList(Type t, out Type elementType)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                elementType = t.GetGenericArguments()[0];
                return true;
            }
            elementType = null;
            return false;
        }

        // A class or struct of the game or the engine marked [Serializable] (not System's collections).
        internal static bool IsSerializableClass(Type t)
        {
            return !t.IsAbstract && !t.IsInterface && !t.IsArray && !t.IsPrimitive && !t.IsEnum && t != typeof(string)
                && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
                && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        // Whether Unity serializes a value of this type in a field.
        internal static bool IsSerializableType(Type t, bool allowCollection = true)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsValueType)
            {
                return t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            }
            if (IsList(t, out Type et))
            {
                return allowCollection && IsSerializableType(et, false);
            }
            return IsSerializableClass(t);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);
        }

        // The serialized fields of a type, base classes first (engine base classes of components left out).
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && !IsBookkeeping(t) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            var fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (IsSerialized(f))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fields;
        }

        internal static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // As Unity's serializer leaves them on a new script: strings "", arrays and lists empty, [Serializable]
        // class values created (engine components keep their own defaults).
        internal static void FillSerializedNulls(object target, int depth = 0)
        {
            if (depth > 7 || (target is Component && target.GetType().Assembly == engine))
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == engine && target is Component)
                {
                    continue;
                }
                object value = f.GetValue(target);
                Type ft = f.FieldType;
                if (value == null)
                {
                    if (ft == typeof(string))
                    {
                        f.SetValue(target, "");
                    }
                    else if (ft.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (IsList(ft, out _))
                    {
                        f.SetValue(target, Activator.CreateInstance(ft));
                    }
                    else if (IsSerializableClass(ft))
                    {
                        object created = New(ft);
                        FillSerializedNulls(created, depth + 1);
                        f.SetValue(target, created);
                    }
                }
            }
        }
    }
}
