// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with runtime listeners
// (a copied UnityEvent starts without listeners, as Unity copies only persistent ones).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Only run-time listeners exist here: the list is [NonSerialized] and there is no persistent
    /// call list, so, unlike Unity's UnityEvent, no inspector-set calls are stored, copied or
    /// invoked.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> m_Listeners;

        private List<Delegate> Listeners => m_Listeners ??= new List<Delegate>();

        protected void AddDelegate(Delegate call) => Listeners.Add(call);
        protected void RemoveDelegate(Delegate call) => Listeners.RemoveAll(d => d.Equals(call));
        public void RemoveAllListeners() => Listeners.Clear();

        protected void InvokeAll<T>(Action<T> invoke) where T : Delegate
        {
            if (m_Listeners == null || m_Listeners.Count == 0) return;
            foreach (var listener in m_Listeners.ToArray()) invoke((T)listener);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);
        public void RemoveListener(UnityAction call) => RemoveDelegate(call);
        public void Invoke() => InvokeAll<UnityAction>(l => l());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0) => InvokeAll<UnityAction<T0>>(l => l(arg0));
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0, T1 arg1) => InvokeAll<UnityAction<T0, T1>>(l => l(arg0, arg1));
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => InvokeAll<UnityAction<T0, T1, T2>>(l => l(arg0, arg1, arg2));
    }
}
