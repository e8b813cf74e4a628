// Stand-in for UnityEngine.GameObject: a named object with components and a transform tree.
// Objects the code makes with `new GameObject` are strict; blank placeholders (prefabs, scene
// objects the code expects) add what is asked of them, see UnityStandIn.Placeholders.
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>False for prefab assets: they sit outside the scene and get no messages.</summary>
        internal bool live;
        /// <summary>A blank stand-in for content the editor would have filled.</summary>
        internal bool placeholder;
        private bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params System.Type[] components) : this(name, true)
        {
            foreach (System.Type type in components) AddComponent(type);
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            var t = new RectTransform();
            t.owner = this;
            components.Add(t);
            if (live) World.Roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            World.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(System.Type type) => World.AddComponent(this, type, true);

        /// <summary>On a placeholder a missing component is added blank.</summary>
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(System.Type type)
        {
            Component found = Find(type);
            if (found == null && placeholder && Placeholders.CanAdd(type)) found = World.AddComponent(this, type, true);
            return found;
        }

        internal Component Find(System.Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, typeof(T), includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, System.Type type, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
            }
            foreach (Transform child in go.transform.children) Collect(child.gameObject, type, includeInactive, list);
        }

        /// <summary>On a placeholder that finds none, the top placeholder of its parent chain gets
        /// a blank one, as the editor's canvas above it would hold it.</summary>
        public T GetComponentInParent<T>()
        {
            GameObject top = null;
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.Find(typeof(T));
                if (c != null) return (T)(object)c;
                if (t.gameObject.placeholder) top = t.gameObject;
            }
            return top != null && Placeholders.CanAdd(typeof(T)) ? (T)(object)World.AddComponent(top, typeof(T), true) : default;
        }

        /// <summary>Finds an active object by name, or by path from a root when the name has '/'.
        /// An object the scene would hold but nobody made is created as a blank placeholder.</summary>
        public static GameObject Find(string name) => World.FindOrMake(name);
    }
}
