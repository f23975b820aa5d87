// Stand-in for Unity's GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, registered;

        /// <summary>
        /// A plain field that keeps any string, where Unity throws for a tag not defined in the tag
        /// manager.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity allows only layers 0 to 31.
        /// </summary>
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, typeof(Transform), true) { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform), true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, Type transformType, bool register)
        {
            this.name = name;
            transform = (Transform)Activator.CreateInstance(transformType, true);
            transform.gameObjectValue = this;
            components.Add(transform);
            if (register) EngineHost.RegisterTree(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parentValue == null || transform.parentValue.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (registered && was != activeInHierarchy) EngineHost.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform)) ToRectTransform();
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            if (c is EventSystems.UIBehaviour || c is Canvas) ToRectTransform();
            components.Add(c);
            if (registered) EngineHost.RegisterComponent(c);
            return c;
        }

        // Unity swaps a Transform for a RectTransform when a UI component is added.
        void ToRectTransform()
        {
            if (transform is RectTransform) return;
            var old = transform; var r = new RectTransform { gameObjectValue = this };
            r.localPosition = old.localPosition; r.localRotation = old.localRotation; r.localScale = old.localScale;
            r.parentValue = old.parentValue; r.children.AddRange(old.children);
            foreach (var ch in r.children) ch.parentValue = r;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = r;
            components[0] = r; transform = r; old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                foreach (var c in g.components) if (c is T t) list.Add(t);
                foreach (var ch in g.transform.children) Walk(ch.gameObject);
            }
            Walk(this);
            return list.ToArray();
        }
    }
}
