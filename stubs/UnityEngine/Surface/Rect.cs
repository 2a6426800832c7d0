// Stand-in for UnityEngine's Rect: an axis-aligned rectangle (x, y is the min corner).
namespace UnityEngine
{
    public struct Rect
    {
        float mx;
        float my;
        float mw;
        float mh;

        public Rect(float x, float y, float width, float height)
        {
            mx = x;
            my = y;
            mw = width;
            mh = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
        {
        }

        public float x { get { return mx; } set { mx = value; } }
        public float y { get { return my; } set { my = value; } }
        public float width { get { return mw; } set { mw = value; } }
        public float height { get { return mh; } set { mh = value; } }
        /// <summary>
        /// The edges are read-only here; in Unity, setting xMin or yMax moves that edge and keeps
        /// the opposite one fixed.
        /// </summary>
        public float xMin { get { return mx; } }
        public float xMax { get { return mx + mw; } }
        public float yMin { get { return my; } }
        public float yMax { get { return my + mh; } }

        // The min edges are inside, the max edges are not, as in Unity.
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Overlaps(Rect other)
        {
            return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
        }

        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mx, my, mw, mh); }
    }
}
