// Stand-in for UnityEngine's AsyncOperation (Unity engine): an operation finished by the player loop, which raises
// `completed` and resumes coroutines waiting on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private static readonly List<AsyncOperation> s_Running = new List<AsyncOperation>();
        private Action<AsyncOperation> m_Completed;
        internal float m_Progress;

        public bool isDone { get; private set; }
        public float progress => isDone ? 1f : m_Progress;
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else m_Completed += value;
            }
            remove => m_Completed -= value;
        }

        // Operations whose work runs outside the loop (a web request) poll it each frame through these two.
        internal virtual Task PendingWork => null;
        internal virtual bool Poll() => false;

        internal void Track() => s_Running.Add(this);

        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            s_Running.Remove(this);
            var handlers = m_Completed;
            m_Completed = null;
            try
            {
                handlers?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Finishes the tracked operations whose work is done; waits (at most one frame of real time) for outside work
        // still in flight, as a real frame would take that long.
        internal static void PollAll(float frameSeconds)
        {
            if (s_Running.Count == 0) return;
            var pending = s_Running.Select(o => o.PendingWork).Where(t => t != null && !t.IsCompleted).ToArray();
            if (pending.Length > 0) Task.WaitAny(pending, TimeSpan.FromSeconds(frameSeconds));
            foreach (var op in s_Running.ToArray())
                if (op.Poll()) op.Complete();
        }

        internal static void ResetAll() => s_Running.Clear();
    }
}
