// A stand-in for the Unity engine (see README.md): the frame loop, coroutines, Invoke and scene loads, and the
// small host surface that the example and the tests use to build scenes, give input and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        internal const float FrameTime = 0.02f;

        internal static readonly List<GameObject> loaded = new List<GameObject>();
        internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        internal static string sceneToLoad;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour behaviour, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        static double time;     //Scaled time

        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public int yieldFrame;
            public double due;
        }

        //Every loaded object, inactive ones too, in load order
        public static IReadOnlyList<GameObject> Objects => loaded;
        public static bool QuitCalled => Application.quit;
        public static float Horizontal { set => Input.horizontal = value; }

        public static IReadOnlyList<Component> Components(GameObject gameObject)
        {
            return gameObject.components;
        }

        //In build order: the first registered is build index 0
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        //Replaces every loaded object with the scene's
        public static void Load(string name)
        {
            var scene = scenes.FindIndex(s => s.name == name);
            if (scene < 0)
                throw new ArgumentException("Scene '" + name + "' is not in the build");
            Unload();
            scenes[scene].build();
        }

        static void Unload()
        {
            loaded.Clear();
            routines.Clear();
            invokes.Clear();
            asyncLoads.Clear();
            Physics2D.touching.Clear();
        }

        //The key is down in the next frame only
        public static void Press(KeyCode key)
        {
            Input.keys.Add(key);
        }

        public static void Click()
        {
            Input.mouse = true;
        }

        public static void Reset()
        {
            Unload();
            scenes.Clear();
            sceneToLoad = null;
            Time.timeScale = 1;
            PlayerPrefs.values.Clear();
            Input.keys.Clear();
            Input.mouse = false;
            Input.horizontal = 0;
            Application.quit = false;
            frame = 0;
            time = 0;
        }

        public static void Frame()
        {
            frame++;
            time += FrameTime * Time.timeScale;

            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", out _);
                }
            }

            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame here while time
                // runs, unlike Unity, which runs them on a fixed timestep that can give zero or
                // several calls in one frame.
                Send("FixedUpdate");
                Physics2D.Step();
            }

            Send("Update");
            RunRoutines();
            Send("LateUpdate");

            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
            foreach (var operation in asyncLoads.Where(o => o.allowSceneActivation && !o.isDone).ToList())
            {
                scenes[operation.sceneBuildIndex].build();
                operation.isDone = true;
                operation.progress = 1;
            }
            Input.keys.Clear();
            Input.mouse = false;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return loaded.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Send(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, message, out _);
            }
        }

        //A message to each behaviour of an active object; one that returns IEnumerator runs as a coroutine
        internal static void Message(GameObject target, string message, Collider2D other)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                if (target.activeInHierarchy && Call(behaviour, message, out var result, other) && result is IEnumerator routine)
                    StartCoroutine(behaviour, routine);
            }
        }

        //Calls a method of any access level by name; false when the behaviour has none
        internal static bool Call(MonoBehaviour behaviour, string method, out object result, params object[] args)
        {
            var key = (behaviour.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            result = null;
            if (info == null)
                return false;
            try
            {
                result = info.Invoke(behaviour, info.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var running = new Routine { owner = owner };
            running.stack.Push(routine);
            routines.Add(running);
            Advance(running);
        }

        internal static void Invoke(MonoBehaviour behaviour, string method, float seconds)
        {
            invokes.Add((behaviour, method, time + seconds));
        }

        //Runs the coroutine up to its next yield; a yielded IEnumerator runs nested, and the outer one goes on when it ends
        static void Advance(Routine running)
        {
            while (running.stack.Count > 0)
            {
                var top = running.stack.Peek();
                if (!top.MoveNext())
                {
                    running.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    running.stack.Push(nested);
                    continue;
                }
                running.yieldFrame = frame;
                running.due = top.Current is WaitForSeconds wait ? time + wait.seconds : time;
                return;
            }
            routines.Remove(running);
        }

        static bool WaitIsOver(Routine running)
        {
            if (running.yieldFrame == frame || time < running.due - 1e-6)
                return false;
            return !(running.stack.Peek().Current is WaitUntil until) || until.predicate();
        }

        static void RunRoutines()
        {
            foreach (var running in routines.ToList())
            {
                if (!running.owner.gameObject.activeInHierarchy)
                    routines.Remove(running);
                else if (routines.Contains(running) && WaitIsOver(running))
                    Advance(running);
            }
            foreach (var call in invokes.ToList())
            {
                if (!call.behaviour.gameObject.activeInHierarchy)
                    invokes.Remove(call);
                else if (time >= call.due - 1e-6)
                {
                    invokes.Remove(call);
                    Call(call.behaviour, call.method, out _);
                }
            }
        }
    }
}
