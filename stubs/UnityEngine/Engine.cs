// Part of the plain stand-in for the Unity engine: the engine's own bookkeeping (objects, life cycle, coroutines, Invoke, Destroy, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly HashSet<GameObject> pendingSet = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        static int deferDepth;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string currentScene;

        internal static float time, timeSinceLevelLoad, unscaledTime, timeScale = 1f;
        internal static int frameCount;
        internal static bool inFrame;

        /// <summary>The frame whose end something made now waits for: the running one, or between frames the last one.</summary>
        internal static int ThisFrame => inFrame ? frameCount : frameCount - 1;

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Rate;
        }

        internal static void Reset()
        {
            foreach (GameObject go in Roots()) DestroyNow(go);
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); pending.Clear(); pendingSet.Clear(); deferDepth = 0;
            coroutines.Clear(); invokes.Clear(); destroys.Clear(); loads.Clear(); scenes.Clear();
            currentScene = null;
            time = timeSinceLevelLoad = unscaledTime = 0f; timeScale = 1f; frameCount = 0; inFrame = false;
        }

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            ActivationChanged(go);
        }

        internal static GameObject[] Objects() => objects.ToArray();

        internal static List<GameObject> Roots()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.transform.parentField == null) list.Add(go);
            return list;
        }

        // ---- life cycle ----

        internal static void BeginDefer() => deferDepth++;

        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            deferDepth = 0;
            while (pending.Count > 0)
            {
                GameObject go = pending[0];
                pending.RemoveAt(0);
                pendingSet.Remove(go);
                SyncTree(go);
            }
        }

        internal static void FlushPending() { deferDepth++; EndDefer(); }

        internal static void ActivationChanged(GameObject go)
        {
            if (deferDepth > 0) { Queue(go); return; }
            SyncTree(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b)
            {
                behaviours.Add(b);
                if (deferDepth > 0) { Queue(c.go); return; }
                Sync(b);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null) return;
            if (deferDepth > 0) { Queue(b.go); return; }
            Sync(b);
        }

        static void Queue(GameObject go)
        {
            if (pendingSet.Add(go)) pending.Add(go);
        }

        static void SyncTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b) Sync(b);
            foreach (Transform child in go.transform.children.ToArray())
                SyncTree(child.go);
        }

        /// <summary>Brings one behaviour in line with its object: Awake once when first active, then OnEnable/OnDisable as it turns on or off.</summary>
        internal static void Sync(Behaviour b)
        {
            if (b.destroyed || b.go == null || b.go.destroyed) return;
            if (b.go.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                b.EngineAwake();
                if (b.destroyed) return;
            }
            bool active = b.go.activeInHierarchy;
            bool on = active && b.enabled;
            if (on && !b.enableCalled && b.awoken)
            {
                b.enableCalled = true;
                b.EngineOnEnable();
            }
            else if (!on && b.enableCalled)
            {
                b.enableCalled = false;
                b.EngineOnDisable();
            }
            if (!active) b.EngineDeactivated();
        }

        // ---- messages by name ----

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsAbstract) list.Add(m);
            return methodCache[(type, name)] = list.ToArray();
        }

        internal static bool HasMethod(MonoBehaviour mb, string name) => Methods(mb.GetType(), name).Length > 0;

        /// <summary>Calls the named method with the arguments, or with none when it takes none; one returning IEnumerator is started as a coroutine. Exceptions are logged.</summary>
        internal static bool CallMessage(MonoBehaviour mb, string name, object[] args = null)
        {
            MethodInfo m = Pick(Methods(mb.GetType(), name), args);
            if (m == null) return false;
            object result = null;
            try { result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            if (result is IEnumerator routine && mb.go != null) StartCoroutine(mb, routine);
            return true;
        }

        static MethodInfo Pick(MethodInfo[] methods, object[] args)
        {
            int n = args?.Length ?? 0;
            foreach (MethodInfo m in methods)
                if (m.GetParameters().Length == n) return m;
            foreach (MethodInfo m in methods)
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        /// <summary>Calls a message on every started, enabled behaviour of an active object.</summary>
        internal static void CallOnAll(string name)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour mb && b.started && b.isActiveAndEnabled && HasMethod(mb, name))
                    CallMessage(mb, name);
        }

        internal static void RunStarts()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour mb && !b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    CallMessage(mb, "Start");
                }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.go != null && !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner };
            c.Stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs inside it at once.</summary>
        static void Advance(Coroutine c)
        {
            try
            {
                while (c.Stack.Count > 0 && !c.Done)
                {
                    IEnumerator top = c.Stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.Stack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        c.Stack.Push(nested);
                        continue;
                    }
                    c.Waiting = top.Current;
                    c.YieldFrame = ThisFrame;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            c.Done = true;
            coroutines.Remove(c);
        }

        /// <summary>Not before the next frame; an AsyncOperation or WWW not before it is done.</summary>
        static bool Ready(Coroutine c)
        {
            if (frameCount <= c.YieldFrame) return false;
            // Any yielded object other than an AsyncOperation or a WWW, null included, lets the
            // coroutine go on at the next frame. Unity holds a WaitForSeconds until that many
            // scaled seconds have passed and resumes a WaitForEndOfFrame within the same frame, so
            // here each wait of that kind lasts one frame.
            switch (c.Waiting)
            {
                case AsyncOperation a: return a.isDone;
                case WWW w: return w.isDone;
                default: return true;
            }
        }

        /// <summary>Coroutines of destroyed or inactive objects end.</summary>
        internal static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Done) continue;
                MonoBehaviour o = c.Owner;
                if (o.destroyed || (o.go != null && !o.go.activeInHierarchy)) { c.Done = true; coroutines.Remove(c); continue; }
                if (Ready(c)) Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (ReferenceEquals(c.Owner, owner))
                {
                    c.Done = true;
                    coroutines.Remove(c);
                }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = time + delay, Rate = rate });
        }

        internal static void RemoveInvokes(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.Owner == owner && i.Method == method);

        internal static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || time < i.Due) continue;
                if (i.Owner.destroyed) { invokes.Remove(i); continue; }
                if (i.Rate > 0) i.Due += i.Rate; else invokes.Remove(i);
                if (!CallMessage(i.Owner, i.Method)) Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(GameObject obj, float delay)
        {
            destroys.Add((obj, delay > 0 ? time + delay : -1f));
        }

        internal static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.due > time) continue;
                destroys.Remove(d);
                if (!d.obj.destroyed) DestroyNow(d.obj);
            }
        }

        /// <summary>OnDisable and OnDestroy, then the object (with its children and components) is gone.</summary>
        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            var tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.enableCalled && !b.destroyed)
                    {
                        b.enableCalled = false;
                        b.EngineOnDisable();
                    }
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.awoken && !b.destroyed)
                        b.EngineOnDestroy();
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components) Gone(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            Transform t = go.transform;
            t.parentField?.children.Remove(t);
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transform.children.ToArray()) Collect(c.go, list);
        }

        static void Gone(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b)
            {
                behaviours.Remove(b);
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    invokes.RemoveAll(i => ReferenceEquals(i.Owner, mb));
                }
            }
        }

        // ---- scenes ----

        /// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds the named scene; its objects wake once it is built.</summary>
        internal static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in Roots())
                if (!go.dontDestroyOnLoad) DestroyNow(go);
            currentScene = name;
            timeSinceLevelLoad = 0f;
            BeginDefer();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { EndDefer(); }
        }

        internal static void RunLoads()
        {
            foreach (AsyncOperation a in loads.ToArray())
            {
                // Unlike Unity, where progress follows the real loading, a load here always takes
                // four frames after the one it started in. Progress reads 0.3, 0.6 and 0.9 on the
                // first three of them; on the fourth the scene is built, progress becomes 1 and
                // isDone turns true.
                if (a.startFrame >= frameCount) continue;
                a.step++;
                if (a.step < 4)
                {
                    a.progressField = Math.Min(0.9f, a.step * 0.3f);
                    continue;
                }
                loads.Remove(a);
                LoadScene(a.sceneName);
                a.progressField = 1f;
                a.isDoneField = true;
            }
        }
    }
}
