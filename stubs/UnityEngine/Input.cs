// Stand-in for UnityEngine: Input, Touch, TouchPhase and KeyCode; the host sets touches and keys per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] currentTouches = new Touch[0];
        internal static Touch[] nextTouches = new Touch[0];
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> lastFrameKeys = new HashSet<KeyCode>();

        public static Touch[] touches
        {
            get { return (Touch[])currentTouches.Clone(); }
        }

        public static int touchCount
        {
            get { return currentTouches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return frameKeys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return frameKeys.Contains(key) && !lastFrameKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !frameKeys.Contains(key) && lastFrameKeys.Contains(key);
        }

        public static bool GetKey(string name)
        {
            return GetKey(KeyFromName(name));
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(KeyFromName(name));
        }

        public static bool GetKeyUp(string name)
        {
            return GetKeyUp(KeyFromName(name));
        }

        static KeyCode KeyFromName(string name)
        {
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "escape": return KeyCode.Escape;
                default: return KeyCode.None;
            }
        }

        // At the start of a frame: the touches set for it and the keys held now.
        internal static void BeginFrame()
        {
            currentTouches = nextTouches;
            nextTouches = new Touch[0];
            lastFrameKeys = frameKeys;
            frameKeys = new HashSet<KeyCode>(held);
        }

        // After the frame the touches are gone.
        internal static void EndFrame()
        {
            currentTouches = new Touch[0];
        }

        internal static void Clear()
        {
            currentTouches = new Touch[0];
            nextTouches = new Touch[0];
            held.Clear();
            frameKeys = new HashSet<KeyCode>();
            lastFrameKeys = new HashSet<KeyCode>();
        }
    }
}
