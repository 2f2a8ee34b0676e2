// Stand-in for the Unity engine, which does not run here: only the members that the game scripts
// call, each doing what they rely on, and a frame loop (Engine) that the text-mode host and the
// tests drive in place of the engine's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void Destroy(Object o)
        {
            if (o is GameObject g) g.Remove();
            else if (o is Component c) c.Remove();
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        internal Scene scene;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            scene = SceneManager.Target();
            scene.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;

        /// <summary>Activating an object wakes the behaviours that it held while inactive.</summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) foreach (var b in GetComponents<MonoBehaviour>()) b.Wake();
        }

        public T GetComponent<T>() where T : Component => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (active) (c as MonoBehaviour)?.Wake();
            return c;
        }

        public static GameObject Find(string name) =>
            SceneManager.loaded.SelectMany(s => s.objects).FirstOrDefault(g => g.active && g.name == name);

        internal void Remove()
        {
            if (destroyed) return;
            destroyed = true;
            scene.objects.Remove(this);
            foreach (var c in components.ToArray()) c.Remove();
        }

        internal void Detach(Component c) => components.Remove(c);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal virtual void Remove()
        {
            destroyed = true;
            gameObject.Detach(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        bool awake, started;
        readonly List<Routine> routines = new List<Routine>();
        readonly List<Repeat> repeats = new List<Repeat>();

        class Repeat { public string method; public float next, period; }

        bool Running => awake && enabled && gameObject.activeSelf;

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            live.Add(this);
            Call("Awake");
        }

        /// <summary>Awake, Start, Update and OnDestroy are the scripts' own, often private, methods; a Start that yields runs as a coroutine.</summary>
        void Call(string method)
        {
            try
            {
                var result = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                    ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogError(GetType().Name + "." + method + ": " + e.GetType().Name + ": " + e.Message);
            }
        }

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine(routine);
            if (r.Step()) routines.Add(r);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            repeats.Add(new Repeat { method = methodName, next = Time.time + time, period = repeatRate });

        internal static void Frame()
        {
            foreach (var b in live.ToArray()) if (b.Running && !b.started) { b.started = true; b.Call("Start"); }
            foreach (var b in live.ToArray()) if (b.Running && b.started) b.Call("Update");
            foreach (var w in WWW.pending.ToArray()) w.Finish();
            WWW.pending.Clear();
            foreach (var b in live.ToArray())
            {
                if (b.destroyed) continue;
                b.routines.RemoveAll(r => !r.Step());
                foreach (var r in b.repeats.ToArray())
                    if (Time.time >= r.next) { r.next += r.period; b.Call(r.method); }
            }
        }

        internal override void Remove()
        {
            if (destroyed) return;
            if (awake) Call("OnDestroy");
            live.Remove(this);
            base.Remove();
        }
    }

    /// <summary>A coroutine: it waits on a yielded AsyncOperation and runs a yielded IEnumerator through.</summary>
    class Routine
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        AsyncOperation waiting;

        public Routine(IEnumerator e) => stack.Push(e);

        /// <summary>Runs to the next yield; false once the routine has ended.</summary>
        public bool Step()
        {
            if (waiting != null && !waiting.isDone) return true;
            waiting = null;
            try
            {
                while (stack.Count > 0)
                {
                    var top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    if (top.Current is IEnumerator inner) { stack.Push(inner); continue; }
                    waiting = top.Current as AsyncOperation;
                    return true;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Coroutine: " + e.GetType().Name + ": " + e.Message);
            }
            return false;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>The engine's frame loop, which the host and the tests drive; not a Unity API.</summary>
    public static class Engine
    {
        static int frames;

        /// <summary>
        /// Start for new behaviours, Update, coroutines and due InvokeRepeating calls, then the
        /// pending scene loads. True when a scene was loaded.
        /// </summary>
        public static bool RunFrame()
        {
            MonoBehaviour.Frame();
            Input.released.Clear();
            bool loaded = SceneManager.LoadPending();
            Time.time = ++frames * Time.deltaTime;
            return loaded;
        }

        /// <summary>Unloads every scene, as quitting does, and starts the clock and the logs again.</summary>
        public static void Reset()
        {
            SceneManager.UnloadAll();
            MonoBehaviour.live.Clear();
            WWW.pending.Clear();
            Input.released.Clear();
            Debug.history.Clear();
            Application.hasQuit = false;
            frames = 0;
            Time.time = 0;
        }
    }
}
