// Stand-in for the Unity engine (UnityEngine): Object, with Unity null semantics, Instantiate, Destroy and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        /// <summary>
        /// This stub compares references only, so a destroyed object does not equal null through
        /// Equals. Unity's Equals applies the same destroyed-counts-as-null rule as ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        internal Object CloneSelf()
        {
            var o = (Object)MemberwiseClone();
            o.id = ++nextId;
            o.name += "(Clone)";
            return o;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if ((object)obj != null) Engine.pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Engine.Now + Math.Max(0f, t)));
        }

        /// <summary>
        /// The allowDestroyingAssets argument is ignored here. Unity refuses to destroy an asset
        /// unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original) => Engine.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var g in Engine.objects)
            {
                if (!g.Live) continue;
                if (g is T gt) list.Add(gt);
                foreach (var c in g.comps)
                    if (!c.destroyed && c is T ct) list.Add(ct);
            }
            return list.ToArray();
        }
    }
}
