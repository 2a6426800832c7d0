// Stand-in for UnityEngine.Component: a part of a GameObject, with the GetComponent family.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return ReferenceEquals(go, null) ? null : go.transform; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        /// <summary>
        /// Unity also has an overload taking includeInactive; this stub offers only the
        /// parameterless form.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>()
        {
            return go.GetComponentsInParent<T>();
        }
    }
}
