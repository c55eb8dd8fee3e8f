// Stand-in for the Unity engine's GameObject: hierarchy, active state, tags, components and
// messages; not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform tr;
        [NonSerialized] internal bool keepOnLoad, isAsset, markedForDestroy;
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object, UI or not, gets a RectTransform as its transform, while a plain new
            // GameObject in Unity gets a Transform.
            tr = new RectTransform { go = this };
            components.Add(tr);
            if (register) Engine.Register(this);
        }

        public Transform transform { get { return tr; } }
        public bool activeInHierarchy
        {
            get
            {
                return !isAsset && ActiveChain;
            }
        }
        internal bool ActiveChain
        {
            get
            {
                for (var t = tr; t != null; t = t.parentT) if (!t.go.active || t.go.markedForDestroy) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            // An object marked by Destroy keeps its components until the frame ends.
            bool reachable = includeInactive || !destroyed;
            if (!includeInactive) for (var t = tr.parentT; t != null; t = t.parentT) if (!t.go.active) reachable = false;
            if (reachable) Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.active) return;
            foreach (var c in g.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var ch in g.tr.children.ToArray()) Collect(ch.go, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parentT)
            {
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = Engine.NewComponent(this, type);
            Engine.ComponentAdded(c);
            return c;
        }

        public void SendMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.SendTo(this, method, value) && o == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (var t = tr; t != null; t = t.parentT) any |= Engine.SendTo(t.go, method, value);
            if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var g in Engine.Live())
            {
                if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
                var t = g.tr;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentT;
                    ok = t != null && t.go.name == parts[i];
                }
                if (ok && path.StartsWith("/") && t.parentT != null) ok = false;
                if (ok) return g;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }
}
