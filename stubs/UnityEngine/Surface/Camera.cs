// Stand-in for UnityEngine's Camera: screen and world share one 2D space (pixels = world units).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public Camera()
        {
            all.Add(this);
        }

        // The first live, enabled camera on an active object; a scene always has one, so if
        // none exists one is made, as the camera of a new Unity scene.
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                foreach (var camera in all)
                {
                    if (camera.enabled && camera.gameObject != null && camera.gameObject.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return new GameObject("Main Camera").AddComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
