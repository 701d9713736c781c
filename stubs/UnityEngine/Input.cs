// Stand-in for UnityEngine's legacy Input (Unity engine), fed by the host through Engine.SetMouse/SetAxis: the state
// set between frames is what the next frame sees; button-down is worked out per frame. There is no touch screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Vector2 s_MousePosition, s_NextMousePosition, s_MouseDelta;
        private static readonly bool[] s_Buttons = new bool[3], s_NextButtons = new bool[3], s_Down = new bool[3];
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition => s_MousePosition;
        public static int touchCount => s_Touches.Length;
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static Touch GetTouch(int index) => s_Touches[index];

        public static bool GetMouseButton(int button) => s_Buttons[button];
        public static bool GetMouseButtonDown(int button) => s_Down[button];

        public static float GetAxis(string axisName)
        {
            if (s_Axes.TryGetValue(axisName, out var value)) return value;
            // Unity throws an ArgumentException for an axis not set up in the Input Manager, and
            // it smooths key-driven axes over frames. Here an unknown name gives 0, and a set
            // value is returned unchanged.
            return axisName switch { "Mouse X" => s_MouseDelta.x * 0.1f, "Mouse Y" => s_MouseDelta.y * 0.1f, _ => 0f };
        }

        internal static void SetMouse(Vector2 position, bool left, bool right, bool middle)
        {
            s_NextMousePosition = position;
            s_NextButtons[0] = left;
            s_NextButtons[1] = right;
            s_NextButtons[2] = middle;
        }

        internal static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;

        internal static void NewFrame()
        {
            s_MouseDelta = s_NextMousePosition - s_MousePosition;
            s_MousePosition = s_NextMousePosition;
            for (var i = 0; i < 3; i++)
            {
                s_Down[i] = s_NextButtons[i] && !s_Buttons[i];
                s_Buttons[i] = s_NextButtons[i];
            }
        }

        internal static void Reset()
        {
            s_MousePosition = s_NextMousePosition = s_MouseDelta = Vector2.zero;
            for (var i = 0; i < 3; i++) s_Buttons[i] = s_NextButtons[i] = s_Down[i] = false;
            s_Axes.Clear();
        }
    }
}
