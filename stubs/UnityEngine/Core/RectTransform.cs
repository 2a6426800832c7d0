// Stand-in for UnityEngine.RectTransform: a 2D rect of sizeDelta around the transform's position, placed by pivot
// (anchors are stored, not applied: anchoredPosition is the local position).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal float w = 100f, h = 100f;
        internal float pivotX = 0.5f, pivotY = 0.5f;
        internal Vector2 aMin = new Vector2(0.5f, 0.5f);
        internal Vector2 aMax = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(px, py); }
            set
            {
                px = value.x;
                py = value.y;
            }
        }

        public Vector2 sizeDelta
        {
            get { return new Vector2(w, h); }
            set
            {
                w = value.x;
                h = value.y;
            }
        }

        public Vector2 pivot
        {
            get { return new Vector2(pivotX, pivotY); }
            set
            {
                pivotX = value.x;
                pivotY = value.y;
            }
        }

        public Vector2 anchorMin
        {
            get { return aMin; }
            set { aMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return aMax; }
            set { aMax = value; }
        }

        // The rect in local space, placed around the pivot.
        public Rect rect
        {
            get { return new Rect(-pivotX * w, -pivotY * h, w, h); }
        }

        // The rect in world space (scale applied, rotation ignored): x, y of the lower-left corner, width, height.
        internal void WorldRect(out float x, out float y, out float width, out float height)
        {
            WorldPos(out float cx, out float cy, out float cz);
            Lossy(out float qx, out float qy, out float qz);
            width = System.Math.Abs(w * qx);
            height = System.Math.Abs(h * qy);
            x = cx - pivotX * width;
            y = cy - pivotY * height;
        }
    }

    // Stand-in for UnityEngine.RectTransformUtility: screen points are world points here (no camera transform).
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            rect.WorldRect(out float x, out float y, out float w, out float h);
            return screenPoint.x >= x && screenPoint.x <= x + w && screenPoint.y >= y && screenPoint.y <= y + h;
        }
    }
}
