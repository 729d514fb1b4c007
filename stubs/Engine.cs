// Stand-in for the loop that the Unity player and editor run: one static scene, stepped by hand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Awake runs when a script is added to an active object or its object is first switched on;
    /// OnEnable and OnDisable when it or its object is switched; Start before its first Update.
    /// With Application.isPlaying false only [ExecuteInEditMode] scripts get these calls.
    /// </summary>
    public static class Engine
    {
        public const float FixedDeltaTime = 0.02f;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
        }

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static int frame;
        static double time;

        /// <summary>
        /// Drops every object and coroutine; game time goes back to 0, in play mode.
        /// </summary>
        public static void NewScene()
        {
            roots.Clear();
            routines.Clear();
            doomed.Clear();
            keysDown.Clear();
            keysNext.Clear();
            frame = 0;
            time = 0;
            Application.isPlaying = true;
        }

        /// <summary>
        /// The key is down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keysNext.Add(key);
        }

        public static void Run(float seconds)
        {
            for (int Frames = (int)Math.Round(seconds / FixedDeltaTime); Frames > 0; Frames--)
            {
                Step(FixedDeltaTime);
            }
        }

        /// <summary>
        /// One frame: Start where due, Update, the coroutines, then what Destroy left.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();
            List<Behaviour> Scripts = Live().SelectMany(Found => Found.components.OfType<Behaviour>()).ToList();
            foreach (Behaviour Script in Scripts)
            {
                if (Running(Script) && !Script.started)
                {
                    Script.started = true;
                    Call(Script, "Start", null);
                }
            }
            foreach (Behaviour Script in Scripts)
            {
                if (Running(Script))
                {
                    Call(Script, "Update", null);
                }
            }
            foreach (Routine Waiting in routines.ToList())
            {
                if (routines.Contains(Waiting) && frame >= Waiting.frame && time >= Waiting.until)
                {
                    Advance(Waiting);
                }
            }
            foreach (GameObject Doomed in doomed.ToList())
            {
                if (!Doomed.destroyed)
                {
                    Object.DestroyImmediate(Doomed);
                }
            }
            doomed.Clear();
        }

        static bool Running(Behaviour script)
        {
            return script.enabled && script.gameObject.activeInHierarchy && !script.gameObject.destroyed;
        }

        /// <summary>
        /// Runs the coroutine to its next yield: null waits a frame, WaitForSeconds that much game time.
        /// </summary>
        internal static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame + 1;
            routine.until = routine.body.Current is WaitForSeconds Wait ? time + Wait.seconds : 0;
        }

        internal static void Wake(Behaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                Call(script, "Awake", null);
            }
            if (script.enabled)
            {
                Call(script, "OnEnable", null);
            }
        }

        /// <summary>
        /// The object and its children that are switched on have come into or gone out of the scene;
        /// going out ends their coroutines.
        /// </summary>
        internal static void Switch(GameObject switched, bool on)
        {
            foreach (Behaviour Script in switched.components.OfType<Behaviour>().ToList())
            {
                if (on)
                {
                    Wake(Script);
                }
                else
                {
                    if (Script.awoken && Script.enabled)
                    {
                        Call(Script, "OnDisable", null);
                    }
                    routines.RemoveAll(Waiting => Waiting.owner == Script);
                }
            }
            foreach (Transform Child in switched.transform.children.ToList())
            {
                if (Child.gameObject.activeSelf)
                {
                    Switch(Child.gameObject, on);
                }
            }
        }

        internal static void Call(Behaviour script, string methodName, object value)
        {
            if (Application.isPlaying || script.GetType().IsDefined(typeof(ExecuteInEditMode), true))
            {
                MethodInfo Method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, value == null ? null : new[] { value }, null);
            }
        }

        /// <summary>
        /// Every object of the scene that is switched on, parents before children.
        /// </summary>
        internal static List<GameObject> Live()
        {
            List<GameObject> Found = new List<GameObject>();
            foreach (Transform Root in roots.ToList())
            {
                Collect(Root, Found);
            }
            return Found;
        }

        static void Collect(Transform branch, List<GameObject> found)
        {
            if (branch.gameObject.activeSelf)
            {
                found.Add(branch.gameObject);
                foreach (Transform Child in branch.children)
                {
                    Collect(Child, found);
                }
            }
        }

        /// <summary>
        /// Copies an object with its scripts and children, as Instantiate does, before any of them wake.
        /// </summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject Copied = new GameObject(original.name) { tag = original.tag };
            Copied.SetActive(original.activeSelf);
            if (parent != null)
            {
                Copied.transform.parent = parent;
            }
            Copied.transform.localPosition = original.transform.localPosition;
            Copied.transform.localRotation = original.transform.localRotation;
            foreach (Component Part in original.components)
            {
                Component Cloned = (Component)Part.Clone();
                Cloned.gameObject = Copied;
                if (Cloned is Behaviour Script)
                {
                    Script.awoken = false;
                    Script.started = false;
                }
                Copied.components.Add(Cloned);
            }
            foreach (Transform Child in original.transform.children)
            {
                Copy(Child.gameObject, Copied.transform);
            }
            return Copied;
        }
    }
}
