// Stand-in for the Unity engine: the player loop the host drives (frames, life cycle, coroutines, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static int deferDepth;
        static string pendingScene;
        static LoadSceneMode pendingMode;
        static AsyncOperation pendingOperation;
        static double fixedAccumulator;

        public static Action<string> SceneBuilder;

        public static bool QuitRequested { get; internal set; }

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double time;
            public float repeat;
        }

        public static void Tick(float deltaTime)
        {
            // While a web request is out, a frame lasts its time for real, so a wait counted in frames measures the network's.
            if (WebExchange.pending > 0) System.Threading.Thread.Sleep((int)(deltaTime * 1000));
            Time.Advance(deltaTime);
            Input.BeginFrame();
            if (pendingScene != null) PerformSceneLoad();

            fixedAccumulator += Time.deltaTime;
            int steps = 0;
            // At most five fixed steps run per frame, and any time still owed is then dropped;
            // Unity instead limits how far a frame may catch up through Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime && steps < 5)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                RunStarts();
                CallAll("FixedUpdate");
                RunCoroutines(typeof(WaitForFixedUpdate));
            }
            if (steps == 5) fixedAccumulator = 0;

            RunStarts();
            CallAll("Update");
            RunInvokes();
            RunCoroutines(null);
            CallAll("LateUpdate");
            RunCoroutines(typeof(WaitForEndOfFrame));
            ProcessDestroyQueue(false);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                MarkDestroyed(g);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            deferred.Clear();
            deferDepth = 0;
            pendingScene = null;
            pendingOperation = null;
            fixedAccumulator = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.Load();
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.isDestroyed) Call(b, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        // Registry

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.isDestroyed) yield return g;
            }
        }

        internal static int RootIndex(GameObject g)
        {
            int i = 0;
            foreach (GameObject o in objects)
            {
                if (o == g) return i;
                if (o.transform.parent == null) i++;
            }
            return 0;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in LiveObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g))
                {
                    yield return g;
                    continue;
                }
                foreach (Component c in g.components.ToArray())
                {
                    if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        // Life cycle

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.owner.isAsset) return;
            behaviours.Add(b);
            if (deferDepth > 0)
            {
                deferred.Add(b);
                return;
            }
            Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.isDestroyed || !b.owner.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (!b.isDestroyed && b.enabledFlag && !b.enableCalled && b.owner.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void BeginDefer() { deferDepth++; }

        internal static void EndDefer()
        {
            deferDepth--;
            if (deferDepth > 0) return;
            MonoBehaviour[] list = deferred.ToArray();
            deferred.Clear();
            foreach (MonoBehaviour b in list)
            {
                Wake(b);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || b.isDestroyed || !b.awoken) return;
            if (b.enabledFlag) Wake(b);
            else Sleep(b);
        }

        internal static void ActivationChanged(GameObject g, bool active)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(g, list);
            foreach (GameObject o in list)
            {
                foreach (Component c in o.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.isDestroyed) continue;
                    if (active)
                    {
                        if (deferDepth > 0 && !b.awoken) continue;
                        Wake(b);
                    }
                    else
                    {
                        Sleep(b);
                        StopAllCoroutines(b);
                    }
                }
            }
        }

        static void Collect(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform c in g.transform.children.ToArray())
            {
                if (c.owner.activeFlag) Collect(c.owner, list);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || b.isDestroyed || !b.awoken || !b.isActiveAndEnabled) continue;
                b.started = true;
                Call(b, "Start");
            }
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && !b.isDestroyed && b.isActiveAndEnabled) Call(b, method);
            }
        }

        // Reflection calls

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(AllInstance))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour b, string method)
        {
            MethodInfo m = FindMethod(b.GetType(), method, 0);
            if (m == null) return false;
            Invoke(b, m, null);
            return true;
        }

        internal static void CallByName(Object o, string method)
        {
            MethodInfo m = FindMethod(o.GetType(), method, 0);
            if (m != null) Invoke(o, m, null);
        }

        static void Invoke(Object target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                IEnumerator routine = result as IEnumerator;
                MonoBehaviour b = target as MonoBehaviour;
                if (routine != null && b != null) StartCoroutine(b, routine, m.Name);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static bool SendMessageTo(GameObject g, string method, object value)
        {
            bool any = false;
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.isDestroyed) continue;
                MethodInfo m = FindMethod(b.GetType(), method, 1);
                object[] args = new object[] { value };
                if (m == null)
                {
                    m = FindMethod(b.GetType(), method, 0);
                    args = null;
                }
                if (m == null) continue;
                any = true;
                Invoke(b, m, args);
            }
            return any;
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.isDestroyed || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.root = routine;
            co.methodName = methodName;
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine co, string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner != owner) continue;
                if ((routine != null && c.root == routine) || (co != null && c == co) || (methodName != null && c.methodName == methodName))
                {
                    Finish(c);
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == owner) Finish(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c.finished = true;
            c.stack.Clear();
            c.waitingOn = null;
            coroutines.Remove(c);
        }

        static void Step(Coroutine co)
        {
            while (!co.finished)
            {
                if (co.stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.finished) return;
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is CustomYieldInstruction)
                {
                    if (!((CustomYieldInstruction)y).keepWaiting) continue;
                    Wait(co, y);
                    return;
                }
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds) co.resumeTime = Time.timeDouble + ((WaitForSeconds)y).seconds;
                Wait(co, y);
                return;
            }
        }

        static void Wait(Coroutine co, object y)
        {
            co.waitingOn = y;
            co.yieldFrame = Time.frameCount;
        }

        static bool Ready(Coroutine co, Type phase)
        {
            object y = co.waitingOn;
            if (phase != null)
            {
                return y != null && y.GetType() == phase;
            }
            if (y is WaitForEndOfFrame || y is WaitForFixedUpdate) return false;
            if (y is WaitForSeconds) return Time.timeDouble >= co.resumeTime;
            if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
            if (y is Coroutine) return ((Coroutine)y).finished;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            return co.yieldFrame < Time.frameCount;
        }

        static void RunCoroutines(Type phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished) continue;
                if (co.owner.isDestroyed || !co.owner.owner.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(co, phase);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    continue;
                }
                if (ready)
                {
                    co.waitingOn = null;
                    Step(co);
                }
            }
        }

        // Invoke family

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = owner;
            e.method = method;
            e.time = Time.timeDouble + time;
            e.repeat = repeat;
            invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || Time.timeDouble < e.time) continue;
                if (e.owner.isDestroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                    if (e.time <= Time.timeDouble) e.time = Time.timeDouble + e.repeat;
                }
                else
                {
                    invokes.Remove(e);
                }
                if (!Call(e.owner, e.method))
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                }
            }
        }

        // Destruction

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (!Object.IsAlive(obj)) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeDouble + delay));
        }

        static void ProcessDestroyQueue(bool all)
        {
            foreach (KeyValuePair<Object, double> p in destroyQueue.ToArray())
            {
                if (!all && p.Value > Time.timeDouble) continue;
                destroyQueue.Remove(p);
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            GameObject g = obj as GameObject;
            if (g != null)
            {
                List<GameObject> list = new List<GameObject>();
                CollectAll(g, list);
                foreach (GameObject o in list)
                {
                    foreach (Component c in o.components.ToArray())
                    {
                        if (c is MonoBehaviour) Sleep((MonoBehaviour)c);
                    }
                }
                foreach (GameObject o in list)
                {
                    foreach (Component c in o.components.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null && b.awoken && !b.isDestroyed) Call(b, "OnDestroy");
                    }
                }
                g.transform.DetachFromParent();
                foreach (GameObject o in list)
                {
                    MarkDestroyed(o);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                MonoBehaviour b = comp as MonoBehaviour;
                if (b != null)
                {
                    Sleep(b);
                    if (b.awoken) Call(b, "OnDestroy");
                }
                comp.owner.components.Remove(comp);
                MarkComponentDestroyed(comp);
                return;
            }
            CallByName(obj, "OnDisable");
            CallByName(obj, "OnDestroy");
            obj.isDestroyed = true;
        }

        static void CollectAll(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform c in g.transform.children.ToArray())
            {
                CollectAll(c.owner, list);
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            g.isDestroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components)
            {
                MarkComponentDestroyed(c);
            }
        }

        static void MarkComponentDestroyed(Component c)
        {
            c.isDestroyed = true;
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            behaviours.Remove(b);
            StopAllCoroutines(b);
            CancelInvoke(b, null);
        }

        // Scenes

        internal static void RequestSceneLoad(string name, LoadSceneMode mode, AsyncOperation operation)
        {
            pendingScene = name;
            pendingMode = mode;
            pendingOperation = operation;
        }

        static void PerformSceneLoad()
        {
            AsyncOperation op = pendingOperation;
            if (op != null && !op.allowSceneActivation)
            {
                op.progressValue = 0.9f;
                return;
            }
            string name = pendingScene;
            LoadSceneMode mode = pendingMode;
            pendingScene = null;
            pendingOperation = null;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in objects.ToArray())
                {
                    if (!g.isDestroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
                }
                foreach (KeyValuePair<Object, double> p in destroyQueue.ToArray())
                {
                    if (!Object.IsAlive(p.Key)) destroyQueue.Remove(p);
                }
            }
            Scene scene = SceneManager.SetLoaded(name, mode);
            BeginDefer();
            try
            {
                if (SceneBuilder != null) SceneBuilder(name);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            EndDefer();
            Time.SceneLoaded();
            SceneManager.RaiseLoaded(scene, mode);
            if (op != null) op.Finish();
        }
    }
}
