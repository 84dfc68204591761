// Stand-in for UnityEngine.Input, KeyCode, Touch and LayerMask: input as the host sets it for a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // What the host set for the next frame, and what this frame sees.
        internal static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly List<Touch> nextTouches = new List<Touch>(), touchList = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        // No mouse on a phone; the buttons stay up.
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Count) throw new ArgumentException("Index out of bounds.");
            return touchList[index];
        }

        // No axis moves on a phone (no wheel, no stick).
        public static float GetAxis(string axisName) { return 0f; }

        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(nextDown); nextDown.Clear();
            touchList.Clear(); touchList.AddRange(nextTouches); nextTouches.Clear();
        }

        internal static void Reset() { down.Clear(); nextDown.Clear(); touchList.Clear(); nextTouches.Clear(); }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(PlayerLoop.layerNames, layerName);
        }
    }
}
