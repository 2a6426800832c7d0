// Stand-in for UnityEngine.Input: reports the taps that EngineLoop.Tap makes (no keyboard).
namespace UnityEngine
{
    public static class Input
    {
        private static Vector3 mouse;
        private static bool held, down, up;
        private static bool touching;
        private static Touch touch;

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        /// <summary>
        /// Only the left button (0) is ever reported held here, and only while a tap made by Press
        /// is held; Unity reports every mouse button.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static int touchCount
        {
            get { return touching ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            if (!touching || index != 0)
            {
                throw new System.ArgumentException("Index out of bounds.");
            }
            return touch;
        }

        /// <summary>
        /// Always false in this stub, whatever the key, while Unity reports whether that key went
        /// down this frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        internal static void Press(float x, float y)
        {
            mouse = new Vector3(x, y, 0f);
            held = true;
            down = true;
            up = false;
            touching = true;
            touch = new Touch { phase = TouchPhase.Began, position = new Vector2(x, y), deltaPosition = new Vector2(0f, 0f) };
        }

        internal static void Release(float x, float y)
        {
            mouse = new Vector3(x, y, 0f);
            held = false;
            down = false;
            up = true;
            touch = new Touch { phase = TouchPhase.Ended, position = new Vector2(x, y), deltaPosition = new Vector2(0f, 0f) };
        }

        internal static void EndTouch()
        {
            up = false;
            touching = false;
        }

        internal static void Reset()
        {
            mouse = new Vector3(0f, 0f, 0f);
            held = down = up = touching = false;
            multiTouchEnabled = true;
        }
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        Q = 113
    }
}
