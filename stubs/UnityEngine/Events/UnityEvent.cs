// Stand-in for the Unity engine (UnityEngine.Events: UnityEvent, UnityAction): plain listener lists, invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added by code stand in for the calls a scene wires; Instantiate copies them with the event.
    [Serializable]
    public abstract class UnityEventBase
    {
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> m_Calls = new List<UnityAction>();

        List<UnityAction> Calls { get { if (m_Calls == null) m_Calls = new List<UnityAction>(); return m_Calls; } }

        public void AddListener(UnityAction call) { Calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in Calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        List<UnityAction<T0>> Calls { get { if (m_Calls == null) m_Calls = new List<UnityAction<T0>>(); return m_Calls; } }

        public void AddListener(UnityAction<T0> call) { Calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls.ToArray()) call(arg0);
        }
    }
}
