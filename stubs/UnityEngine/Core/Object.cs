// Stand-in for UnityEngine.Object: name, destroyed-means-null comparison, Instantiate, Destroy, Find.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.go, null) ? c.go.name : objName; }
            set
            {
                if (this is Component c && !ReferenceEquals(c.go, null))
                {
                    c.go.name = value;
                }
                else
                {
                    objName = value;
                }
            }
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            // Unity returns the instance ID here and exposes it through GetInstanceID. This stub
            // has no instance IDs and no GetInstanceID, so it gives the runtime identity hash
            // instead.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // Clones a GameObject's hierarchy (or the one a component sits on) with its serialized fields.
        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null);
        }

        /// <summary>
        /// Unity also has Instantiate overloads that take a position and rotation or a
        /// worldPositionStays flag, and one for a plain Object; this stub has only these two.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent);
        }

        // The object goes at the end of the current frame (EngineLoop.Frame).
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                EngineLoop.ScheduleDestroy(obj);
            }
        }

        // The object goes at once.
        public static void DestroyImmediate(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                EngineLoop.DestroyNow(obj);
            }
        }

        // No scene is ever unloaded here, so every object already lives on.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.ActiveObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is T t && !c.destroyed)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineLoop.ActiveObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is T t && !c.destroyed)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
