// Stand-in for the Unity engine (UnityEngine): GameObject (components, active state, messages, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, asset, keep, held;
        readonly Transform t;
        public int layer;
        /// <summary>
        /// Any string can be assigned here. Unity throws when the tag being assigned is not defined
        /// in the Tag Manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            t = (Transform)Engine.Attach(this, typeof(Transform));
            Engine.objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var c in components) AddComponent(c);
        }

        public Transform transform => t;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (t.parentT == null || t.parentT.gameObject.activeInHierarchy);

        internal bool Live
        {
            get
            {
                for (var g = this; ; g = g.t.parentT.gameObject)
                {
                    if (!g.selfActive || g.held || g.destroyed) return false;
                    if (g.t.parentT == null) return !g.asset;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = Engine.Attach(this, type);
            if (c is MonoBehaviour m) Engine.Refresh(m);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (!c.destroyed && c is T r) return r;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in comps)
                if (!c.destroyed && c is T r) list.Add(r);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (var c in g.comps)
                if (!c.destroyed && c is T r) list.Add(r);
            foreach (var k in g.t.children) Collect(k.gameObject, inactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (var p = t; p != null; p = p.parentT)
            {
                if (!p.gameObject.activeInHierarchy) continue;
                var r = p.gameObject.GetComponent<T>();
                if (r != null) return r;
            }
            return default(T);
        }

        public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, false);
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, false);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, options, false);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, true, options, false);
        public void BroadcastMessage(string methodName) => Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, true);
        public void BroadcastMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, true);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, options, true);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, true, options, true);

        /// <summary>
        /// This stub accepts only an exact name match against an active object. Unity's
        /// GameObject.Find also accepts a '/'-separated hierarchy path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var g in Engine.objects)
                if (g.name == name && g.Live) return g;
            return null;
        }
    }
}
