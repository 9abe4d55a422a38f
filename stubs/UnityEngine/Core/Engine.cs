// Stand-in for the Unity engine (UnityEngine): the frame loop (lifecycle, messages, invokes, coroutines, destroy, scene loads, Instantiate) and the host entry UnityStandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using UnityEngine;
using UnityStandIn;

namespace UnityEngine
{
    internal sealed class Invocation
    {
        public MonoBehaviour target;
        public MethodInfo method;
        public string name;
        public double due;
        public float repeat;
        public bool dead;
    }

    internal sealed class RefEq : IEqualityComparer<object>
    {
        internal static readonly RefEq I = new RefEq();
        bool IEqualityComparer<object>.Equals(object a, object b) => ReferenceEquals(a, b);
        public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Assembly engineAsm = typeof(Object).Assembly;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const double Eps = 1e-6;
        internal static double time, unscaledTime, fixedTime;
        internal static float deltaTime, unscaledDelta;
        internal static int frame, fixedTick, endTick, sceneIndex;
        internal static string scene = "", pendingScene;

        internal static double Now => Time.inFixed ? fixedTime : time;

        internal static Component Attach(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.comps.Add(c);
            if (c is MonoBehaviour m) behaviours.Add(m);
            return c;
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed || b.ending) return;
            bool live = b.go.Live;
            if (live && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                live = b.go.Live && !b.destroyed && !b.ending;
            }
            bool want = live && b.on;
            if (want && !b.onEnabled)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
            else if (!want && b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
            if (!live) StopCo(b, c => true);
        }

        internal static void RefreshTree(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour m) Refresh(m);
            foreach (var k in g.transform.children.ToArray()) RefreshTree(k.gameObject);
        }

        static MethodInfo[] Methods(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
                list.AddRange(k.GetMethods(Declared).Where(m => m.Name == name && !m.ContainsGenericParameters));
            return methodCache[(t, name)] = list.ToArray();
        }

        internal static MethodInfo Pick(Type t, string name, bool hasArg, object arg, out object[] args)
        {
            var ms = Methods(t, name);
            args = null;
            if (hasArg)
                foreach (var m in ms)
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                    {
                        args = new[] { arg };
                        return m;
                    }
                }
            foreach (var m in ms)
                if (m.GetParameters().Length == 0) return m;
            if (!hasArg)
                foreach (var m in ms)
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].IsOptional)
                    {
                        args = new[] { Type.Missing };
                        return m;
                    }
                }
            return null;
        }

        internal static bool Call(MonoBehaviour b, string name, bool hasArg = false, object arg = null)
        {
            var m = Pick(b.GetType(), name, hasArg, arg, out var args);
            if (m == null) return false;
            Run(b, m, args);
            return true;
        }

        static void Run(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(b, args) is IEnumerator e && b.go.Live) StartCo(b, e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Send(GameObject g, string name, object arg, bool hasArg, SendMessageOptions options, bool broadcast)
        {
            var targets = new List<GameObject> { g };
            if (broadcast) g.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject).ToList().ForEach(targets.Add);
            bool found = false;
            foreach (var t in targets)
            {
                if (t.destroyed || !t.activeInHierarchy) continue;
                foreach (var c in t.comps.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed && Call(b, name, hasArg, arg)) found = true;
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError((broadcast ? "BroadcastMessage " : "SendMessage ") + name + " has no receiver!");
        }

        internal static void AddInvoke(MonoBehaviour b, string name, float delay, float repeat)
        {
            var m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null)
                Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
            else
                invokes.Add(new Invocation { target = b, method = m, name = name, due = Now + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour b, string name)
        {
            foreach (var i in invokes)
                if (i.target == b && (name == null || i.name == name)) i.dead = true;
            invokes.RemoveAll(i => i.dead);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.due <= time + Eps).OrderBy(i => i.due).ToList())
            {
                if (i.dead) continue;
                if (i.repeat < 0 || i.target.destroyed) i.dead = true;
                else i.due += i.repeat;
                if (!i.target.destroyed) Run(i.target, i.method, null);
            }
            invokes.RemoveAll(i => i.dead);
        }

        internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e)
        {
            var co = new Coroutine { owner = b, routine = e };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCo(MonoBehaviour b, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines)
                if (c.owner == b && !c.done && which(c)) c.done = true;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                foreach (var p in coroutines.ToArray())
                    if (!p.done && p.kind == 4 && p.waitOn == co) Step(p);
                return;
            }
            var y = co.routine.Current;
            co.kind = 0;
            co.mark = frame;
            co.waitOn = null;
            if (y is WaitForSeconds w)
            {
                co.kind = 1;
                co.until = Now + w.seconds;
            }
            else if (y is WaitForFixedUpdate)
            {
                co.kind = 2;
                co.mark = fixedTick;
            }
            else if (y is WaitForEndOfFrame)
            {
                co.kind = 3;
                co.mark = endTick;
            }
            else if (y is Coroutine || y is AsyncOperation || y is IEnumerator)
            {
                co.kind = 4;
                co.waitOn = y is IEnumerator n ? StartCo(co.owner, n) : y;
            }
        }

        static bool Ready(Coroutine co, int pass)
        {
            switch (co.kind)
            {
                case 0: return pass == 0 && co.mark < frame;
                case 1: return pass == 0 && co.mark < frame && time + Eps >= co.until;
                case 2: return pass == 2 && co.mark < fixedTick;
                case 3: return pass == 3 && co.mark < endTick;
                default: return pass == 0 && (co.waitOn is Coroutine c ? c.done : ((AsyncOperation)co.waitOn).isDone);
            }
        }

        static void Resume(int pass)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) co.done = true;
                else if (Ready(co, pass)) Step(co);
            }
        }

        static void Pass(string name, bool start = false)
        {
            // A behaviour enabled during a pass joins from the next one, as the engine's update lists do.
            foreach (var b in behaviours.Where(b => start || b.onEnabled).ToArray())
            {
                if (b.destroyed || !b.onEnabled || b.started != !start) continue;
                if (start) b.started = true;
                Call(b, name);
            }
        }

        internal static void Frame(float dt)
        {
            frame++;
            unscaledDelta = dt;
            unscaledTime += dt;
            deltaTime = dt * Time.timeScale;
            time += deltaTime;
            Pass("Start", true);
            double fdt = Time.fixedDeltaTime;
            for (int steps = 0; fdt > 0 && fixedTime + fdt <= time + Eps; steps++)
            {
                // At most 10 fixed steps run per frame and the remaining lag is dropped. Unity
                // instead bounds the catch-up by Time.maximumDeltaTime.
                if (steps == 10)
                {
                    fixedTime = time;
                    break;
                }
                fixedTime += fdt;
                Time.inFixed = true;
                try
                {
                    Pass("FixedUpdate");
                    Physics2D.Simulate((float)fdt);
                    fixedTick++;
                    Resume(2);
                }
                finally
                {
                    Time.inFixed = false;
                }
            }
            Pass("Update");
            RunInvokes();
            Resume(0);
            Pass("LateUpdate");
            endTick++;
            Resume(3);
            for (int guard = 0; guard < 10 && pendingDestroy.Exists(p => p.Value <= time + Eps); guard++)
            {
                var due = pendingDestroy.Where(p => p.Value <= time + Eps).ToList();
                pendingDestroy.RemoveAll(p => p.Value <= time + Eps);
                foreach (var p in due) DestroyNow(p.Key);
            }
            if (pendingScene != null) LoadScene();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            pendingScene = name;
            var op = new AsyncOperation();
            pendingOps.Add(op);
            return op;
        }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.keep && !g.asset) DestroyNow(g);
            scene = name;
            // The level number handed to OnLevelWasLoaded counts loads since reset, 1 for the
            // first, while Unity passes the loaded scene's build index.
            sceneIndex++;
            pendingOps.ForEach(op => op.isDone = true);
            pendingOps.Clear();
            var survivors = behaviours.Where(b => !b.destroyed).ToArray();
            Host.RaiseSceneLoaded(name);
            foreach (var b in survivors)
                if (!b.destroyed && b.go.Live) Call(b, "OnLevelWasLoaded", true, sceneIndex);
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                g.held = true;
                RefreshTree(g);
                Kill(g);
                g.transform.Link(null);
            }
            else if (o is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour m) Finish(m);
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour m) Finish(m);
            foreach (var k in g.transform.children.ToArray()) Kill(k.gameObject);
            foreach (var c in g.comps) c.destroyed = true;
            g.destroyed = true;
        }

        static void Finish(MonoBehaviour m)
        {
            if (m.destroyed || m.ending) return;
            m.ending = true;
            if (m.onEnabled)
            {
                m.onEnabled = false;
                Call(m, "OnDisable");
            }
            StopCo(m, c => true);
            if (m.awoken) Call(m, "OnDestroy");
            m.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, bool pose, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.CloneSelf();
            var map = new Dictionary<object, object>(RefEq.I);
            var sources = new List<Component>();
            var root = Copy(src, null, map, sources);
            root.name = src.name + "(Clone)";
            root.transform.lp = src.transform.position;
            root.transform.lr = src.transform.rotation;
            foreach (var c in sources)
            {
                var d = map[c];
                CopyFields(c, d, c.GetType(), map);
                if (c is Behaviour b) ((Behaviour)d).on = b.on;
            }
            if (parent != null) root.transform.Link(parent);
            if (pose)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            root.held = false;
            RefreshTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject Copy(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            var g = new GameObject(s.name) { layer = s.layer, tag = s.tag, selfActive = s.selfActive, held = parent == null };
            Transform st = s.transform, t = g.transform;
            map[s] = g;
            map[st] = t;
            t.lp = st.lp;
            t.lr = st.lr;
            t.ls = st.ls;
            if (parent != null) t.Link(parent);
            foreach (var c in s.comps)
                if (!c.destroyed && !(c is Transform))
                {
                    map[c] = Attach(g, c.GetType());
                    sources.Add(c);
                }
            foreach (var k in st.children) Copy(k.gameObject, t, map, sources);
            return g;
        }

        static void CopyFields(object s, object d, Type t, Dictionary<object, object> map)
        {
            for (; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool all = t.Assembly == engineAsm;
                // Readonly fields that are public or marked SerializeField are copied too, though
                // Unity does not serialize readonly fields.
                foreach (var f in t.GetFields(Declared))
                    if (all || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)))
                        f.SetValue(d, Map(f.GetValue(s), map));
            }
        }

        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Assembly == engineAsm);

        static object Map(object v, Dictionary<object, object> map)
        {
            // A null field stays null in the clone, whereas Unity's serializer fills a null field
            // of a serializable class with a new instance.
            if (v == null) return null;
            if (map.TryGetValue(v, out var r)) return r;
            var t = v.GetType();
            if (v is Object || v is Delegate || Plain(t)) return v;
            if (v is Array a)
            {
                var c = (Array)a.Clone();
                map[v] = c;
                if (a.Rank == 1 && !Plain(t.GetElementType()))
                    for (int i = 0; i < a.Length; i++) c.SetValue(Map(a.GetValue(i), map), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                map[v] = l;
                foreach (var e in (IList)v) l.Add(Map(e, map));
                return l;
            }
            // Types from System namespaces, such as a Dictionary, are shared by reference between
            // original and clone. Unity does not serialize them, so its clone keeps whatever its
            // own field initializer made.
            if (!t.IsSerializable || (t.Namespace ?? "").StartsWith("System")) return v;
            object n = t.IsValueType ? RuntimeHelpers.GetObjectValue(v)
                : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
            // Two fields pointing at one object still share a single copy in the clone. Unity's
            // serializer, without SerializeReference, gives each field its own copy.
            if (!t.IsValueType) map[v] = n;
            CopyFields(v, n, t, map);
            return n;
        }

        internal static void Reset()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            resources.Clear();
            pendingOps.Clear();
            pendingScene = null;
            scene = "";
            time = unscaledTime = fixedTime = 0;
            deltaTime = unscaledDelta = 0;
            frame = fixedTick = endTick = sceneIndex = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Application.targetFrameRate = -1;
            Host.QuitRequested = false;
            Input.ResetState();
            Physics2D.ResetState();
            PlayerPrefs.ResetState();
            Screen.ResetState();
        }
    }
}

namespace UnityStandIn
{
    public static class Host
    {
        static string persistentPath, dataPath;
        public static float FrameTime = 1f / 60f;
        public static Action<string> Log = Console.WriteLine;
        public static event Action<string> SceneLoaded;
        public static bool QuitRequested { get; set; }
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
        public static string DataPath { get => dataPath ?? Directory.GetCurrentDirectory() + "/Assets"; set => dataPath = value; }

        public static string PersistentDataPath
        {
            get
            {
                if (persistentPath == null) PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn");
                return persistentPath;
            }
            set
            {
                persistentPath = value;
                Directory.CreateDirectory(value);
            }
        }

        public static void RegisterResource(string path, UnityEngine.Object asset) => Engine.resources[path] = asset;
        public static GameObject CreatePrefab(string name) => new GameObject(name) { asset = true };
        public static void Frame() => Engine.Frame(FrameTime);

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void RunSeconds(float s) => RunFrames((int)Math.Ceiling(s / FrameTime - 1e-4));
        public static void Reset() => Engine.Reset();
        internal static void RaiseSceneLoaded(string name) => SceneLoaded?.Invoke(name);
    }
}
