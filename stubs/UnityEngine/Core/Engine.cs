// Stand-in for the Unity engine's player loop: object registry, lifecycle messages, the frame,
// Invoke, coroutines, Instantiate and Destroy, scene loading; not the engine. The host program
// drives it (Engine.Step, Engine.LoadSceneNow) and registers one builder per scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly List<string> LogLines = new List<string>();
        public static event Action OnFrame;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static int building;
        static string pendingScene;
        internal static Scene activeScene;

        class Invocation
        {
            public Object target; public string method; public float at, repeat; public Action action;
        }

        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); scenes.Clear(); startQueue.Clear(); destroyQueue.Clear();
            invokes.Clear(); coroutines.Clear(); LogLines.Clear();
            OnFrame = null; pendingScene = null; building = 0; activeScene = new Scene();
            Time.ResetStandIn(); Input.ResetStandIn(); Physics.ResetStandIn();
        }

        public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }
        public static bool HasScene(string name) { return scenes.Any(s => s.name == name); }
        internal static void RequestLoad(string name)
        {
            if (!HasScene(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build."); return; }
            pendingScene = name;
        }
        /// <summary>
        /// An index outside the registered scenes throws here, since scenes[index] is read without
        /// the name check that the string overload makes; Unity instead logs an error and loads
        /// nothing.
        /// </summary>
        internal static void RequestLoad(int index) { RequestLoad(scenes[index].name); }

        /// <summary>Loads a scene at once: the first scene of a run, or the host's load command.</summary>
        public static void LoadSceneNow(string name, bool first = false)
        {
            foreach (var g in objects.ToArray())
                if (g.tr.parentT == null && !g.keepOnLoad && !g.destroyed) DestroyNow(g);
            int index = scenes.FindIndex(s => s.name == name);
            activeScene = new Scene { name = name, buildIndex = index };
            Build(scenes[index].build);
            if (first) return;
            foreach (var mb in Behaviours().ToArray())
                if (mb.go.activeInHierarchy) CallLifecycle(mb, "OnLevelWasLoaded", index);
        }

        /// <summary>Runs a builder with Awake and OnEnable held back until it has wired everything.</summary>
        public static void Build(Action build)
        {
            int from = objects.Count;
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            foreach (var g in objects.Skip(from).ToArray())
                if (g.tr.parentT == null && g.activeInHierarchy) Activate(g);
        }

        /// <summary>Makes an object a prefab asset: out of the scene, never updated, only cloned.</summary>
        public static T MakeAsset<T>(T o) where T : Object
        {
            GameObject g = o as GameObject ?? (o as Component).gameObject;
            foreach (var t in g.tr.DepthFirst()) { t.go.isAsset = true; objects.Remove(t.go); }
            return o;
        }

        // ---- registry ----
        internal static void Register(GameObject g) { objects.Add(g); }
        internal static IEnumerable<GameObject> Live() { return objects.ToArray().Where(g => !g.destroyed); }
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
        }
        internal static IEnumerable<Object> FindObjects(Type t)
        {
            foreach (var g in Live())
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToArray())
                        if (t.IsInstanceOfType(c) && !c.destroyed) yield return c;
        }

        internal static Component NewComponent(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.components.Add(c);
            return c;
        }
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && building == 0 && c.go.activeInHierarchy) Wake(mb);
        }

        // ---- lifecycle ----
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; CallLifecycle(mb, "Awake"); }
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (mb.enabled && !mb.onEnableCalled) { mb.onEnableCalled = true; CallLifecycle(mb, "OnEnable"); }
            if (mb.enabled && !mb.started && !mb.startQueued) { mb.startQueued = true; startQueue.Add(mb); }
        }
        internal static void Activate(GameObject g)
        {
            if (building > 0) return;
            foreach (var t in g.tr.DepthFirst())
            {
                if (!t.go.activeInHierarchy) continue;
                foreach (var c in t.go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && t.go.activeInHierarchy) Wake(mb);
            }
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var t in g.tr.DepthFirst())
                foreach (var c in t.go.components.ToArray())
                    if (c is MonoBehaviour mb) Disable(mb);
        }
        static void Disable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) { mb.onEnableCalled = false; CallLifecycle(mb, "OnDisable"); }
            foreach (var co in coroutines) if (co.owner == mb) co.done = true;
        }
        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (building > 0 || mb.go == null || !mb.go.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else if (mb.onEnableCalled) { mb.onEnableCalled = false; CallLifecycle(mb, "OnDisable"); }
        }
        internal static void Reparented(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (!wasActive && now) Activate(g);
            else if (wasActive && !now) Deactivate(g);
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (var mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.destroyed || mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    if (mb is NetworkBehaviour nb && nb.isLocalPlayer) nb.OnStartLocalPlayer();
                    CallLifecycle(mb, "Start");
                }
            }
        }

        // ---- the frame ----
        public static void Step()
        {
            Time.BeginFrame();
            OnFrame?.Invoke();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame whenever timeScale is
            // above zero, while Unity runs FixedUpdate as often as accumulated scaled time needs,
            // zero or several times a frame. Since fixedTime gains a full fixedDeltaTime each
            // frame but time gains only 0.02 × timeScale, at timeScale 0.5 fixedTime grows by 0.02
            // a frame while time grows by 0.01, so the two drift apart.
            if (Time.timeScale > 0)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                ForEachBehaviour("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                RunStarts();
            }
            ForEachBehaviour("Update");
            RunInvokes();
            RunCoroutines();
            ForEachBehaviour("LateUpdate");
            EndOfFrame();
        }
        /// <summary>Runs the game frame by frame for that many seconds of unscaled time.</summary>
        public static void RunFor(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Step();
        }

        static void ForEachBehaviour(string method)
        {
            foreach (var mb in Behaviours().ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) CallLifecycle(mb, method);
        }

        static void EndOfFrame()
        {
            var due = destroyQueue.Where(d => d.at <= Time.time).ToArray();
            foreach (var d in due) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            coroutines.RemoveAll(c => c.done);
            if (pendingScene != null)
            {
                var s = pendingScene;
                pendingScene = null;
                LoadSceneNow(s);
            }
        }

        // ---- destroy ----
        internal static void Destroy(Object o, float t)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g && t <= 0) g.markedForDestroy = true;
            destroyQueue.Add((o, Time.time + t));
        }
        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy || g.markedForDestroy) Deactivate(g);
                foreach (var t in g.tr.DepthFirst().Reverse().ToArray())
                {
                    foreach (var c in t.go.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken) CallLifecycle(mb, "OnDestroy");
                        c.destroyed = true;
                    }
                    t.go.destroyed = true;
                    objects.Remove(t.go);
                }
                if (g.tr.parentT != null) g.tr.parentT.children.Remove(g.tr);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { if (c.go.activeInHierarchy) Disable(mb); if (mb.awoken) CallLifecycle(mb, "OnDestroy"); }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- messages ----
        static MethodInfo[] Methods(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
                list.AddRange(k.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())));
            return methodCache[(t, name)] = list.ToArray();
        }
        static MethodInfo Pick(MethodInfo[] ms, object arg, bool hasArg)
        {
            foreach (var m in ms)
            {
                var ps = m.GetParameters();
                if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
            }
            foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
            return null;
        }
        static object Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                var r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e) StartCoroutine(mb, e);
                return r;
            }
            catch (TargetInvocationException ex)
            {
                var inner = ex.InnerException ?? ex;
                Debug.LogError("Exception in " + mb.GetType().Name + "." + m.Name + ": " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
                return null;
            }
        }
        static void CallLifecycle(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Pick(Methods(mb.GetType(), name), arg, arg != null);
            if (m != null) Call(mb, m, arg);
        }
        internal static object CallMethod(MonoBehaviour mb, string name, object arg)
        {
            var m = Pick(Methods(mb.GetType(), name), arg, arg != null);
            return m == null ? null : Call(mb, m, arg);
        }
        internal static bool SendTo(GameObject g, string name, object arg)
        {
            if (g == null || !g.activeInHierarchy && !g.markedForDestroy) return false;
            bool any = false;
            foreach (var c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                var ms = Methods(mb.GetType(), name);
                if (ms.Length == 0) continue;
                var m = Pick(ms, arg, arg != null);
                if (m == null)
                {
                    Debug.LogError("SendMessage " + name + ": " + mb.GetType().Name + "." + name + " does not take a " + (arg == null ? "null" : arg.GetType().Name) + " argument");
                    continue;
                }
                any = true;
                Call(mb, m, arg);
            }
            return any;
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = mb, method = method, at = Time.time + time, repeat = repeat });
        }
        /// <summary>Calls an action after that many seconds of scaled time (the animator's clip events).</summary>
        internal static void AddTimed(Object owner, float time, Action action)
        {
            invokes.Add(new Invocation { target = owner, at = Time.time + time, repeat = -1, action = action });
        }
        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == (object)mb && i.action == null && (method == null || i.method == method));
        }
        static void RunInvokes()
        {
            while (true)
            {
                var next = invokes.Where(i => i.at <= Time.time + 1e-5f).OrderBy(i => i.at).FirstOrDefault();
                if (next == null) return;
                if (next.repeat > 0) next.at += next.repeat; else invokes.Remove(next);
                if (!ReferenceEquals(next.target, null) && next.target.destroyed) { invokes.Remove(next); continue; }
                if (next.action != null) next.action();
                else CallMethod((MonoBehaviour)next.target, next.method, null);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { owner = mb };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        static bool Waiting(Coroutine co) => co.waitingOn is CustomYieldInstruction cy && cy.keepWaiting;
        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                if (Waiting(co)) continue;
                Advance(co);
            }
        }
        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogError("Exception in coroutine of " + co.owner.GetType().Name + ": " + ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
                    co.done = true; return;
                }
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                return;
            }
            co.done = true;
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("Instantiate: the object to clone is null or not a game object");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            if (parent != null) { copy.tr.parentT = parent; parent.children.Add(copy.tr); }
            else if (!src.isAsset && src.tr.parentT != null) { copy.tr.localPosition = src.tr.position; copy.tr.localRotation = src.tr.rotation; }
            if (pos.HasValue) copy.tr.position = pos.Value;
            if (rot.HasValue) copy.tr.rotation = rot.Value;
            if (copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? copy : map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, true);
            g.tag = src.tag; g.layer = src.layer;
            g.active = src.active;
            map[src] = g;
            map[src.tr] = g.tr;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = NewComponent(g, c.GetType());
            foreach (var ch in src.tr.children)
            {
                var cg = CloneTree(ch.go, map);
                cg.tr.parentT = g.tr; g.tr.children.Add(cg.tr);
            }
            return g;
        }
        static bool Copied(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsStatic) return false;
            // Every field declared in the assembly that holds Engine is copied whatever its
            // access. Unity's Instantiate copies only serialized fields and leaves private
            // unserialized fields at their initial values, so a clone here can carry state that a
            // Unity clone would not have.
            if (f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (Copied(f) && !f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }
        /// <summary>
        /// Generic dictionaries and delegates are copied here as well, which Unity's serializer
        /// skips on Instantiate. A delegate whose target was cloned is rebound to the clone, and
        /// any other delegate keeps its original target.
        /// </summary>
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Delegate d:
                    Delegate result = null;
                    foreach (var one in d.GetInvocationList())
                        result = Delegate.Combine(result, one.Target is Object t && map.TryGetValue(t, out var mt)
                            ? Delegate.CreateDelegate(d.GetType(), mt, one.Method) : one);
                    return result;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, map));
                    return nl;
                case IDictionary dic when v.GetType().IsGenericType:
                    var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in dic) nd[e.Key] = CopyValue(e.Value, map);
                    return nd;
            }
            var type = v.GetType();
            if (type.IsValueType || type.IsPrimitive) return v;
            if (type.IsSerializable || type.Assembly == typeof(Engine).Assembly)
            {
                var c = Activator.CreateInstance(type, true);
                CopyFields(v, c, map);
                return c;
            }
            return v;
        }
    }

    public static class Time
    {
        public static float time, fixedTime, realtimeSinceStartup, unscaledTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = Engine.FrameTime;
        public static int frameCount;
        /// <summary>
        /// deltaTime is always 0.02 × timeScale, and realtimeSinceStartup only mirrors
        /// unscaledTime. In Unity both follow the real clock. For example, at timeScale 0.5 each
        /// Step adds 0.01 to time and 0.02 to unscaledTime.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        internal static void BeginFrame()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += Engine.FrameTime;
            realtimeSinceStartup = unscaledTime;
        }
        internal static void ResetStandIn()
        {
            time = fixedTime = realtimeSinceStartup = unscaledTime = 0;
            timeScale = 1f; frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            var s = message == null ? "Null" : message.ToString();
            Console.WriteLine(s);
            Engine.LogLines.Add(s);
        }
        /// <summary>
        /// Errors go to standard output and LogLines as ordinary lines prefixed "Error: ", unlike
        /// Unity's LogError, which logs at error level and adds no text.
        /// </summary>
        public static void LogError(object message) { Log("Error: " + message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return Engine.activeScene; }
        public static void LoadScene(string name) { Engine.RequestLoad(name); }
        public static void LoadScene(int index) { Engine.RequestLoad(index); }
    }
}
