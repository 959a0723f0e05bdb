// Stand-in for UnityEngine.Events (engine, not rebuilt): UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // A listener set in the editor: kept with the object, so a clone calls the clone of its target.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }
        // What the editor's inspector does (host API): target.methodName is called with the event's argument.
        public void AddPersistentListener(Object target, string methodName) { m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName }); }

        public void Invoke(T0 arg0)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                if (call.target != null) call.target.GetType().GetMethod(call.methodName).Invoke(call.target, new object[] { arg0 });
            foreach (var a in m_Listeners.ToArray()) a(arg0);
        }
    }
}
