// Stand-in for the Unity engine (not Unity itself): the frame loop at 60 frames a second,
// coroutines, time, input, logging and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;

        sealed class Routine
        {
            public IEnumerator steps;
            public int dueFrame;
        }

        internal static void Reset()
        {
            scene.Clear();
            doomed.Clear();
            routines.Clear();
            frame = 0;
            Input.Reset();
            Rigidbody2D.touching.Clear();
        }

        /// <summary>Awakes every script of the scene, once its fields are set.</summary>
        internal static void AwakeAll()
        {
            // Every script gets Awake here, including scripts on inactive objects, whereas Unity
            // waits to awake a script until its object is first active.
            foreach (var script in Scripts())
            {
                Call(script, "Awake");
            }
        }

        internal static void Frame()
        {
            Input.NextFrame();
            foreach (var script in Scripts().Where(s => !s.started && s.gameObject.activeInHierarchy))
            {
                script.started = true;
                Call(script, "Start");
            }
            Rigidbody2D.Step(scene.Where(g => g.activeInHierarchy).ToList());
            foreach (var script in Scripts().Where(s => s.started && s.gameObject.activeInHierarchy))
            {
                Call(script, "Update");
            }
            foreach (var routine in routines.ToList().Where(r => r.dueFrame <= frame))
            {
                Advance(routine);
            }
            doomed.ForEach(o => o.destroyed = true);
            doomed.Clear();
            scene.RemoveAll(g => !g);
            frame++;
        }

        static List<MonoBehaviour> Scripts() => scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Calls a script's message method, private ones included, where it has one.</summary>
        internal static void Call(MonoBehaviour script, string message, params object[] arguments)
        {
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void StartCoroutine(IEnumerator steps)
        {
            var routine = new Routine { steps = steps };
            routines.Add(routine);
            Advance(routine);
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time.</summary>
        static void Advance(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            var wait = routine.steps.Current as WaitForSeconds;
            routine.dueFrame = frame + (wait == null ? 1 : Math.Max(1, (int)Math.Ceiling(wait.seconds * 60 - 0.001)));
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 s every frame, whereas Unity's deltaTime is the measured frame time.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time => Engine.frame / 60f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode
    {
        Space,
        Escape,
        Keypad0
    }

    public static class Input
    {
        /// <summary>The axes of the game's Input settings, each at the value held.</summary>
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// Returns the held value at once, whereas Unity's keyboard axes ease toward it by their
        /// sensitivity and gravity settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes[axisName];

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            foreach (var axis in new[] { "Horizontal", "Vertical", "HorizontalArrows", "VerticalArrows" })
            {
                axes[axis] = 0;
            }
            pressed.Clear();
            down.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
