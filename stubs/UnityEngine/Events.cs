// Stand-in for the Unity engine's UnityEngine.Events: UnityAction and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Persistent listeners are the scene's bindings (copied by Instantiate, kept by RemoveAllListeners);
    // runtime listeners are the ones code adds. Persistent ones run first, as in Unity.
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Persistent = new List<Delegate>();
        internal readonly List<Delegate> m_Runtime = new List<Delegate>();

        public void RemoveAllListeners()
        {
            m_Runtime.Clear();
        }

        // The calls to make now: persistent ones whose target still exists, then runtime ones.
        internal List<Delegate> Calls()
        {
            List<Delegate> calls = new List<Delegate>();
            foreach (Delegate d in m_Persistent)
            {
                if (d.Target is Object target && target == null)
                    continue;
                calls.Add(d);
            }
            calls.AddRange(m_Runtime);
            return calls;
        }

        internal object CloneRemapped(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in m_Persistent)
                copy.m_Persistent.Add(Cloner.RemapDelegate(d, map));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            m_Runtime.Add(call);
        }

        public void AddPersistentListener(UnityAction call)
        {
            m_Persistent.Add(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in Calls())
                ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddPersistentListener(UnityAction<T0> call)
        {
            m_Persistent.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls())
                ((UnityAction<T0>)d)(arg0);
        }
    }
}
