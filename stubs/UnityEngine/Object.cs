// Stand-in for Unity's UnityEngine.Object: Unity's null rule for destroyed objects, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public string name
        {
            get => this is Component c ? c.gameObject.name : objName;
            set { if (this is Component c) c.gameObject.name = value; else objName = value; }
        }

        public override string ToString() => $"{name} ({GetType().Name})";

        public static bool operator ==(Object x, Object y)
        {
            if (x is null) return y is null || y.destroyed;
            if (y is null) return x.destroyed;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);

        /// <summary>
        /// The delay t is ignored, so the object goes at the next flush of pending destroys; Unity
        /// waits t seconds before destroying it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => EngineHost.Destroy(obj, false);
        public static void DestroyImmediate(Object obj) => EngineHost.Destroy(obj, true);
        /// <summary>
        /// Does nothing here; Unity keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, position, rotation);

        // Clones the original's GameObject hierarchy (serialized fields copied, references inside it
        // remapped to the clones); the clone root is active and wakes.
        static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component src, Component dst)>();
            GameObject root = CloneObject(srcRoot, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            // The clone root is made active even when the original is inactive; Unity's clone
            // keeps the original's activeSelf.
            root.activeSelfValue = true;
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            if (parent != null) root.transform.SetParent(parent);
            if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
            EngineHost.RegisterTree(root);
            return map[original];
        }

        static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.transform.GetType(), false) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelf };
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (st is RectTransform sr) { var r = (RectTransform)t; r.sizeDelta = sr.sizeDelta; r.pivot = sr.pivot; }
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectValue = go;
                if (nc is Behaviour nb) nb.enabledValue = ((Behaviour)c).enabledValue;
                go.components.Add(nc);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var child in st.children) CloneObject(child.gameObject, map, pairs).transform.SetParent(t, false);
            return go;
        }

        static readonly object Skip = new object();

        // Serialized fields: public or [SerializeField] ones; every field of the engine stand-in's own types.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool allFields = t.Namespace?.StartsWith("UnityEngine") == true;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!allFields && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = CopyValue(f.FieldType, f.GetValue(src), map);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        // Copies one serialized value as Unity would; Skip = a type Unity does not serialize (keeps the initializer).
        static object CopyValue(Type t, object v, Dictionary<Object, Object> map)
        {
            if (typeof(Object).IsAssignableFrom(t)) return v is Object o && map.TryGetValue(o, out var c) ? c : v;
            if (t.IsValueType || t == typeof(string)) return v;
            // A null array, list or serializable class stays null in the clone; Unity's serializer
            // gives an empty collection or a new instance instead.
            if (v == null) return null;
            if (v is Events.UnityEvent e) return e.CloneRemapped(map);
            // An array or a List<>: its elements copied into a new one.
            if (t.IsArray && t.GetArrayRank() == 1 || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)v; var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var na = Array.CreateInstance(et, l.Count);
                for (int i = 0; i < l.Count; i++) { var x = CopyValue(et, l[i], map); if (x == Skip) return Skip; na.SetValue(x, i); }
                return t.IsArray ? na : Activator.CreateInstance(t, na);
            }
            if (t.IsDefined(typeof(SerializableAttribute)) && !t.IsGenericType && t.Namespace?.StartsWith("System") != true && t.GetConstructor(Type.EmptyTypes) != null)
            {
                // Builds the value's own runtime type and copies its fields; Unity, without
                // SerializeReference, rebuilds the field's declared type, so a subclass instance
                // is lost.
                var n = Activator.CreateInstance(v.GetType());
                CopyFields(v, n, map);
                return n;
            }
            return Skip;
        }
    }
}
