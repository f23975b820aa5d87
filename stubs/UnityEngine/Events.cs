// Stand-in for Unity's UnityEngine.Events: UnityAction and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }

        // A clone for Instantiate: listeners on objects inside the cloned hierarchy point at their clones
        // (as Unity's inspector-set listeners do).
        internal UnityEvent CloneRemapped(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent)MemberwiseClone();
            e.listeners = listeners.ConvertAll(a => a.Target is Object o && map.TryGetValue(o, out var c) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), c, a.Method) : a);
            return e;
        }
    }
}
