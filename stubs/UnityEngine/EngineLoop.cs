// Stand-in for the Unity player loop, with the host controls Unity does not expose (EngineLoop),
// and for Time, Application, Debug, coroutines and WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static Vector2 pointerPosition;
        internal static bool pointerPressed;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Play mode (true by default) or edit mode, as Application reports it.</summary>
        public static bool isPlaying = true;
        public static bool isEditor = false;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float next, rate;
        }

        /// <summary>Runs one frame: time, Start, Update, coroutines, invokes, then deferred destroys.</summary>
        public static void Tick(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var running = objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<Behaviour>().ToArray();
            foreach (var b in running)
            {
                if (b.Runs && !b.started) { b.started = true; Call(b, "Start"); }
            }
            foreach (var b in running)
            {
                if (b.Runs && b.started) Call(b, "Update");
            }
            // LateUpdate and FixedUpdate are never called here, unlike in Unity's player loop.
            foreach (var co in coroutines.ToArray())
            {
                if (!coroutines.Contains(co) || !co.owner.gameObject.activeInHierarchy || Time.time < co.resumeAt) continue;
                Step(co);
            }
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.next || !inv.owner.isActiveAndEnabled) continue;
                if (inv.rate > 0) inv.next += inv.rate; else invokes.Remove(inv);
                Call(inv.owner, inv.method);
            }
            foreach (var o in destroyQueue.ToArray()) Object.DestroyImmediate(o);
            destroyQueue.Clear();
        }

        /// <summary>Destroys every object and resets time and the engine's statics.</summary>
        public static void Clear()
        {
            foreach (var o in objects.ToArray()) o.DestroyNow();
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            pointerPosition = Vector2.zero;
            pointerPressed = false;
            isPlaying = true;
            isEditor = false;
            EventSystems.EventSystem.current = null;
        }

        /// <summary>The pointer device that the input module reads.</summary>
        public static void SetPointer(Vector2 position, bool pressed)
        {
            pointerPosition = position;
            pointerPressed = pressed;
        }

        /// <summary>Calls a parameterless method by name, private or protected, most derived first.</summary>
        internal static void Call(object target, string name)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (!co.routine.MoveNext()) { coroutines.Remove(co); return; }
            // Only WaitForSeconds delays a coroutine. Any other yielded value, a nested
            // IEnumerator or Coroutine included, resumes it on the next Tick, whereas Unity waits
            // for a yielded coroutine to finish.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal static void StopAll(Component owner)
        {
            coroutines.RemoveAll(c => c.owner == owner);
            invokes.RemoveAll(i => i.owner == owner);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static bool isPlaying => EngineLoop.isPlaying;
        public static bool isEditor => EngineLoop.isEditor;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }
}
