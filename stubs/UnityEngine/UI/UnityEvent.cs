// Stand-in for the engine's UnityEngine.Events (UnityEvent, UnityEvent<T...>, UnityAction):
// a listener that the scene table adds while it builds a scene stands for a persistent (scene-wired) call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized: a copied event starts with none.
        [NonSerialized] private List<Delegate> m_Calls;
        // Listeners added while a scene is built are the scene's persistent calls: they run first and
        // RemoveListener/RemoveAllListeners leave them.
        [NonSerialized] private List<Delegate> m_PersistentCalls;

        private List<Delegate> Calls => m_Calls ?? (m_Calls = new List<Delegate>());
        private List<Delegate> PersistentCalls => m_PersistentCalls ?? (m_PersistentCalls = new List<Delegate>());

        protected void AddCall(Delegate call) { if (call != null) (Engine.loadingScene ? PersistentCalls : Calls).Add(call); }
        protected void RemoveCall(Delegate call) { Calls.RemoveAll(d => d.Equals(call)); }
        // Invoke runs over a copy, so listeners may add or remove listeners while it runs.
        protected Delegate[] GetCalls() => PersistentCalls.Concat(Calls).ToArray();

        public void RemoveAllListeners() { Calls.Clear(); }
        public int GetPersistentEventCount() => PersistentCalls.Count;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() { foreach (UnityAction a in GetCalls()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in GetCalls()) a(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in GetCalls()) a(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> a in GetCalls()) a(arg0, arg1, arg2); }
    }
}
