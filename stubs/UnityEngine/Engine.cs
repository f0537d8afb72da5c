// Stand-in for the Unity engine's player loop (Unity engine, not available here): the frame loop that tests and the host call,
// the MonoBehaviour lifecycle, coroutines, Invoke and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        internal static readonly List<Collider> s_colliders = new List<Collider>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, MethodInfo method, double due)> s_invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        static readonly List<(Object obj, double due)> s_pendingDestroy = new List<(Object, double)>();
        static readonly HashSet<Object> s_destroying = new HashSet<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        // The frame loop's thread: Unity's API acts only there (a finalizer runs on another thread).
        internal static System.Threading.Thread s_mainThread;

        /// <summary>
        /// Each step sends Update and LateUpdate but never FixedUpdate, and Physics.Step runs
        /// exactly once per frame, after Update and the resumed coroutines; Unity instead runs its
        /// fixed-timestep physics loop zero or more times a frame, before Update.
        /// </summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            s_mainThread = System.Threading.Thread.CurrentThread;
            Time.Advance(deltaTime);
            foreach (Behaviour b in s_behaviours.ToArray())
                if (!b.m_started && b.m_onEnabled && !b.m_destroyed)
                {
                    b.m_started = true;
                    Call(b, "Start");
                }
            Each("Update");
            foreach (var inv in s_invokes.ToArray())
                if (inv.due <= Time.s_time + 1e-6)
                {
                    s_invokes.Remove(inv);
                    if (inv.owner)
                        Call(inv.owner, inv.method, new object[0]);
                }
            foreach (Coroutine c in s_coroutines.ToArray())
                if (!c.m_done && !c.m_endOfFrame && c.Ready())
                    Advance(c);
            Physics.Step();
            Each("LateUpdate");
            Render();
            foreach (Coroutine c in s_coroutines.ToArray())
                if (!c.m_done && c.m_endOfFrame)
                {
                    c.m_endOfFrame = false;
                    Advance(c);
                }
            // Deferred Destroy takes effect here, after rendering and after the end-of-frame
            // coroutines; Unity carries it out after the current update loop but before rendering.
            foreach (var p in s_pendingDestroy.ToArray())
                if (p.due <= Time.s_time + 1e-6)
                {
                    s_pendingDestroy.Remove(p);
                    if (p.obj)
                        DestroyNow(p.obj);
                }
            s_coroutines.RemoveAll(c => c.m_done);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            s_objects.RemoveAll(g => g.m_destroyed);
            s_colliders.RemoveAll(c => c.m_destroyed);
        }

        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (int i = (int)Math.Ceiling(seconds / deltaTime - 1e-4); i > 0; i--)
                Step(deltaTime);
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 1f / 30f)
        {
            for (double t = 0; !condition(); t += deltaTime)
            {
                if (t >= maxSeconds - 1e-6)
                    return false;
                Step(deltaTime);
            }
            return true;
        }

        public static void Reset()
        {
            for (int i = 0; i < 10 && s_objects.Any(g => g); i++)
                foreach (GameObject go in s_objects.ToArray())
                    if (go && go.m_transform.m_parent == null)
                        DestroyNow(go);
            s_objects.Clear();
            s_behaviours.Clear();
            s_colliders.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingDestroy.Clear();
            s_destroying.Clear();
            Resources.s_cache.Clear();
            Physics.s_contacts.Clear();
            Time.Reset();
            Screen.Reset();
            Input.gyro.rotationRateUnbiased = default;
            PlayerPrefs.DeleteAll();
            AndroidJavaClass.s_answers.Clear();
        }

        // Destroys every scene object that is not marked DontDestroyOnLoad (a scene load).
        internal static void UnloadScene()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (go && go.m_transform.m_parent == null && !go.m_dontDestroy)
                    DestroyNow(go);
        }

        // Nothing is drawn; the image effects of the enabled cameras get OnRenderImage with a screen-sized source and the screen (null).
        static void Render()
        {
            foreach (Behaviour cam in s_behaviours.ToArray())
                if (cam is Camera && cam.m_onEnabled)
                    foreach (Component c in cam.m_gameObject.m_components.ToArray())
                        if (c is MonoBehaviour b && b.m_onEnabled)
                            Call(b, "OnRenderImage", new RenderTexture(Screen.width, Screen.height, 24), null);
        }

        static void Each(string method)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
                if (b.m_started && b.m_onEnabled && !b.m_destroyed)
                    Call(b, method);
        }

        // The most derived instance method of that name and parameter count, whatever its access (messages are found by name).
        internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return s_methods[(type, name)] = found;
        }

        internal static void Call(Component c, string method, params object[] args) => Call(c, FindMethod(c.GetType(), method, args.Length), args);

        static void Call(Component c, MethodInfo m, object[] args)
        {
            if (m == null)
                return;
            try
            {
                object r = m.Invoke(c, args);
                // Any message that returns an IEnumerator is started as a coroutine here, Update
                // and Awake included; Unity accepts a coroutine only for some messages, such as
                // Start.
                if (r is IEnumerator e && c is MonoBehaviour mb)
                    mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Register(GameObject go)
        {
            go.m_inScene = true;
            s_objects.Add(go);
            foreach (Component c in go.m_components)
                Track(c);
            foreach (Transform child in go.m_transform.m_children)
                Register(child.m_gameObject);
        }

        static void Track(Component c)
        {
            if (c is Behaviour b)
                s_behaviours.Add(b);
            if (c is Collider col)
                s_colliders.Add(col);
        }

        internal static void Added(Component c)
        {
            if (!c.m_gameObject.m_inScene)
                return;
            Track(c);
            if (c is Behaviour b)
                Refresh(b);
        }

        internal static void Refresh(GameObject go)
        {
            if (!go.m_inScene || go.m_destroyed)
                return;
            foreach (Component c in go.m_components.ToArray())
                if (c is Behaviour b)
                    Refresh(b);
            foreach (Transform child in go.m_transform.m_children.ToArray())
                Refresh(child.m_gameObject);
        }

        internal static void Refresh(Behaviour b)
        {
            GameObject go = b.m_gameObject;
            if (b.m_destroyed || s_destroying.Contains(go) || !go.m_inScene)
                return;
            if (!go.activeInHierarchy && b is MonoBehaviour mb)
                StopCoroutinesOf(mb);
            if (go.activeInHierarchy && !b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake");
            }
            bool on = b.m_enabled && go.activeInHierarchy && !b.m_destroyed;
            if (on && !b.m_onEnabled)
            {
                b.m_onEnabled = true;
                Call(b, "OnEnable");
            }
            else if (!on && b.m_onEnabled)
            {
                b.m_onEnabled = false;
                Call(b, "OnDisable");
            }
        }

        internal static void ScheduleDestroy(Object obj, float t) => s_pendingDestroy.Add((obj, Time.s_time + t));

        internal static void DestroyNow(Object obj)
        {
            if (!s_destroying.Add(obj))
                return;
            if (obj is GameObject go)
            {
                var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.m_gameObject).ToArray();
                foreach (GameObject g in tree)
                    s_destroying.Add(g);
                var parts = tree.SelectMany(g => g.m_components).ToArray();
                foreach (Component c in parts)
                    Disable(c);
                foreach (Component c in parts)
                    if (c is Behaviour b && b.m_awoken)
                        Call(b, "OnDestroy");
                go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                foreach (GameObject g in tree)
                {
                    g.m_destroyed = true;
                    foreach (Component c in g.m_components)
                        c.m_destroyed = true;
                    s_destroying.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, while Unity refuses it and logs
                // an error.
                if (c is Transform)
                    return;
                Disable(c);
                if (c is Behaviour b && b.m_awoken)
                    Call(b, "OnDestroy");
                c.m_gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else
                obj.m_destroyed = true;
            s_destroying.Remove(obj);
        }

        static void Disable(Component c)
        {
            if (c is MonoBehaviour mb)
                StopCoroutinesOf(mb);
            if (c is Behaviour b && b.m_onEnabled)
            {
                b.m_onEnabled = false;
                Call(b, "OnDisable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            owner.m_coroutines.Add(c);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_owner == owner)
                Kill(routine);
        }

        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (Coroutine c in owner.m_coroutines.ToArray())
                Kill(c);
        }

        static void Kill(Coroutine c)
        {
            c.m_done = true;
            c.m_owner.m_coroutines.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            c.Clear();
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Kill(c);
                    return;
                }
                if (c.m_done)
                    return;
                if (!moved)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0)
                        Kill(c);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_stack.Push(nested);
                    // A WaitUntil predicate is first checked on the next frame, after Update.
                    if (nested is WaitUntil)
                    {
                        c.Wait(null);
                        return;
                    }
                    continue;
                }
                if (y is Coroutine other && other.m_done)
                    continue;
                c.Wait(y);
                return;
            }
        }

        /// <summary>
        /// When no zero-parameter method of that name exists, the entry is still queued and does
        /// nothing when due; Unity logs an error that the method could not be called.
        /// </summary>
        internal static void Invoke(MonoBehaviour owner, string method, float time) => s_invokes.Add((owner, FindMethod(owner.GetType(), method), Time.s_time + time));
    }
}
