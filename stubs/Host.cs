// Stand-in for Unity: the player loop, coroutines and yield instructions. The static class Host
// holds the calls that are the host's and not Unity's: register a scene, run a frame, set a
// serialized field, find the live components, clear the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int frame;
        static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, Members).SetValue(target, value);

        public static List<T> All<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Clear()
        {
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList())
                DestroyNow(o);
            scenes.Clear();
            coroutines.Clear();
            starting.Clear();
            destroyQueue.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            quit = false;
            PlayerPrefs.DeleteAll();
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var script in Take(starting))
            {
                // A disabled script still gets Start here, and a script passed over because its
                // object is inactive never gets Start; Unity calls Start once the script is first
                // enabled and active.
                if (script.destroyed || !script.gameObject.activeInHierarchy)
                    continue;
                script.started = true;
                Send(script, "Start");
            }
            // Exactly one FixedUpdate per frame while timeScale is above zero; Unity runs as many
            // fixed steps as the scaled elapsed time calls for, which may be none or several.
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics2D.Step();
                Resume(c => c.wait is WaitForFixedUpdate);
            }
            Each("Update");
            // A coroutine that yields a Coroutine, or anything not tested here, never counts as
            // ready and stays parked; Unity resumes the outer coroutine once the yielded one ends.
            Resume(c => c.wait == null || c.wait is WaitForSeconds && Time.time >= c.until || c.wait is AsyncOperation op && op.isDone);
            Each("LateUpdate");
            foreach (var o in Take(destroyQueue))
                DestroyNow(o);
        }

        internal static void LoadScene(int index)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                DestroyNow(o);
            int before = objects.Count;
            scenes[index].build();
            foreach (var o in objects.Skip(before).Where(o => o.transform.parent == null && o.active).ToList())
                Activate(o, true);
        }

        // Awake and OnEnable, or OnDisable, for an object whose activeInHierarchy just turned.
        internal static void Activate(GameObject o, bool on)
        {
            foreach (var script in o.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && !script.awake)
                {
                    script.awake = true;
                    Send(script, "Awake");
                    starting.Add(script);
                }
                if (script.awake && script.enabled)
                    Send(script, on ? "OnEnable" : "OnDisable");
            }
            foreach (var child in o.transform.children.ToList())
                if (child.gameObject.active)
                    Activate(child.gameObject, on);
        }

        static void DestroyNow(GameObject o)
        {
            if (o.destroyed)
                return;
            if (o.activeInHierarchy)
                Activate(o, false);
            Kill(o);
            o.transform.parent = null;
        }

        static void Kill(GameObject o)
        {
            foreach (var component in o.components)
            {
                if (component is MonoBehaviour script && script.awake)
                    Send(script, "OnDestroy");
                component.destroyed = true;
            }
            o.destroyed = true;
            objects.Remove(o);
            foreach (var child in o.transform.children.ToList())
                Kill(child.gameObject);
        }

        internal static void SendAll(GameObject o, string message, object argument)
        {
            foreach (var script in o.components.OfType<MonoBehaviour>().Where(s => s.awake).ToList())
                Send(script, message, argument);
        }

        static void Send(MonoBehaviour script, string message, params object[] arguments)
        {
            var key = (script.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = script.GetType().GetMethod(message, Members);
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                // An exception in a message leaves Frame and ends the program; Unity logs the
                // exception and carries on with the frame.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }

        static void Each(string message)
        {
            foreach (var script in All<MonoBehaviour>())
                if (script.started && script.enabled && !script.destroyed && script.gameObject.activeInHierarchy)
                    Send(script, message);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToList())
            {
                if (!coroutines.Contains(c))
                    continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (c.frame < frame && ready(c) && !c.Step())
                    coroutines.Remove(c);
            }
        }

        static List<T> Take<T>(List<T> list)
        {
            var taken = list.ToList();
            list.Clear();
            return taken;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal int frame;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Runs to the next yield, a nested IEnumerator first to its end; false once finished.
        internal bool Step()
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                wait = stack.Peek().Current;
                if (wait is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                frame = Host.frame;
                if (wait is WaitForSeconds w)
                    until = Time.time + w.seconds;
                return true;
            }
            return false;
        }
    }
}
