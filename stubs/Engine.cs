// Stand-in for Unity's player loop, which the example and the tests drive: frames of a fixed time
// step, coroutines, Invoke, key presses and scene loads from the builders the example registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by this fixed amount, unlike Unity, whose frame time follows
        /// real time.
        /// </summary>
        public const float Step = 0.02f;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, MethodInfo method, double due)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static double time;
        internal static string sceneName, pendingScene;
        static int frame;

        /// <summary>Registers a scene's builder; the order of registration is the build order.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void PressKey(KeyCode key) => keys.Add(key);

        public static void Run(float seconds)
        {
            double end = time + seconds - Step / 2;
            while (time < end)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            time += Step;
            frame++;

            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.enabled && !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.enabled && s.started))
            {
                Send(script, "Update");
            }
            foreach (Routine routine in routines.ToList().Where(r => routines.Contains(r) && r.frame < frame && time >= r.due - 1e-6))
            {
                if (routine.owner) Resume(routine); else routines.Remove(routine);
            }
            foreach (var call in invokes.ToList().Where(i => time >= i.due - 1e-6))
            {
                invokes.Remove(call);
                if (call.owner) Call(() => call.method.Invoke(call.owner, null));
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.enabled && s.started))
            {
                Send(script, "LateUpdate");
            }
            keys.Clear();

            if (pendingScene != null)
            {
                Load();
            }
        }

        /// <summary>Clears the scene, the scenes, the saved prefs, the time and the platform, for tests.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            routines.Clear();
            invokes.Clear();
            keys.Clear();
            scenes.Clear();
            PlayerPrefs.values.Clear();
            Social.Active = null;
            Screen.sleepTimeout = 0;
            time = 0;
            sceneName = pendingScene = null;
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            bool more = false;
            Call(() => more = routine.body.MoveNext());
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            // Any yielded value other than WaitForSeconds, including a nested IEnumerator or
            // WaitForEndOfFrame, only waits one frame here. Unity runs a yielded IEnumerator as a
            // nested coroutine.
            routine.due = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            routine.frame = frame;
        }

        static void Load()
        {
            (string name, Action build) scene = scenes.First(s => s.name == pendingScene);
            pendingScene = null;
            objects.Where(o => o.transform.parent == null && !o.keep).ToList().ForEach(Object.Destroy);
            sceneName = scene.name;
            scene.build();
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            objects.ToList().SelectMany(o => o.components.ToList()).OfType<MonoBehaviour>().Where(s => s && s.gameObject.activeInHierarchy);

        static void Send(MonoBehaviour script, string message)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
            {
                Call(() => method.Invoke(script, null));
            }
        }

        /// <summary>As in Unity, a script's exception is printed and the frame goes on.</summary>
        static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
            }
        }
    }
}
