// Stand-in for UnityEngine.EventSystems: the EventSystem's raycast by RectTransform, pointer data and the
// pointer handler interfaces that EngineLoop.Tap calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        internal static EventSystem instance;
        internal static GameObject tapTarget;
        internal static float tapX, tapY;
        private static readonly Dictionary<Type, PropertyInfo> raycastTargets = new Dictionary<Type, PropertyInfo>();

        /// <summary>
        /// Unlike Unity, where this is null while no EventSystem is active, this stub creates one
        /// the first time it is read and keeps it.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (instance == null)
                {
                    instance = new EventSystem();
                }
                return instance;
            }
        }

        // Everything under the point, top-most first: by the sortingOrder of an overriding Canvas, then by hierarchy
        // (later drawn on top). During EngineLoop.Tap(name), that object comes first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject g in Raycast(eventData.position.x, eventData.position.y))
            {
                raycastResults.Add(new RaycastResult { gameObject = g });
            }
        }

        /// <summary>
        /// Unlike Unity, no raycaster modules, camera or masks take part: a hit is any target whose
        /// RectTransform's world rectangle holds the point, edges included. Results are then
        /// ordered by the Canvas sorting order and reversed hierarchy order.
        /// </summary>
        internal static List<GameObject> Raycast(float x, float y)
        {
            var hits = new List<GameObject>();
            foreach (GameObject g in EngineLoop.ActiveObjects())
            {
                if (g.transform is RectTransform rt && IsTarget(g))
                {
                    rt.WorldRect(out float rx, out float ry, out float rw, out float rh);
                    if (x >= rx && x <= rx + rw && y >= ry && y <= ry + rh)
                    {
                        hits.Add(g);
                    }
                }
            }
            hits.Reverse();
            hits = hits.OrderByDescending(SortingOrder).ToList();
            if (tapTarget != null && tapTarget.activeInHierarchy && x == tapX && y == tapY)
            {
                hits.Remove(tapTarget);
                hits.Insert(0, tapTarget);
            }
            return hits;
        }

        // The sorting order of the nearest enabled Canvas above that overrides sorting (a raised guide target).
        private static int SortingOrder(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parentT)
            {
                Canvas canvas = t.go.GetComponent<Canvas>();
                if (canvas != null && canvas.enabled && canvas.overrideSorting)
                {
                    return canvas.sortingOrder;
                }
            }
            return 0;
        }

        // An enabled Graphic with raycastTarget on, or any pointer handler.
        private static bool IsTarget(GameObject g)
        {
            foreach (Component c in g.components)
            {
                if (c.destroyed || (c is Behaviour b && !b.enabled))
                {
                    continue;
                }
                if (c is IPointerClickHandler || c is IPointerDownHandler || c is IPointerUpHandler)
                {
                    return true;
                }
                PropertyInfo p = RaycastTargetOf(c.GetType());
                if (p != null && (bool)p.GetValue(c))
                {
                    return true;
                }
            }
            return false;
        }

        private static PropertyInfo RaycastTargetOf(Type type)
        {
            if (!raycastTargets.TryGetValue(type, out PropertyInfo p))
            {
                for (Type t = type; t != null && p == null; t = t.BaseType)
                {
                    if (t.FullName == "UnityEngine.UI.Graphic")
                    {
                        p = t.GetProperty("raycastTarget");
                    }
                }
                raycastTargets[type] = p;
            }
            return p;
        }

        // The object, or the nearest parent, holding an active handler of that kind.
        internal static GameObject HandlerOf<T>(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parentT)
            {
                foreach (Component c in t.go.components)
                {
                    if (c is T && IsActive(c))
                    {
                        return t.go;
                    }
                }
            }
            return null;
        }

        // Calls every active handler of that kind on the nearest object (from g up) that has one; returns that object.
        internal static GameObject ExecuteHierarchy<T>(GameObject g, Action<T> call)
        {
            GameObject target = HandlerOf<T>(g);
            if (target == null)
            {
                return null;
            }
            foreach (Component c in target.components.ToArray())
            {
                if (c is T handler && IsActive(c))
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            return target;
        }

        private static bool IsActive(Component c)
        {
            return !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is ignored here, whereas Unity's event data keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    /// <summary>
    /// Unity's RaycastResult also carries distance, module, screen position and more; this stub
    /// holds only the object.
    /// </summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
