// Stand-in for Lean Touch (Lean.Touch, Lean.Common; asset-store package): a LeanTouch component in the scene turns
// the legacy Input's touches (or, with none, the held left mouse button as finger -1) into LeanFingers each frame and
// raises OnFingerDown, OnFingerUpdate, OnFingerUp and OnGesture. The host feeds the finger with
// Engine.SetMouse. Fingers never count as over the GUI (no UI raycast here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lean.Touch
{
    public sealed class LeanFinger
    {
        public int Index;
        public bool Set;
        public bool LastSet;
        public bool StartedOverGui;
        public Vector2 LastScreenPosition;
        public Vector2 ScreenPosition;

        public bool Down => Set && !LastSet;
        public bool Up => !Set && LastSet;
    }

    public class LeanTouch : MonoBehaviour
    {
        public const string ComponentPathPrefix = "Lean/Touch/";
        public const int MouseFingerIndex = -1;

        public static readonly List<LeanFinger> Fingers = new List<LeanFinger>();

        public static event Action<LeanFinger> OnFingerDown;
        public static event Action<LeanFinger> OnFingerUpdate;
        public static event Action<LeanFinger> OnFingerUp;
        public static event Action<List<LeanFinger>> OnGesture;

        // Fingers that are down this frame (the filter's "all fingers").
        internal static List<LeanFinger> SetFingers => Fingers.Where(f => f.Set).ToList();

        private void Update()
        {
            Fingers.RemoveAll(f => !f.Set);
            foreach (var finger in Fingers)
            {
                finger.LastSet = true;
                finger.Set = false;
                finger.LastScreenPosition = finger.ScreenPosition;
            }

            if (Input.touchCount > 0)
            {
                foreach (var touch in Input.touches)
                    if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) Press(touch.fingerId, touch.position);
            }
            else if (Input.GetMouseButton(0))
            {
                Press(MouseFingerIndex, Input.mousePosition);
            }

            foreach (var finger in Fingers.ToArray())
            {
                if (finger.Down) OnFingerDown?.Invoke(finger);
                if (finger.Set) OnFingerUpdate?.Invoke(finger);
                if (finger.Up) OnFingerUp?.Invoke(finger);
            }
            var set = SetFingers;
            if (set.Count > 0) OnGesture?.Invoke(set);
        }

        private void OnDisable() => Fingers.Clear();

        private static void Press(int index, Vector2 position)
        {
            var finger = Fingers.Find(f => f.Index == index);
            if (finger == null)
            {
                finger = new LeanFinger { Index = index, LastScreenPosition = position };
                Fingers.Add(finger);
            }
            finger.Set = true;
            finger.ScreenPosition = position;
        }
    }

    // Which fingers a component uses: those added by hand, else every finger down; none unless RequiredFingerCount
    // (when above 0) matches.
    [Serializable]
    public class LeanFingerFilter
    {
        public bool IgnoreStartedOverGui = true;
        public int RequiredFingerCount;

        [NonSerialized] private List<LeanFinger> m_Fingers;

        public LeanFingerFilter(bool ignoreStartedOverGui)
        {
            IgnoreStartedOverGui = ignoreStartedOverGui;
        }

        public void AddFinger(LeanFinger finger)
        {
            m_Fingers ??= new List<LeanFinger>();
            if (!m_Fingers.Contains(finger)) m_Fingers.Add(finger);
        }

        public void RemoveFinger(LeanFinger finger) => m_Fingers?.Remove(finger);

        public void RemoveAllFingers() => m_Fingers?.Clear();

        // Lean's LeanSelectable is not part of this app, so no object restricts the fingers.
        public void UpdateRequiredSelectable(GameObject gameObject)
        {
        }

        public List<LeanFinger> UpdateAndGetFingers()
        {
            List<LeanFinger> fingers;
            if (m_Fingers != null && m_Fingers.Count > 0)
            {
                m_Fingers.RemoveAll(f => !f.Set);
                fingers = new List<LeanFinger>(m_Fingers);
            }
            else
            {
                fingers = LeanTouch.SetFingers;
                // StartedOverGui is never set true in this stub, so this removes no finger; in
                // Lean Touch a finger that went down over the UI is marked and dropped here.
                if (IgnoreStartedOverGui) fingers.RemoveAll(f => f.StartedOverGui);
                if (RequiredFingerCount > 0 && fingers.Count != RequiredFingerCount) fingers.Clear();
            }
            return fingers;
        }
    }

    public static class LeanGesture
    {
        public static Vector2 GetScreenCenter(List<LeanFinger> fingers) => Center(fingers, f => f.ScreenPosition);

        // The ratio of the fingers' mean distance from their center now to that of the last frame (1 for under two fingers).
        public static float GetPinchScale(List<LeanFinger> fingers)
        {
            if (fingers == null || fingers.Count < 2) return 1f;
            var last = Spread(fingers, f => f.LastScreenPosition);
            var now = Spread(fingers, f => f.ScreenPosition);
            return last > 0f && now > 0f ? now / last : 1f;
        }

        private static Vector2 Center(List<LeanFinger> fingers, Func<LeanFinger, Vector2> position)
        {
            if (fingers == null || fingers.Count == 0) return Vector2.zero;
            var sum = Vector2.zero;
            foreach (var finger in fingers) sum += position(finger);
            return sum / fingers.Count;
        }

        private static float Spread(List<LeanFinger> fingers, Func<LeanFinger, Vector2> position)
        {
            var center = Center(fingers, position);
            return fingers.Sum(f => Vector2.Distance(center, position(f))) / fingers.Count;
        }
    }
}

namespace Lean.Common
{
    public static class LeanHelper
    {
        // The share of the remaining distance to cover this frame: all of it for a negative damping.
        public static float GetDampenFactor(float damping, float elapsed) => damping < 0f ? 1f : 1f - Mathf.Exp(-damping * elapsed);

        public static Camera GetCamera(Camera camera, GameObject gameObject = null)
        {
            if (camera != null) return camera;
            if (gameObject != null && gameObject.TryGetComponent<Camera>(out var own)) return own;
            return Camera.main;
        }
    }
}
