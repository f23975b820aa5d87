// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        // A clone for Instantiate: listeners on objects inside the cloned hierarchy point at their clones
        // (as Unity's inspector-set listeners do).
        internal UnityEventBase CloneRemapped(Dictionary<Object, Object> map)
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.listeners = listeners.ConvertAll(d => d.Target is Object o && map.TryGetValue(o, out var c) ? Delegate.CreateDelegate(d.GetType(), c, d.Method) : d);
            return e;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}
