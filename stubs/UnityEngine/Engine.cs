// Stand-in for the Unity engine's player loop: frames, time, script messages, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The host's handle on the engine: it steps frames and builds the scene.
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly one sixtieth of a second in this stub, unlike Unity, where the
        /// frame time follows the real time each frame took.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<AudioSource> audioSources = new List<AudioSource>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static bool inEndOfFrame;

        // Exceptions thrown by scripts and logged instead of stopping the frame (as Unity does).
        public static readonly List<Exception> LoggedExceptions = new List<Exception>();

        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();

            StartPending();
            // Update is the only per-frame script message sent here; Unity also sends FixedUpdate
            // and LateUpdate and runs physics each frame, none of which this stub does, so scripts
            // relying on those messages never see them.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Started && mb.m_Enabled && mb.gameObject.IsLive)
                    Messages.Send(mb, "Update");
            }

            ResumeCoroutines(false);
            RunInvokes();

            foreach (Animator animator in animators.ToArray())
                animator.Advance();
            foreach (AudioSource source in audioSources.ToArray())
                source.Advance(Time.unscaledDeltaTime);

            inEndOfFrame = true;
            try { ResumeCoroutines(true); }
            finally { inEndOfFrame = false; }

            ProcessDestroyQueue();
        }

        public static void Run(float seconds)
        {
            // Run rounds the requested time to whole frames at 60 per second, so for example 0.1
            // seconds gives 6 frames and 0.005 seconds gives 0 frames, running nothing.
            int frames = Mathf.RoundToInt(seconds * 60f);
            for (int i = 0; i < frames; i++)
                Step();
        }

        // Destroys every object now and clears the engine's state, so a test can build a new scene.
        public static void Reset()
        {
            // Scripts' OnDisable/OnDestroy may make new objects, so this repeats until none is left.
            for (int pass = 0; pass < 8 && objects.Count > 0; pass++)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.m_Destroyed && go.transform.m_Parent == null)
                        DestroyNow(go);
                }
                foreach (GameObject go in objects.ToArray())
                    DestroyNow(go);
            }

            objects.Clear();
            behaviours.Clear();
            animators.Clear();
            audioSources.Clear();
            colliders.Clear();
            cameras.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            resources.Clear();
            LoggedExceptions.Clear();
            inEndOfFrame = false;

            Settings.Load();
            Time.Reset();
            Input.Reset();
            UnityEngine.EventSystems.EventSystem.ResetCurrent();
            Application.ResetRecords();
            AssetBundle.ResetRegistry();
            WWW.ResetSettings();
            Social.ResetRecords();
            AndroidJavaObject.Calls.Clear();
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.gameObject.IsLive)
                    Messages.SendWithArgument(mb, "OnApplicationPause", paused);
            }
        }

        public static void ApplicationQuit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken && !mb.gameObject.IsAssetPart)
                    Messages.Send(mb, "OnApplicationQuit");
            }
        }

        // Live, non-asset root objects, in creation order.
        public static IReadOnlyList<GameObject> SceneRoots
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in objects)
                {
                    if (!go.m_Destroyed && !go.m_IsAsset && go.transform.m_Parent == null)
                        roots.Add(go);
                }
                return roots;
            }
        }

        // Takes a root object out of the scene: it becomes a prefab that only Instantiate copies.
        // Build a prefab by calling this on its root before adding components or children.
        public static void MakeAsset(GameObject go)
        {
            if (go.transform.m_Parent != null)
                go.transform.SetParent(null, false);
            go.m_IsAsset = true;
            MarkDormantSilently(go);
        }

        public static void RegisterPrefab(string resourcesPath, GameObject go)
        {
            MakeAsset(go);
            resources[resourcesPath] = go;
        }

        // ---- lifecycle ----

        static void StartPending()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_Enabled || !mb.gameObject.IsLive)
                        continue;
                    mb.m_Started = true;
                    any = true;
                    Messages.Send(mb, "Start");
                }
                if (!any)
                    break;
            }
        }

        internal static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb: behaviours.Add(mb); break;
                case Animator a: animators.Add(a); break;
                case AudioSource s: audioSources.Add(s); break;
                case Collider col: colliders.Add(col); break;
                case Camera cam: cameras.Add(cam); break;
            }
        }

        internal static void Unregister(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb:
                    behaviours.Remove(mb);
                    StopCoroutines(mb, null);
                    invokes.RemoveAll(e => ReferenceEquals(e.target, mb));
                    break;
                case Animator a: animators.Remove(a); break;
                case AudioSource s: audioSources.Remove(s); break;
                case Collider col: colliders.Remove(col); break;
                case Camera cam: cameras.Remove(cam); break;
            }
        }

        // The object has become active in the hierarchy: Awake/OnEnable for it and its active children.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.IsLive)
                    return;
                if (!c.m_Destroyed)
                    ComponentBecameLive(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (!go.IsLive)
                    return;
                if (child.gameObject.IsLive)
                    Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!c.m_Destroyed)
                    ComponentBecameDormant(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                Deactivate(child.gameObject);
        }

        internal static void ComponentBecameLive(Component c)
        {
            if (c.m_Live)
                return;
            c.m_Live = true;
            if (c is MonoBehaviour mb)
            {
                if (!mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    Messages.Send(mb, "Awake");
                }
                if (mb.m_Live && mb.m_Enabled && !mb.m_EnableNotified && !mb.m_Destroyed)
                {
                    mb.m_EnableNotified = true;
                    Messages.Send(mb, "OnEnable");
                }
            }
            else
            {
                c.OnBecameLive();
            }
        }

        internal static void ComponentBecameDormant(Component c)
        {
            if (!c.m_Live)
                return;
            c.m_Live = false;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnableNotified)
                {
                    mb.m_EnableNotified = false;
                    Messages.Send(mb, "OnDisable");
                }
                StopCoroutines(mb, null);
            }
            else
            {
                c.OnBecameDormant();
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb)
            {
                if (!mb.m_Live)
                    return;
                if (mb.m_Enabled && !mb.m_EnableNotified)
                {
                    mb.m_EnableNotified = true;
                    Messages.Send(mb, "OnEnable");
                }
                else if (!mb.m_Enabled && mb.m_EnableNotified)
                {
                    mb.m_EnableNotified = false;
                    Messages.Send(mb, "OnDisable");
                }
            }
            else
            {
                b.OnEnabledChanged();
            }
        }

        static void MarkDormantSilently(GameObject go)
        {
            foreach (Component c in go.m_Components)
            {
                c.m_Live = false;
                if (c is MonoBehaviour mb)
                {
                    mb.m_EnableNotified = false;
                    StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in go.transform.m_Children)
                MarkDormantSilently(child.gameObject);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (!obj.m_Destroyed && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the Transform component of a GameObject is not permitted. Destroy the GameObject instead: " + t.name);
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.IsLive)
                Deactivate(go);
            SendOnDestroy(go);
            Transform t = go.transform;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
            }
            MarkDestroyed(go);
        }

        static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                    Messages.Send(mb, "OnDestroy");
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                SendOnDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                c.m_Live = false;
                Unregister(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                MarkDestroyed(child.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            ComponentBecameDormant(c);
            if (c is MonoBehaviour mb && mb.m_Awoken)
                Messages.Send(mb, "OnDestroy");
            c.gameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
            Unregister(c);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", owner);
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    Complete(co);
                    return;
                }
            }
            catch (Exception e)
            {
                LogException(e, co.owner);
                Complete(co);
                return;
            }
            if (co.done)
                return;

            object y = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            co.yieldInEndOfFrame = inEndOfFrame;
            co.wait = y;
            switch (y)
            {
                case null:
                    co.kind = WaitKind.NextFrame;
                    break;
                case WaitForSeconds w:
                    co.kind = WaitKind.ScaledTime;
                    co.resumeAt = Time.s_Time + w.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.kind = WaitKind.EndOfFrame;
                    break;
                case Coroutine other:
                    co.kind = WaitKind.Coroutine;
                    break;
                case CustomYieldInstruction _:
                    co.kind = WaitKind.Custom;
                    break;
                case IEnumerator nested:
                    Coroutine child = new Coroutine(co.owner, nested);
                    co.child = child;
                    co.wait = child;
                    co.kind = WaitKind.Coroutine;
                    coroutines.Add(child);
                    Advance(child);
                    break;
                default:
                    co.kind = WaitKind.NextFrame;
                    break;
            }
        }

        // A coroutine ran to its end: whoever waits on it continues at once, as in Unity.
        static void Complete(Coroutine co)
        {
            Finish(co);
            foreach (Coroutine waiter in coroutines.ToArray())
            {
                if (!waiter.done && waiter.kind == WaitKind.Coroutine && ReferenceEquals(waiter.wait, co)
                    && !waiter.owner.m_Destroyed && waiter.owner.gameObject.IsLive)
                    Advance(waiter);
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.m_Destroyed || !co.owner.gameObject.IsLive)
                {
                    Stop(co);
                    continue;
                }
                if (IsReady(co, endOfFrame))
                    Advance(co);
            }
        }

        static bool IsReady(Coroutine co, bool endOfFrame)
        {
            int frame = Time.frameCount;
            if (co.kind == WaitKind.EndOfFrame)
                return endOfFrame && (frame > co.yieldFrame || !co.yieldInEndOfFrame);
            if (endOfFrame)
                return false;
            switch (co.kind)
            {
                case WaitKind.NextFrame:
                    return frame > co.yieldFrame;
                case WaitKind.ScaledTime:
                    return frame > co.yieldFrame && Time.s_Time + 1e-6 >= co.resumeAt;
                case WaitKind.Coroutine:
                    return ((Coroutine)co.wait).done;
                case WaitKind.Custom:
                    return frame > co.yieldFrame && !((CustomYieldInstruction)co.wait).keepWaiting;
            }
            return true;
        }

        internal static void Stop(Coroutine co)
        {
            if (co.done)
                return;
            Finish(co);
            if (co.child != null)
                Stop(co.child);
        }

        // Stops the owner's coroutines; with a routine given, only the one running that enumerator.
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (ReferenceEquals(co.owner, owner) && (routine == null || ReferenceEquals(co.routine, routine)))
                    Stop(co);
            }
        }

        // ---- invokes ----

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled)
                    continue;
                if (e.target.m_Destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (Time.s_Time + 1e-6 < e.due)
                    continue;
                if (e.rate < 0)
                {
                    e.cancelled = true;
                    invokes.Remove(e);
                }
                else
                {
                    e.due += e.rate;
                }
                MethodInfo method = Messages.Find(e.target.GetType(), e.methodName, 0);
                if (method == null)
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.methodName + " couldn't be called.");
                else
                    Messages.Call(e.target, method, null);
            }
        }

        internal static void LogException(Exception e, Object context)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null)
                e = tie.InnerException;
            LoggedExceptions.Add(e);
            Debug.LogException(e, context);
        }
    }

    internal enum WaitKind { NextFrame, ScaledTime, EndOfFrame, Coroutine, Custom }

    internal sealed class InvokeEntry
    {
        public MonoBehaviour target;
        public string methodName;
        public double due;
        public float rate = -1f;
        public bool cancelled;
    }

    // Script messages by name through reflection, private methods included, cached per type.
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        // Every method of that name on the script's type and its script base types, most derived first.
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    if (!list.Exists(other => SameParameters(other, m)))
                        list.Add(m);
                }
            }
            found = list.ToArray();
            cache[(type, name)] = found;
            return found;
        }

        static bool SameParameters(MethodInfo a, MethodInfo b)
        {
            ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
            if (pa.Length != pb.Length)
                return false;
            for (int i = 0; i < pa.Length; i++)
            {
                if (pa[i].ParameterType != pb[i].ParameterType)
                    return false;
            }
            return true;
        }

        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            foreach (MethodInfo m in Methods(type, name))
            {
                if (m.GetParameters().Length == parameterCount)
                    return m;
            }
            return null;
        }

        // Calls a parameterless message if the script has it; returns what it returned.
        internal static object Send(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            return m == null ? null : Call(mb, m, null);
        }

        // Calls name(arg) if there is a one-parameter method taking it, else name() if there is one.
        // Returns false if the script has no such method.
        internal static bool SendWithArgument(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo[] methods = Methods(mb.GetType(), name);
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && Accepts(ps[0].ParameterType, arg))
                {
                    Call(mb, m, new object[] { arg ?? DefaultOf(ps[0].ParameterType) });
                    return true;
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    Call(mb, m, null);
                    return true;
                }
            }
            return false;
        }

        static bool Accepts(Type parameterType, object arg)
        {
            if (arg == null)
                return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
            return parameterType.IsInstanceOfType(arg);
        }

        static object DefaultOf(Type t)
        {
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        internal static object Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Engine.LogException(e, target);
                return null;
            }
        }
    }

    public static class Time
    {
        internal static double s_Time;
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)s_Time; } }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f)
                    throw new ArgumentException("Time.timeScale can't be negative");
                s_TimeScale = value;
            }
        }

        internal static void Advance()
        {
            frameCount++;
            // Both deltas are derived from the fixed FrameTime rather than measured, unlike Unity:
            // with timeScale 0.5, deltaTime is 1/120 and Time.time grows by that much per frame,
            // while unscaledDeltaTime stays 1/60.
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * s_TimeScale;
            s_Time += deltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_TimeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal Coroutine child;
        internal object wait;
        internal WaitKind kind;
        internal double resumeAt;
        internal int yieldFrame;
        internal bool yieldInEndOfFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }
}
