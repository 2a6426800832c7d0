// Stand-in for UnityEngine's 2D physics: colliders are their object's rect, queried by plain geometry;
// nothing moves; overlapping colliders get trigger messages, no collision messages are sent.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The shape is the object's RectTransform rect in world space, or its position alone. Once a frame, after
    // Update, two colliders whose shapes overlap send OnTriggerEnter2D, then OnTriggerStay2D while they do, and
    // OnTriggerExit2D when they part or one goes inactive, to the scripts on both objects.
    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static bool hooked;

        public Collider2D()
        {
            all.Add(this);
            if (!hooked)
            {
                hooked = true;
                EngineLoop.OnUpdate += StepTriggers;
                EngineLoop.OnReset += touching.Clear;
            }
        }

        internal bool Live
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// Every overlapping pair of live colliders gets trigger messages here, with no isTrigger,
        /// Rigidbody2D or layer checks, even two colliders on one object; Unity sends them only
        /// when a Rigidbody2D is involved and at least one collider is a trigger.
        /// </summary>
        private static void StepTriggers()
        {
            all.RemoveAll(c => c == null);
            List<Collider2D> live = all.FindAll(c => c.Live);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (live[i].WorldRect().Overlaps(live[j].WorldRect()))
                    {
                        var pair = (live[i], live[j]);
                        now.Add(pair);
                        Contact(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                    }
                }
            }
            foreach (var pair in touching)
            {
                if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null)
                {
                    Contact(pair, "OnTriggerExit2D");
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Contact((Collider2D, Collider2D) pair, string message)
        {
            Send(pair.Item1, message, pair.Item2);
            Send(pair.Item2, message, pair.Item1);
        }

        private static void Send(Collider2D self, string message, Collider2D other)
        {
            foreach (Component c in self.gameObject.components.ToArray())
            {
                for (System.Type t = c.GetType(); c is MonoBehaviour && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Collider2D) }, null);
                    if (m != null)
                    {
                        try
                        {
                            m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, new object[] { other }, null);
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogException(e);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The shape ignores a Unity collider's own size, offset and rotation: it is the rect moved
        /// to the position and scaled by lossyScale, or a zero-size rect that overlaps only a rect
        /// it lies strictly inside.
        /// </summary>
        internal Rect WorldRect()
        {
            Vector3 p = transform.position;
            var rt = transform as RectTransform;
            if (rt == null)
            {
                return new Rect(p.x, p.y, 0f, 0f);
            }
            Rect r = rt.rect;
            Vector3 s = transform.lossyScale;
            return new Rect(p.x + r.x * s.x, p.y + r.y * s.y, r.width * s.x, r.height * s.y);
        }
    }

    public static class Physics2D
    {
        // Every enabled collider on an active object whose shape the circle touches.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            Collider2D.all.RemoveAll(c => c == null);
            var hits = new List<Collider2D>();
            foreach (var collider in Collider2D.all)
            {
                if (!collider.enabled || collider.gameObject == null || !collider.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Rect r = collider.WorldRect();
                float nx = Mathf.Clamp(point.x, Mathf.Min(r.xMin, r.xMax), Mathf.Max(r.xMin, r.xMax));
                float ny = Mathf.Clamp(point.y, Mathf.Min(r.yMin, r.yMax), Mathf.Max(r.yMin, r.yMax));
                float dx = point.x - nx, dy = point.y - ny;
                if (dx * dx + dy * dy <= radius * radius)
                {
                    hits.Add(collider);
                }
            }
            return hits.ToArray();
        }
    }

    // Stand-in for UnityEngine's Collision2D: what a contact message carries (none are sent).
    public class Collision2D
    {
        internal Transform otherTransform;
        internal ContactPoint2D[] contacts = new ContactPoint2D[0];

        public Transform transform
        {
            get { return otherTransform; }
        }

        public ContactPoint2D GetContact(int index)
        {
            return contacts[index];
        }
    }

    // Stand-in for UnityEngine's ContactPoint2D.
    public struct ContactPoint2D
    {
        internal Vector2 contactNormal;

        public Vector2 normal
        {
            get { return contactNormal; }
        }
    }
}
