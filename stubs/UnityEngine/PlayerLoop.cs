// Part of the stand-in for the Unity engine: the player loop the host drives (life cycle, coroutines, Invoke, messages, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Host API: plays Unity's frame loop. Frame() runs one frame, Run() runs frames for some game time,
    /// Reset() clears the whole scene (for tests), Quit() leaves the game, SceneRoots lists the scene's root objects.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>Every exception a script threw inside the loop (also logged to stderr, as Unity does).</summary>
        public static List<Exception> Exceptions = new List<Exception>();
        public static bool InFrame { get; private set; }

        internal static int assetMode;
        internal static readonly List<Component> ticked = new List<Component>();
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> delayedDestroy = new List<KeyValuePair<Object, double>>();
        static double fixedAcc;
        static bool inEndOfFrame;

        const int WaitFrame = 0, WaitTime = 1, WaitEOF = 2, WaitFixed = 3, WaitCo = 4, WaitCustom = 5, WaitAsync = 6;
        class InvokeEntry { public MonoBehaviour mb; public string name; public double due; public double rate; public bool dead; }

        public static IEnumerable<GameObject> SceneRoots => scene.Where(g => !g.destroyed && g.tr.parentT == null).ToList();

        internal static void Register(GameObject g) => scene.Add(g);
        internal static IEnumerable<GameObject> LiveObjects() => scene.Where(g => !g.destroyed);
        internal static int RootIndex(Transform t) => SceneRoots.ToList().IndexOf(t.go);

        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            double end = Time.unscaledTimeD + seconds - 1e-6;
            while (Time.unscaledTimeD < end) Frame(deltaTime);
        }

        public static void Frame(float deltaTime)
        {
            InFrame = true;
            try
            {
                SceneManagement.SceneManager.ProcessPending();
                Time.BeginFrame(deltaTime);
                behaviours.RemoveAll(b => b.destroyed);
                FlushDestroy();
                RunStarts();

                fixedAcc += Time.deltaTimeD;
                int steps = 0;
                float fdt = Time.fixedDeltaTime;
                while (fdt > 0 && fixedAcc >= fdt - 1e-7 && steps++ < 1000)
                {
                    fixedAcc -= fdt;
                    Time.BeginFixed();
                    foreach (var mb in behaviours.ToList()) if (Runs(mb)) Hooks(mb).fixedUpdate?.Invoke();
                    foreach (var co in coroutines.ToList()) if (!co.done && co.kind == WaitFixed) Step(co);
                    Time.EndFixed();
                    FlushDestroy();
                    RunStarts();
                }

                foreach (var mb in behaviours.ToList()) if (Runs(mb)) Hooks(mb).update?.Invoke();
                FlushDestroy();
                foreach (var c in ticked.ToList()) if (!c.destroyed) try { c.EngineTick(Time.deltaTime); } catch (Exception e) { LogException(e); }

                foreach (var e in invokes.ToList())
                {
                    if (e.dead) continue;
                    if (e.mb.destroyed) { e.dead = true; continue; }
                    if (Time.timeD + 1e-6 < e.due) continue;
                    if (e.rate > 0) e.due += e.rate; else e.dead = true;
                    CallByName(e.mb, e.name, null, out bool found);
                    if (!found) { e.dead = true; Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called."); }
                }
                invokes.RemoveAll(e => e.dead);

                foreach (var co in coroutines.ToList())
                {
                    if (co.done) continue;
                    if (co.owner.destroyed) { co.done = true; continue; }
                    if (Ready(co)) Step(co);
                }
                coroutines.RemoveAll(c => c.done);
                FlushDestroy();
                RunStarts();

                foreach (var mb in behaviours.ToList()) if (Runs(mb)) Hooks(mb).lateUpdate?.Invoke();
                FlushDestroy();

                // Nothing is drawn in this stub: the render step only sends OnPreCull, OnPreRender
                // and OnPostRender to running scripts on enabled scene cameras, ordered by depth,
                // and sends OnBecameVisible or OnBecameInvisible when a renderer's visibility
                // under Camera.Sees changes; other Unity render messages, such as
                // OnWillRenderObject or OnRenderImage, are never sent.
                Render();
                inEndOfFrame = true;
                foreach (var co in coroutines.ToList()) if (!co.done && co.kind == WaitEOF) Step(co);
                inEndOfFrame = false;
                coroutines.RemoveAll(c => c.done);

                for (int i = delayedDestroy.Count - 1; i >= 0; i--)
                    if (delayedDestroy[i].Value <= Time.timeD + 1e-6) { QueueDestroy(delayedDestroy[i].Key, 0); delayedDestroy.RemoveAt(i); }
                FlushDestroy();
                scene.RemoveAll(g => g.destroyed);
                SceneManagement.SceneManager.ProcessPending();
            }
            finally { InFrame = false; inEndOfFrame = false; }
        }

        /// <summary>Host API: the player leaves the game: it goes to the background (OnApplicationPause(true)), then Application.Quit.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationPause", true);
            Application.Quit();
        }

        /// <summary>A message to every script of the active objects (application messages).</summary>
        internal static void Broadcast(string name, object arg)
        {
            foreach (var g in LiveObjects().Where(g => g.activeInHierarchy).ToList()) SendTo(g, name, arg);
        }

        public static void Reset()
        {
            foreach (var g in scene.ToList())
                if (!g.destroyed && g.tr.parentT == null)
                    try { DestroyGameObject(g); } catch (Exception e) { Console.Error.WriteLine(e); }
            scene.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); delayedDestroy.Clear(); Exceptions.Clear();
            fixedAcc = 0;
            Time.ResetAll();
            Resources.ClearCache();
            Camera.allList.Clear(); Renderer.allList.Clear(); ticked.Clear();
            SceneManagement.SceneManager.ResetAll();
            RenderSettings.ResetAll();
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.started && mb.enabledField && mb.go.activeInHierarchy;

        // ---- life cycle ----
        internal static void ActivateComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Awake(mb);
                if (mb.enabledField && !mb.destroyed && mb.go.activeInHierarchy) Enable(mb);
            }
            else { c.awoken = true; if (c is Behaviour b) b.enabledCalled = b.enabledField; c.EngineActivated(); }
        }
        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            behaviours.Add(mb);
            CallMessage(mb, "Awake");
        }
        static void Enable(MonoBehaviour mb)
        {
            if (mb.enabledCalled) return;
            mb.enabledCalled = true;
            CallMessage(mb, "OnEnable");
            if (!mb.started && !mb.destroyed) pendingStart.Add(mb);
        }
        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            CallMessage(mb, "OnDisable");
        }
        internal static void EnableComponent(Behaviour b) { if (b is MonoBehaviour mb) Enable(mb); else b.enabledCalled = true; }
        internal static void DisableComponent(Behaviour b) { if (b is MonoBehaviour mb) Disable(mb); else b.enabledCalled = false; }

        internal static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToList())
            {
                if (c.destroyed || !g.activeInHierarchy) continue;
                ActivateComponent(c);
            }
            foreach (var ch in g.tr.children.ToList())
                if (!ch.destroyed && ch.go.activeInHierarchy) Activate(ch.go);
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToList())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) { Disable(mb); StopCoroutines(mb, x => true); }
                else if (c is Behaviour b) b.enabledCalled = false;
            }
            foreach (var ch in g.tr.children.ToList())
                if (!ch.destroyed && ch.go.activeSelfField) Deactivate(ch.go);
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var list = pendingStart.ToList();
                pendingStart.Clear();
                foreach (var mb in list)
                {
                    if (mb.destroyed || mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    var r = CallMessage(mb, "Start");
                    if (r is IEnumerator e && mb.go.activeInHierarchy) StartCoroutine(mb, e, "Start");
                }
            }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o, float t)
        {
            if (t > 0) delayedDestroy.Add(new KeyValuePair<Object, double>(o, Time.timeD + t));
            else if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }
        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                var l = destroyQueue.ToList(); destroyQueue.Clear();
                foreach (var o in l) if (!Object.IsNull(o)) DestroyNow(o);
            }
        }
        internal static void DestroyNow(Object o)
        {
            switch (o)
            {
                case GameObject g: DestroyGameObject(g); break;
                case Transform t: Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); break;
                case Component c:
                    if (c is MonoBehaviour mb && mb.enabledCalled) Disable(mb);
                    DestroyComponent(c);
                    c.go?.comps.Remove(c);
                    break;
                default: o.destroyed = true; break;
            }
        }
        static void DestroyGameObject(GameObject g)
        {
            if (g.destroyed) return;
            var all = g.Walk(true).ToList();
            foreach (var x in all)
                if (x.inScene && x.activeInHierarchy)
                    foreach (var c in x.comps.ToList()) if (c is MonoBehaviour mb && !mb.destroyed) Disable(mb);
            foreach (var x in all) foreach (var c in x.comps.ToList()) if (!c.destroyed) DestroyComponent(c);
            g.tr.SetParentRaw(null);
            foreach (var x in all) x.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) CallMessage(mb, "OnDestroy");
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
                pendingStart.Remove(mb);
            }
            c.EngineRemoved();
            c.destroyed = true;
        }

        // ---- messages by name ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };
        internal static MethodInfo[] Methods(Type type, string name)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, name), out var m)) return m;
                var list = new List<MethodInfo>();
                for (var t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1 && !list.Any(x => x.GetBaseDefinition() == mi.GetBaseDefinition()))
                            list.Add(mi);
                return methodCache[(type, name)] = list.ToArray();
            }
        }
        static MethodInfo Pick(Type type, string name, object arg)
        {
            var ms = Methods(type, name);
            if (ms.Length == 0) return null;
            if (arg != null) foreach (var m in ms) { var p = m.GetParameters(); if (p.Length == 1 && p[0].ParameterType.IsInstanceOfType(arg)) return m; }
            foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
            return ms[0];
        }
        static object Call(object target, MethodInfo m, object arg)
        {
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1) args = new[] { arg != null && ps[0].ParameterType.IsInstanceOfType(arg) ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null)) };
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { LogException(e); return null; }
        }
        /// <summary>Calls a 0-parameter life-cycle message (Awake, Start, OnEnable...) if the script has it.</summary>
        internal static object CallMessage(object target, string name)
        {
            foreach (var m in Methods(target.GetType(), name)) if (m.GetParameters().Length == 0) return Call(target, m, null);
            return null;
        }
        internal static object CallByName(MonoBehaviour mb, string name, object arg, out bool found)
        {
            var m = Pick(mb.GetType(), name, arg);
            found = m != null;
            return m == null ? null : Call(mb, m, arg);
        }
        internal static bool SendTo(GameObject g, string name, object arg)
        {
            bool got = false;
            foreach (var c in g.comps.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                var m = Pick(mb.GetType(), name, arg);
                if (m == null) continue;
                got = true;
                var r = Call(mb, m, arg);
                if (r is IEnumerator e && g.activeInHierarchy && g.inScene) StartCoroutine(mb, e, name);
            }
            return got;
        }
        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal sealed class HookSet { public Action update, fixedUpdate, lateUpdate; }
        static HookSet Hooks(MonoBehaviour mb)
        {
            if (mb.hooks != null) return mb.hooks;
            Action Make(string n)
            {
                var m = Methods(mb.GetType(), n).FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null) return null;
                return () => Call(mb, m, null);
            }
            return mb.hooks = new HookSet { update = Make("Update"), fixedUpdate = Make("FixedUpdate"), lateUpdate = Make("LateUpdate") };
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in coroutines.ToList()) if (co.owner == (object)owner && !co.done && match(co)) co.done = true;
        }
        static bool Ready(Coroutine co)
        {
            try
            {
                switch (co.kind)
                {
                    case WaitFrame: return Time.frameCount > co.frame;
                    case WaitTime: return Time.timeD + 1e-6 >= co.until;
                    case WaitCustom: return !((CustomYieldInstruction)co.waitOn).keepWaiting;
                    case WaitAsync: return ((AsyncOperation)co.waitOn).isDone;
                    case WaitCo: return ((Coroutine)co.waitOn).done;
                    default: return false;
                }
            }
            catch (Exception e) { LogException(e); co.done = true; return false; }
        }
        static void Step(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || co.done) { Finish(co); return; }
            var y = co.routine.Current;
            co.waitOn = null;
            switch (y)
            {
                case null: co.kind = WaitFrame; co.frame = Time.frameCount; break;
                case WaitForSeconds w: co.kind = WaitTime; co.until = Time.timeD + w.seconds; break;
                case WaitForEndOfFrame _: co.kind = WaitEOF; break;
                case WaitForFixedUpdate _: co.kind = WaitFixed; break;
                case Coroutine c:
                    if (c.done) { co.kind = WaitFrame; co.frame = Time.frameCount; }
                    else { co.kind = WaitCo; co.waitOn = c; (c.waiters ??= new List<Coroutine>()).Add(co); }
                    break;
                case CustomYieldInstruction cy: co.kind = WaitCustom; co.waitOn = cy; break;
                case AsyncOperation a: co.kind = WaitAsync; co.waitOn = a; break;
                case IEnumerator e:
                    var nested = new Coroutine { owner = co.owner, routine = e };
                    co.kind = WaitCo; co.waitOn = nested; nested.waiters = new List<Coroutine> { co };
                    coroutines.Add(nested);
                    Step(nested);
                    break;
                default: co.kind = WaitFrame; co.frame = Time.frameCount; break;
            }
        }
        static void Finish(Coroutine co)
        {
            co.done = true;
            if (co.waiters == null) return;
            foreach (var w in co.waiters.ToList()) if (!w.done && w.kind == WaitCo && w.waitOn == co) Step(w);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            if (rate == 0) { Debug.LogError("InvokeRepeating: repeat rate must be greater than 0."); return; }
            invokes.Add(new InvokeEntry { mb = mb, name = name, due = Time.timeD + Math.Max(0, time), rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var e in invokes) if (e.mb == (object)mb && (name == null || e.name == name)) e.dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name) => invokes.Any(e => !e.dead && e.mb == (object)mb && (name == null || e.name == name));

        // ---- rendering stand-in: camera messages and visibility ----
        static void Render()
        {
            foreach (var cam in Camera.allList.Where(c => !c.destroyed && c.go.inScene && c.isActiveAndEnabled).OrderBy(c => c.depth).ToList())
            {
                foreach (var n in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                    foreach (var c in cam.go.comps.ToList())
                        if (c is MonoBehaviour mb && Runs(mb)) CallMessage(mb, n);
            }
            var cams = Camera.allList.Where(c => !c.destroyed && c.go.inScene && c.isActiveAndEnabled).ToList();
            foreach (var r in Renderer.allList.ToList())
            {
                if (r.destroyed || !r.go.inScene) continue;
                bool vis = r.enabled && r.go.activeInHierarchy && cams.Any(c => c.Sees(r));
                if (vis == r.visible) continue;
                r.visible = vis;
                foreach (var c in r.go.comps.ToList())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) CallMessage(mb, vis ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }
}
