// The player-loop services the package replacements share (NOT Unity API): work posted from any thread and run in the
// next frame after Update, per-frame handlers (UniRx's scheduler, DOTween's tweens), and a hidden object in
// DontDestroyOnLoad that hosts their coroutines, as UniRx's MainThreadDispatcher and AsyncAwaitUtil's runner do.
using System;
using System.Collections;
using System.Collections.Concurrent;

namespace UnityEngine
{
    internal static class MainThread
    {
        private static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        private static int s_Thread;
        private static Host s_Host;

        // Run after Update each frame, on the main thread; handlers are static and keep their own state.
        internal static event Action Updated;

        // Engine.Reset: handlers drop their state.
        internal static event Action Resetting;

        // The thread that ran the last frame; before the first frame, any thread counts as it. Elsewhere Run posts.
        internal static bool IsCurrent => s_Thread == 0 || s_Thread == Environment.CurrentManagedThreadId;

        internal static void Post(Action action) => s_Posted.Enqueue(action);

        internal static void Run(Action action)
        {
            if (IsCurrent) action();
            else Post(action);
        }

        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!s_Host)
            {
                var go = new GameObject("MainThreadDispatcher") { hideFlags = HideFlags.HideAndDontSave };
                Object.DontDestroyOnLoad(go);
                s_Host = go.AddComponent<Host>();
            }
            return s_Host.StartCoroutine(routine);
        }

        internal static void StopCoroutine(Coroutine routine)
        {
            if (s_Host && routine != null) s_Host.StopCoroutine(routine);
        }

        // What was posted before this call runs now; what it posts runs next frame.
        internal static void Update()
        {
            s_Thread = Environment.CurrentManagedThreadId;
            for (var count = s_Posted.Count; count > 0 && s_Posted.TryDequeue(out var action); count--)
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
            Updated?.Invoke();
        }

        internal static void Reset()
        {
            s_Posted.Clear();
            Resetting?.Invoke();
        }

        private sealed class Host : MonoBehaviour
        {
        }
    }
}
