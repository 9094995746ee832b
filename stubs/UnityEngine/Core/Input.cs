// Stand-in for Unity's Input, KeyCode, Touch and TouchPhase (UnityEngine): keys, mouse and touches queued by Engine.Click/PressKey.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static readonly List<KeyCode> typed = new List<KeyCode>();
        static GameObject pendingClick;
        static bool mouseDown, mouseHeld, mouseUp;
        static Touch[] currentTouches = new Touch[0];
        internal static GameObject clickTarget;
        static int targetFrames;

        /// <summary>
        /// The setter exists only in this stub, because Unity's Input.mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= currentTouches.Length) throw new ArgumentException("Index out of bounds.");
            return currentTouches[index];
        }

        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        /// <summary>
        /// Only button 0 is reported here, so buttons 1 and 2 always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        /// <summary>
        /// Every axis reads 0 here, and even a name Unity would reject with an ArgumentException is
        /// accepted.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }

        internal static void QueueKey(KeyCode key) { pendingKeys.Add(key); }
        internal static void QueueClick(GameObject go) { pendingClick = go; }

        /// <summary>
        /// A queued key reads as held for exactly one frame and released the next, and a click is
        /// down one frame and up the next, so nothing can stay held longer as it can in Unity.
        /// </summary>
        internal static void BeginFrame()
        {
            keysUp.Clear();
            keysUp.UnionWith(keysDown);
            keysDown.Clear();
            keysDown.UnionWith(pendingKeys);
            typed.Clear();
            typed.AddRange(pendingKeys);
            pendingKeys.Clear();

            mouseDown = false;
            mouseUp = mouseHeld;
            bool mobile = Application.isMobilePlatform;
            currentTouches = new Touch[0];
            if (targetFrames > 0 && --targetFrames == 0) clickTarget = null;
            if (mouseHeld)
            {
                mouseHeld = false;
                if (mobile) currentTouches = new[] { MakeTouch(TouchPhase.Ended) };
                SendMouse("OnMouseUp");
                SendMouse("OnMouseUpAsButton");
            }
            if (pendingClick != null)
            {
                clickTarget = pendingClick;
                pendingClick = null;
                targetFrames = 2;
                mousePosition = ScreenPositionOf(clickTarget);
                mouseDown = mouseHeld = true;
                if (mobile) currentTouches = new[] { MakeTouch(TouchPhase.Began) };
                SendMouse("OnMouseDown");
            }
        }

        internal static void EndFrame() { }

        static Touch MakeTouch(TouchPhase phase)
        {
            return new Touch { position = new Vector2(mousePosition.x, mousePosition.y), deltaPosition = Vector2.zero, phase = phase };
        }

        static void SendMouse(string message)
        {
            if (clickTarget == null || !clickTarget.activeInHierarchy) return;
            foreach (Component c in clickTarget.GetComponents<MonoBehaviour>())
                if (c is MonoBehaviour mb && mb.enabled) Messages.Send(mb, message, null, true);
        }

        // The clicked object's screen point through the main camera when there is one; else the screen centre.
        static Vector3 ScreenPositionOf(GameObject go)
        {
            try
            {
                Type camType = typeof(Input).Assembly.GetType("UnityEngine.Camera");
                object cam = camType?.GetProperty("main", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
                MethodInfo w2s = camType?.GetMethod("WorldToScreenPoint", new[] { typeof(Vector3) });
                if (cam != null && w2s != null) return (Vector3)w2s.Invoke(cam, new object[] { go.transform.position });
            }
            catch (Exception)
            {
            }
            return new Vector3(480f, 320f, 0f);
        }
    }
}
