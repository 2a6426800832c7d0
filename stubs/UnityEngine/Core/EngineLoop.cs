// Stand-in for Unity's player loop (not Unity API): the start program, the tests and DOTween drive the game
// through it, frame by frame on a simulated clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Simulated seconds per frame.
        public static float FrameStep = 1f / 30f;

        // Raised once a frame after Update and the coroutines, before LateUpdate (DOTween advances here).
        public static event Action OnUpdate;

        // Raised by Reset after every object is gone, so other stand-ins can clear their own state.
        public static event Action OnReset;

        // Set by Quit (and Application.Quit); the start program stops when it sees it.
        public static bool QuitRequested { get; private set; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static Action pendingInput;
        private static string assetsRootFor;
        private static string assetsRoot;
        internal static bool InEndOfFrame;

        // Destroys every object and clears all scheduled work; the clock and Input start again.
        public static void Reset()
        {
            // OnDestroy may create objects (a singleton asked for once more): those go in a further round.
            for (int round = 0; round < 5 && roots.Count > 0; round++)
            {
                foreach (GameObject g in roots.ToArray())
                {
                    DestroyNow(g);
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                mb.destroyed = true;
                if (!ReferenceEquals(mb.go, null))
                {
                    mb.go.destroyed = true;
                }
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingInput = null;
            InEndOfFrame = false;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            EventSystem.instance = null;
            AssetLoader.Clear();
            Raise(OnReset);
        }

        // One frame in Unity's order.
        public static void Frame()
        {
            Time.Advance(FrameStep);
            // Unity runs FixedUpdate zero or more times a frame on a fixed timestep. Here no
            // FixedUpdate message is ever sent, and coroutines waiting on WaitForFixedUpdate
            // resume once, at the start of each frame.
            ResumeCoroutines(WaitKind.FixedUpdate);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.onEnableSent && !mb.started)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
            if (pendingInput != null)
            {
                Action input = pendingInput;
                pendingInput = null;
                Call(input);
            }
            CallEach("Update");
            ResumeCoroutines(WaitKind.NextFrame);
            Raise(OnUpdate);
            CallEach("LateUpdate");
            InEndOfFrame = true;
            ResumeCoroutines(WaitKind.EndOfFrame);
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            InEndOfFrame = false;
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Frames until that much simulated (unscaled) time has passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        // The app goes to the background for that long: no frame runs meanwhile. As in Unity, the time counts in
        // Time.realtimeSinceStartup, not in Time.time.
        public static void Pause(float seconds)
        {
            SendToActive("OnApplicationFocus", false);
            SendToActive("OnApplicationPause", true);
            Time.realtime += seconds;
            SendToActive("OnApplicationPause", false);
            SendToActive("OnApplicationFocus", true);
        }

        public static void Quit()
        {
            if (!QuitRequested)
            {
                QuitRequested = true;
                // Unity follows OnApplicationQuit by disabling and destroying every object. Here
                // the objects stay until Reset.
                SendToActive("OnApplicationQuit", false);
            }
        }

        // The active object whose hierarchy path ends with the argument (the last, i.e. top-most drawn, match).
        public static GameObject FindActive(string nameOrPathSuffix)
        {
            GameObject last = null;
            foreach (GameObject g in ActiveObjects())
            {
                if (PathMatches(g, nameOrPathSuffix))
                {
                    last = g;
                }
            }
            return last;
        }

        // Taps the centre of that active object; false if there is none.
        public static bool Tap(string nameOrPathSuffix)
        {
            GameObject g = FindActive(nameOrPathSuffix);
            if (g == null)
            {
                Debug.LogWarning("Tap: no active object " + nameOrPathSuffix);
                return false;
            }
            float x, y;
            if (g.transform is RectTransform rt)
            {
                rt.WorldRect(out float rx, out float ry, out float rw, out float rh);
                x = rx + rw / 2f;
                y = ry + rh / 2f;
            }
            else
            {
                Vector3 p = g.transform.position;
                x = p.x;
                y = p.y;
            }
            return TapAt(x, y, g);
        }

        // Taps that screen point; true if a pointer handler received it.
        public static bool Tap(float x, float y)
        {
            return TapAt(x, y, null);
        }

        private static bool TapAt(float x, float y, GameObject target)
        {
            bool handled = false;
            GameObject pressed = null;
            GameObject over = null;
            var data = new PointerEventData(EventSystem.current);
            data.position = new Vector2(x, y);
            data.pressPosition = data.position;
            EventSystem.tapTarget = target;
            EventSystem.tapX = x;
            EventSystem.tapY = y;
            Input.Press(x, y);
            pendingInput = () =>
            {
                foreach (GameObject g in EventSystem.Raycast(x, y))
                {
                    if (EventSystem.HandlerOf<IPointerDownHandler>(g) != null || EventSystem.HandlerOf<IPointerClickHandler>(g) != null)
                    {
                        over = g;
                        break;
                    }
                }
                if (over == null)
                {
                    return;
                }
                pressed = EventSystem.ExecuteHierarchy<IPointerDownHandler>(over, h => h.OnPointerDown(data));
                handled = pressed != null;
                if (pressed == null)
                {
                    pressed = EventSystem.HandlerOf<IPointerClickHandler>(over);
                }
            };
            Frame();
            Input.Release(x, y);
            pendingInput = () =>
            {
                if (pressed == null)
                {
                    return;
                }
                handled |= EventSystem.ExecuteHierarchy<IPointerUpHandler>(pressed, h => h.OnPointerUp(data)) != null;
                // Unity checks the click against the object under the pointer at release. Here
                // over is still the hit from the press, since no raycast is made on release.
                if (pressed == EventSystem.HandlerOf<IPointerClickHandler>(over))
                {
                    handled |= EventSystem.ExecuteHierarchy<IPointerClickHandler>(pressed, h => h.OnPointerClick(data)) != null;
                }
            };
            Frame();
            Input.EndTouch();
            EventSystem.tapTarget = null;
            return handled;
        }

        // The active hierarchy (below that object, or every root) as text: one object a line, indented by depth,
        // with the text each IShowText component shows.
        public static string Show(string nameOrPathSuffix = null)
        {
            var sb = new StringBuilder();
            if (nameOrPathSuffix != null)
            {
                GameObject g = FindActive(nameOrPathSuffix);
                if (g == null)
                {
                    return "(no active object " + nameOrPathSuffix + ")";
                }
                ShowTree(sb, g, 0);
            }
            else
            {
                foreach (GameObject g in roots.ToArray())
                {
                    if (g.activeInHierarchy)
                    {
                        ShowTree(sb, g, 0);
                    }
                }
            }
            return sb.ToString().TrimEnd('\n');
        }

        private static void ShowTree(StringBuilder sb, GameObject g, int depth)
        {
            sb.Append(' ', depth * 2).Append(g.name);
            foreach (Component c in g.components)
            {
                if (c is IShowText shown && !c.destroyed)
                {
                    string text = shown.text ?? "";
                    sb.Append("  \"").Append(text.Replace("\n", "\\n")).Append('"');
                }
            }
            sb.Append('\n');
            foreach (Transform child in g.transform.children)
            {
                if (child.go.activeSelfFlag)
                {
                    ShowTree(sb, child.go, depth + 1);
                }
            }
        }

        // Env GAME_ASSETS_DIR, else the first folder named Assets (holding StreamingAssets, Resources or Views)
        // walking up from the current directory, then from the program's folder.
        public static string AssetsRoot
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_ASSETS_DIR");
                if (!string.IsNullOrEmpty(env))
                {
                    return env;
                }
                string key = Directory.GetCurrentDirectory();
                if (assetsRootFor != key)
                {
                    assetsRootFor = key;
                    assetsRoot = SearchAssets(key) ?? SearchAssets(AppContext.BaseDirectory) ?? Path.Combine(key, "Assets");
                }
                return assetsRoot;
            }
        }

        private static string SearchAssets(string from)
        {
            for (DirectoryInfo d = new DirectoryInfo(from); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "Assets");
                if (Directory.Exists(Path.Combine(candidate, "StreamingAssets")) || Directory.Exists(Path.Combine(candidate, "Resources"))
                    || Directory.Exists(Path.Combine(candidate, "Views")))
                {
                    return candidate;
                }
            }
            return null;
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!obj.destroyed && !pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void AddCoroutine(Coroutine c)
        {
            coroutines.Add(c);
        }

        internal static void RemoveCoroutine(Coroutine c)
        {
            coroutines.Remove(c);
        }

        // Awake/OnEnable (or OnDisable, and the end of coroutines) below an object whose activeInHierarchy changed.
        internal static void ActivationChanged(GameObject g, bool active)
        {
            foreach (GameObject node in Subtree(g))
            {
                foreach (Component c in node.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        if (active && node.activeInHierarchy)
                        {
                            mb.SendActivate();
                        }
                        else if (!active && !node.activeInHierarchy)
                        {
                            mb.SendDisable();
                            mb.StopAll();
                        }
                    }
                }
            }
        }

        // The object and everything below it, depth first.
        internal static List<GameObject> Subtree(GameObject g)
        {
            var list = new List<GameObject>();
            AddSubtree(list, g);
            return list;
        }

        private static void AddSubtree(List<GameObject> list, GameObject g)
        {
            list.Add(g);
            foreach (Transform c in g.transform.children)
            {
                AddSubtree(list, c.go);
            }
        }

        // Every active object in the scene, depth first in hierarchy order.
        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject g in roots)
            {
                AddActive(list, g);
            }
            return list;
        }

        private static void AddActive(List<GameObject> list, GameObject g)
        {
            if (!g.activeSelfFlag || g.destroyed)
            {
                return;
            }
            list.Add(g);
            foreach (Transform c in g.transform.children)
            {
                AddActive(list, c.go);
            }
        }

        internal static string PathOf(GameObject g)
        {
            Transform p = g.transform.parentT;
            return p == null ? g.name : PathOf(p.go) + "/" + g.name;
        }

        internal static bool PathMatches(GameObject g, string suffix)
        {
            string path = PathOf(g);
            return path == suffix || path.EndsWith("/" + suffix, StringComparison.Ordinal);
        }

        private static void ResumeCoroutines(WaitKind phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (phase == WaitKind.NextFrame)
                {
                    if (c.Ready(WaitKind.NextFrame) || c.Ready(WaitKind.Seconds) || c.Ready(WaitKind.Async))
                    {
                        c.Step();
                    }
                }
                else if (c.Ready(phase))
                {
                    c.Step();
                }
            }
        }

        private static void CallEach(string message)
        {
            bool late = message == "LateUpdate";
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.onEnableSent || !mb.started)
                {
                    continue;
                }
                if (!mb.bound)
                {
                    mb.bound = true;
                    mb.updateCall = Messages.Bind(mb, "Update");
                    mb.lateUpdateCall = Messages.Bind(mb, "LateUpdate");
                }
                Action call = late ? mb.lateUpdateCall : mb.updateCall;
                if (call != null)
                {
                    Call(call);
                }
            }
        }

        private static void SendToActive(string message, bool arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.onEnableSent)
                {
                    Messages.Send(mb, message, arg);
                }
            }
        }

        private static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action a in handlers.GetInvocationList())
            {
                Call(a);
            }
        }

        // OnDisable, then OnDestroy, for everything on the object (and below it); then it is gone.
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                List<GameObject> nodes = Subtree(g);
                foreach (GameObject node in nodes)
                {
                    foreach (Component c in node.components.ToArray())
                    {
                        if (c is MonoBehaviour mb)
                        {
                            mb.SendDisable();
                            mb.StopAll();
                        }
                    }
                }
                foreach (GameObject node in nodes)
                {
                    foreach (Component c in node.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed)
                        {
                            Messages.Send(mb, "OnDestroy");
                        }
                    }
                }
                g.transform.Detach();
                foreach (GameObject node in nodes)
                {
                    node.destroyed = true;
                    foreach (Component c in node.components)
                    {
                        c.destroyed = true;
                    }
                }
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (o is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    mb.SendDisable();
                    mb.StopAll();
                    if (mb.awakened)
                    {
                        Messages.Send(mb, "OnDestroy");
                    }
                }
                comp.destroyed = true;
                if (!ReferenceEquals(comp.go, null))
                {
                    comp.go.components.Remove(comp);
                }
            }
            else
            {
                o.destroyed = true;
            }
        }
    }
}
