// Stand-in for UnityEngine.GameObject: a node of the hierarchy holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool activeSelfFlag = true;
        // False for prefab templates (assets): they get no messages and are not found in the scene.
        internal bool inScene;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool inScene, bool rect = false)
        {
            this.name = name;
            this.inScene = inScene;
            tf = rect ? new RectTransform() : new Transform();
            tf.go = this;
            components.Add(tf);
            if (inScene)
            {
                EngineLoop.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return tf; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!inScene || destroyed)
                {
                    return false;
                }
                for (Transform t = tf; t != null; t = t.parentT)
                {
                    if (!t.go.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                EngineLoop.ActivationChanged(this, now);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Adds the component (and those it requires); Awake and OnEnable run at once on an active object.
        internal Component AddComponent(Type type)
        {
            // Only the first type named by each RequireComponent is added, while Unity adds every
            // type the attribute lists.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponentOfType(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = Attach(type);
            Cloner.FillSerializedNulls(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.SendActivate();
            }
            return c;
        }

        // Creates the component without sending messages.
        internal Component Attach(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tf is RectTransform))
                {
                    tf.ReplaceWith(new RectTransform());
                }
                return tf;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                EngineLoop.behaviours.Add(mb);
            }
            return c;
        }

        internal Component GetComponentOfType(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject g in EngineLoop.Subtree(this))
            {
                if (includeInactive || g.activeInHierarchy)
                {
                    T t = g.GetComponent<T>();
                    if (t != null)
                    {
                        return t;
                    }
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            foreach (GameObject g in EngineLoop.Subtree(this))
            {
                if (g.activeInHierarchy)
                {
                    g.CollectComponents(found);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tf; t != null; t = t.parentT)
            {
                if (t.go.activeInHierarchy)
                {
                    T found = t.go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (Transform t = tf; t != null; t = t.parentT)
            {
                if (t.go.activeInHierarchy)
                {
                    t.go.CollectComponents(found);
                }
            }
            return found.ToArray();
        }

        private void CollectComponents<T>(List<T> found)
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
        }

        // An active object by name, or by path ("a/b") ending at it.
        public static GameObject Find(string name)
        {
            // Dropping the leading slash means a path here is not tied to a root object, unlike
            // Unity, where a leading slash asks for a root.
            string path = name.TrimStart('/');
            foreach (GameObject g in EngineLoop.ActiveObjects())
            {
                if (EngineLoop.PathMatches(g, path))
                {
                    return g;
                }
            }
            return null;
        }
    }
}
