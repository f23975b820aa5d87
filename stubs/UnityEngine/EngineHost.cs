// The host's additions, not Unity's: the frame loop (Step/Wait), the game clock (Now), app pause,
// play start/stop and the mouse, plus the engine's object registry and life-cycle calls that
// Unity's native side would make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static int frame;
        internal static double time;
        internal static float deltaTime;
        internal static Vector3 mousePosition;
        internal static bool mouseHeld, mouseWasHeld;
        static bool mouseWanted;
        static double pausedTime;
        static DateTime clockStart = DateTime.Now;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Raised by StopPlay after every object is destroyed, so stand-ins reset their static state.</summary>
        public static event Action PlayStopped;

        /// <summary>Wall clock at play start + game time run + time spent paused.</summary>
        public static DateTime Now => clockStart + TimeSpan.FromSeconds(time + pausedTime);

        /// <summary>Live GameObjects (prefabs included) in creation order.</summary>
        public static IEnumerable<GameObject> GameObjects
        {
            get { for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i]; }
        }
        internal static IEnumerable<Component> Components
        {
            get { for (int i = 0; i < components.Count; i++) if (!components[i].destroyed) yield return components[i]; }
        }

        /// <summary>Resets frame, time and input for a new play; the clock starts at clockStart or now.</summary>
        public static void StartPlay(DateTime? clockStart = null)
        {
            objects.Clear(); components.Clear(); pendingDestroy.Clear();
            frame = 0; time = 0; deltaTime = 0; pausedTime = 0;
            mousePosition = Vector3.zero; mouseHeld = mouseWasHeld = mouseWanted = false;
            EngineHost.clockStart = clockStart ?? DateTime.Now;
            // The frames run ahead of the wall clock, so the clock starts no earlier than where the
            // last play on this save stopped: as on a device, it never runs back.
            if (clockStart == null && System.IO.File.Exists(ClockFile))
            {
                DateTime tmpLast = DateTime.FromBinary(long.Parse(System.IO.File.ReadAllText(ClockFile)));
                if (tmpLast > EngineHost.clockStart) EngineHost.clockStart = tmpLast;
            }
        }

        static string ClockFile => System.IO.Path.Combine(Application.persistentDataPath, "clock.txt");

        /// <summary>One frame: Start for components not yet started, Update, coroutines, then pending Destroys.</summary>
        public static void Step(float deltaTime)
        {
            FlushDestroy();
            frame++;
            EngineHost.deltaTime = deltaTime;
            time += deltaTime;
            mouseWasHeld = mouseHeld; mouseHeld = mouseWanted;
            var snap = components.OfType<MonoBehaviour>().ToArray();
            foreach (var mb in snap)
                if (!mb.started && !mb.destroyed && mb.awoken && mb.createdFrame < frame && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            foreach (var mb in snap)
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (var mb in snap)
                if (!mb.destroyed && mb.coroutines.Count > 0)
                    foreach (var co in mb.coroutines.ToArray()) co.Tick();
            FlushDestroy();
        }

        /// <summary>Runs frames of 1/30 s (the last one shorter) for the given game seconds.</summary>
        public static void Wait(float seconds)
        {
            int n = (int)Math.Floor(seconds * 30f + 1e-4f);
            for (int i = 0; i < n; i++) Step(1f / 30f);
            float rest = seconds - n / 30f;
            if (rest > 1e-4f) Step(rest);
        }

        /// <summary>The app goes to the background for the given seconds: OnApplicationPause(true), clock forward, OnApplicationPause(false).</summary>
        public static void Pause(float seconds)
        {
            SendAll("OnApplicationPause", true);
            pausedTime += seconds;
            SendAll("OnApplicationPause", false);
        }

        /// <summary>OnApplicationQuit to all, every object destroyed, then PlayStopped.</summary>
        public static void StopPlay()
        {
            SendAll("OnApplicationQuit");
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(ClockFile, Now.ToBinary().ToString());
            FlushDestroy();
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parentValue == null) DestroyNow(g);
            objects.Clear(); components.Clear(); pendingDestroy.Clear();
            PlayStopped?.Invoke();
        }

        /// <summary>What Input.mousePosition reports now and GetMouseButton/Down/Up from the next frame.</summary>
        public static void SetMouse(Vector3 screenPos, bool held) { mousePosition = screenPos; mouseWanted = held; }

        internal static void LogException(Exception e) => Console.Error.WriteLine(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e);

        static void SendAll(string name, params object[] args)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, name, args);
        }

        // The life-cycle method of that name: the most derived class's, else a base class's (private ones too).
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (x.Name == name && x.GetParameters().Length == args.Length) { m = x; break; }
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static void RegisterTree(GameObject root)
        {
            void Add(GameObject g)
            {
                g.registered = true;
                objects.Add(g);
                foreach (var c in g.components) Register(c);
                foreach (var ch in g.transform.children) Add(ch.gameObject);
            }
            Add(root);
            if (root.activeInHierarchy) Activate(root);
        }

        static void Register(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour mb) mb.createdFrame = frame;
        }

        internal static void RegisterComponent(Component c)
        {
            Register(c);
            if (c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabledValue && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
        }

        static void Activate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy) Wake(mb);
            foreach (var ch in g.transform.children.ToArray())
                if (ch.parentValue == g.transform && ch.gameObject.activeInHierarchy) Activate(ch.gameObject);
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb) Disable(mb);
            foreach (var ch in g.transform.children.ToArray())
                if (ch.gameObject.activeSelf) Deactivate(ch.gameObject);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (nowActive) Activate(g); else Deactivate(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is not MonoBehaviour mb || !mb.gameObject.registered || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledValue) Wake(mb);
            else if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
        }

        // A component going inactive: its coroutines stop, then OnDisable if it had OnEnable.
        static void Disable(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            if (immediate) DestroyNow(obj); else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        // OnDisable for the enabled, then OnDestroy for the awoken, then the object counts as null.
        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                if (g.registered && g.activeInHierarchy) Deactivate(g);
                void Kill(GameObject x)
                {
                    foreach (var c in x.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                        c.destroyed = true;
                    }
                    x.destroyed = true;
                    foreach (var ch in x.transform.children.ToArray()) Kill(ch.gameObject);
                }
                Kill(g);
                g.transform.parentValue?.children.Remove(g.transform);
            }
            else if (obj is Transform) Console.Error.WriteLine("Destroying the transform component is not permitted; destroy the GameObject.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
    }
}
