// Stand-in for UnityEngine's 2D physics: colliders are their object's rect, queried by plain geometry;
// nothing moves and no contact messages are sent.
using System.Collections.Generic;

namespace UnityEngine
{
    // The shape is the object's RectTransform rect in world space, or its position alone.
    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        public Collider2D()
        {
            all.Add(this);
        }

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
