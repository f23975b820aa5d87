// Stand-in for Unity's Component, Behaviour, MonoBehaviour and coroutine types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;
        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set { if (enabledValue == value) return; enabledValue = value; EngineHost.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
        internal int createdFrame;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        // As Unity's: a routine that ends in its first step gives no handle (null).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = Begin(routine);
            return c != null && c.done ? null : c;
        }
        internal Coroutine Begin(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Run();
            return c;
        }
        /// <summary>
        /// Only a Coroutine handle can be stopped here, and coroutines start only from an
        /// IEnumerator; Unity also starts and stops them by method name, and stops them by
        /// IEnumerator.
        /// </summary>
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; coroutines.Remove(routine); } }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) StopCoroutine(c); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A running coroutine; EngineHost.Step resumes it once a frame when what it waits for is over.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        Coroutine parent;
        object waitFor;
        double resumeAt;
        int lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Tick()
        {
            if (done || lastFrame == EngineHost.frame) return;
            if (waitFor is WaitForSeconds && EngineHost.time + 1e-6 < resumeAt) return;
            if (waitFor is Coroutine c && !c.done) return;
            Run();
        }

        // One step; a nested IEnumerator runs as a child coroutine, and the parent goes on as soon as it ends.
        internal void Run()
        {
            lastFrame = EngineHost.frame;
            waitFor = null;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { EngineHost.LogException(e); more = false; }
            if (!more)
            {
                done = true; owner.coroutines.Remove(this);
                if (parent != null && !parent.done && parent.owner.gameObject.activeInHierarchy) parent.Run();
                return;
            }
            waitFor = routine.Current;
            if (waitFor is WaitForSeconds w) resumeAt = EngineHost.time + w.seconds;
            else if (waitFor is IEnumerator e)
            {
                var child = owner.Begin(e);
                waitFor = child;
                if (child == null) return;
                if (child.done) Run(); else child.parent = this;
            }
        }
    }
}
