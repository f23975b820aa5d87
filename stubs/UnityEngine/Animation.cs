// Stand-in for Unity's legacy Animation component and its clip's animation events. Nothing is
// animated or drawn: each time its object is shown the clip plays from its start, and at each
// event's time the method of that name is called on the object's scripts, as Unity's would be.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public sealed class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); events.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    // Unity's is a Behaviour; here it is a script so that it runs on the game clock.
    public sealed class Animation : MonoBehaviour
    {
        public AnimationClip clip;

        void OnEnable() { if (clip != null) StartCoroutine(Play()); }

        IEnumerator Play()
        {
            float t = 0f;
            foreach (AnimationEvent e in clip.events)
            {
                yield return new WaitForSeconds(e.time - t);
                t = e.time;
                foreach (Component c in gameObject.components.ToArray())
                    if (c is MonoBehaviour mb) EngineHost.Call(mb, e.functionName);
            }
        }
    }
}
