// Stand-in for UnityEngine.Transform: hierarchy, and stored local position/rotation/scale with world values derived
// from the parents (translation, scale and rotation about Z).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal float px, py, pz;
        internal float ex, ey, ez;
        internal float sx = 1f, sy = 1f, sz = 1f;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        // A child by name, or a path of names ("a/b/c") below this one; inactive children count.
        public Transform Find(string n)
        {
            Transform at = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in at.children)
                {
                    if (c.go.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                at = next;
            }
            return at;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, this))
            {
                return;
            }
            for (Transform a = p; a != null; a = a.parentT)
            {
                if (ReferenceEquals(a, this))
                {
                    Debug.LogError("SetParent: a transform cannot be placed below itself");
                    return;
                }
            }
            bool was = go.activeInHierarchy;
            float wx = 0, wy = 0, wz = 0, wa = 0, wsx = 1, wsy = 1, wsz = 1;
            if (worldPositionStays)
            {
                WorldPos(out wx, out wy, out wz);
                wa = WorldAngle();
                Lossy(out wsx, out wsy, out wsz);
            }
            Detach();
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
                foreach (GameObject g in EngineLoop.Subtree(go))
                {
                    g.inScene = p.go.inScene;
                }
            }
            else if (go.inScene)
            {
                EngineLoop.roots.Add(go);
            }
            if (worldPositionStays)
            {
                SetWorldPos(wx, wy, wz);
                ez += wa - WorldAngle();
                float qx, qy, qz;
                if (p != null)
                {
                    p.Lossy(out qx, out qy, out qz);
                    sx = Div(wsx, qx);
                    sy = Div(wsy, qy);
                    sz = Div(wsz, qz);
                }
                else
                {
                    sx = wsx;
                    sy = wsy;
                    sz = wsz;
                }
            }
            bool now = go.activeInHierarchy;
            if (was != now)
            {
                EngineLoop.ActivationChanged(go, now);
            }
        }

        internal void Detach()
        {
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            else
            {
                EngineLoop.roots.Remove(go);
            }
            parentT = null;
        }

        private List<Transform> SiblingList(out List<GameObject> rootList)
        {
            rootList = parentT == null && go.inScene ? EngineLoop.roots : null;
            return parentT == null ? null : parentT.children;
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public int GetSiblingIndex()
        {
            List<Transform> list = SiblingList(out List<GameObject> rootList);
            return list != null ? list.IndexOf(this) : rootList != null ? rootList.IndexOf(go) : 0;
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = SiblingList(out List<GameObject> rootList);
            if (list != null)
            {
                list.Remove(this);
                list.Insert(Math.Clamp(index, 0, list.Count), this);
            }
            else if (rootList != null)
            {
                rootList.Remove(go);
                rootList.Insert(Math.Clamp(index, 0, rootList.Count), go);
            }
        }

        public Vector3 localPosition
        {
            get { return new Vector3(px, py, pz); }
            set
            {
                px = value.x;
                py = value.y;
                pz = value.z;
            }
        }

        public Vector3 position
        {
            get
            {
                WorldPos(out float x, out float y, out float z);
                return new Vector3(x, y, z);
            }
            set { SetWorldPos(value.x, value.y, value.z); }
        }

        public Vector3 localScale
        {
            get { return new Vector3(sx, sy, sz); }
            set
            {
                sx = value.x;
                sy = value.y;
                sz = value.z;
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                Lossy(out float x, out float y, out float z);
                return new Vector3(x, y, z);
            }
        }

        /// <summary>
        /// Only Z is added to the parents' angles; X and Y come back as stored locally, whereas
        /// Unity's eulerAngles gives all three in world space.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return new Vector3(Wrap(ex), Wrap(ey), Wrap(WorldAngle())); }
            set
            {
                ex = value.x;
                ey = value.y;
                ez = value.z - (parentT == null ? 0f : parentT.WorldAngle());
            }
        }

        /// <summary>
        /// As with eulerAngles, X and Y are local values here, while Unity's rotation is wholly in
        /// world space.
        /// </summary>
        public Quaternion rotation
        {
            get { return ToQuaternion(ex, ey, WorldAngle()); }
            set
            {
                FromQuaternion(value, out float x, out float y, out float z);
                eulerAngles = new Vector3(x, y, z);
            }
        }

        // The object's local Y axis in world space.
        public Vector3 up
        {
            // Only the Z angle is taken into account, so the result always has Z 0, while Unity's
            // up follows the full rotation.
            get
            {
                double a = WorldAngle() * Math.PI / 180.0;
                return new Vector3((float)-Math.Sin(a), (float)Math.Cos(a), 0f);
            }
            // Changes only the Z angle and ignores value.z, whereas Unity sets the whole rotation
            // so that up points along the value.
            set
            {
                float angle = (float)(Math.Atan2(-value.x, value.y) * 180.0 / Math.PI);
                ez = angle - (parentT == null ? 0f : parentT.WorldAngle());
            }
        }

        /// <summary>
        /// Adds the angles to the stored local ones, which matches Unity's composed self-space
        /// rotation only when a single axis turns.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            ex += eulers.x;
            ey += eulers.y;
            ez += eulers.z;
        }

        internal float WorldAngle()
        {
            return parentT == null ? ez : parentT.WorldAngle() + ez;
        }

        internal void Lossy(out float x, out float y, out float z)
        {
            if (parentT == null)
            {
                x = sx;
                y = sy;
                z = sz;
                return;
            }
            parentT.Lossy(out x, out y, out z);
            x *= sx;
            y *= sy;
            z *= sz;
        }

        internal void WorldPos(out float x, out float y, out float z)
        {
            if (parentT == null)
            {
                x = px;
                y = py;
                z = pz;
                return;
            }
            parentT.WorldPos(out float bx, out float by, out float bz);
            parentT.Lossy(out float qx, out float qy, out float qz);
            Rotate2(parentT.WorldAngle(), px * qx, py * qy, out float rx, out float ry);
            x = bx + rx;
            y = by + ry;
            z = bz + pz * qz;
        }

        private void SetWorldPos(float x, float y, float z)
        {
            if (parentT == null)
            {
                px = x;
                py = y;
                pz = z;
                return;
            }
            parentT.WorldPos(out float bx, out float by, out float bz);
            parentT.Lossy(out float qx, out float qy, out float qz);
            Rotate2(-parentT.WorldAngle(), x - bx, y - by, out float rx, out float ry);
            px = Div(rx, qx);
            py = Div(ry, qy);
            pz = Div(z - bz, qz);
        }

        private static void Rotate2(float degrees, float x, float y, out float rx, out float ry)
        {
            if (degrees == 0f)
            {
                rx = x;
                ry = y;
                return;
            }
            double a = degrees * Math.PI / 180.0;
            double c = Math.Cos(a), s = Math.Sin(a);
            rx = (float)(x * c - y * s);
            ry = (float)(x * s + y * c);
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        private static float Wrap(float degrees)
        {
            float d = degrees % 360f;
            return d < 0f ? d + 360f : d;
        }

        // Unity's Euler order: Z, then X, then Y.
        internal static Quaternion ToQuaternion(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
            double cx = Math.Cos(hx), sx = Math.Sin(hx);
            double cy = Math.Cos(hy), sy = Math.Sin(hy);
            double cz = Math.Cos(hz), sz = Math.Sin(hz);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        internal static void FromQuaternion(Quaternion q, out float x, out float y, out float z)
        {
            double sinX = Math.Clamp(2.0 * (q.w * q.x - q.y * q.z), -1.0, 1.0);
            x = (float)(Math.Asin(sinX) * 180.0 / Math.PI);
            y = (float)(Math.Atan2(2.0 * (q.w * q.y + q.x * q.z), 1.0 - 2.0 * (q.x * q.x + q.y * q.y)) * 180.0 / Math.PI);
            z = (float)(Math.Atan2(2.0 * (q.w * q.z + q.x * q.y), 1.0 - 2.0 * (q.x * q.x + q.z * q.z)) * 180.0 / Math.PI);
        }

        // Puts a RectTransform in this one's place (Unity does so when RectTransform is added).
        internal void ReplaceWith(RectTransform r)
        {
            r.go = go;
            r.px = px; r.py = py; r.pz = pz;
            r.ex = ex; r.ey = ey; r.ez = ez;
            r.sx = sx; r.sy = sy; r.sz = sz;
            r.parentT = parentT;
            if (parentT != null)
            {
                parentT.children[parentT.children.IndexOf(this)] = r;
            }
            foreach (Transform c in children)
            {
                c.parentT = r;
                r.children.Add(c);
            }
            children.Clear();
            go.components[go.components.IndexOf(this)] = r;
            go.tf = r;
            destroyed = true;
        }
    }
}
