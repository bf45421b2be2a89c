// Stand-in for the Unity engine (not the engine): the frame loop, scene loading and input that the
// engine runs. A host program (example/) registers the scenes, boots one and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        const float FixedStep = 0.02f;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double at;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<(MonoBehaviour owner, Action call, double at)> invokes = new List<(MonoBehaviour, Action, double)>();
        internal static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> releasedKeys = new HashSet<KeyCode>();
        internal static double now;

        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedNow;
        static bool building;
        static bool booted;
        static string sceneToLoad;

        /// <summary>Every live GameObject, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        /// <summary>Runs the [RuntimeInitializeOnLoadMethod] methods once, then builds the scene.</summary>
        public static void Boot(string scene)
        {
            if (!booted)
            {
                booted = true;
                // Every such method runs here before the scene builds, unlike Unity, where one of
                // the default AfterSceneLoad type runs only after the first scene has loaded and
                // woken.
                foreach (Type type in typeof(Engine).Assembly.GetTypes())
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                            method.Invoke(null, null);
            }
            Build(scene);
        }

        internal static void LoadScene(string name)
        {
            sceneToLoad = name;
        }

        static void Build(string scene)
        {
            foreach (GameObject go in objects.ToArray())
                Kill(go);
            building = true;
            scenes[scene]();
            building = false;
            AwakeAll();
        }

        /// <summary>Awake, in creation order, for every component whose object is active and that has not woken.</summary>
        internal static void AwakeAll()
        {
            if (building)
                return;
            foreach (Component component in components.ToArray())
            {
                if (!component.awoken && !component.destroyed && component.gameObject.activeInHierarchy)
                {
                    component.awoken = true;
                    Call(component, "Awake");
                }
            }
        }

        /// <summary>
        /// Only Awake, Start, FixedUpdate and Update are ever called by name in this stub; Unity
        /// also calls OnEnable, LateUpdate, OnDisable and OnDestroy, none of which run here, not
        /// even when Kill destroys an object.
        /// </summary>
        static object Call(Component component, string name)
        {
            MethodInfo method;
            if (!methods.TryGetValue((component.GetType(), name), out method))
            {
                for (Type type = component.GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                methods[(component.GetType(), name)] = method;
            }
            return method == null ? null : Run(() => method.Invoke(component, null));
        }

        /// <summary>Like the engine, an exception in a script is logged and the frame goes on.</summary>
        static object Run(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
                return null;
            }
        }

        static bool Running(Component component)
        {
            return component is Behaviour behaviour && behaviour.enabled && component.awoken && !component.destroyed
                && component.gameObject.activeInHierarchy;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Step(routine))
                routines.Add(routine);
        }

        static bool Step(Routine routine)
        {
            if (!(bool)(Run(() => routine.body.MoveNext()) ?? false))
                return false;
            routine.frame = Time.frameCount;
            // Any yielded value other than WaitForSeconds resumes on the next frame, so a yielded
            // nested coroutine is not waited for, unlike Unity, which resumes only when it ends.
            routine.at = now + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        /// <summary>
        /// One frame of 1/Application.targetFrameRate s of game time: Start, the fixed steps, Update, coroutines,
        /// Invoke calls and tweens, then the destroys and the scene load that are due.
        /// </summary>
        public static void Frame()
        {
            // With targetFrameRate at zero or below a frame is 1/60 s, and frames never follow
            // wall-clock time, unlike Unity, which then runs as fast as it can and measures real
            // time.
            float delta = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.frameCount++;
            now += delta;
            foreach (Component component in components.ToArray())
            {
                if (Running(component) && !component.started)
                {
                    component.started = true;
                    if (Call(component, "Start") is IEnumerator body)
                        StartCoroutine((MonoBehaviour)component, body);
                }
            }
            Time.deltaTime = FixedStep;
            while (fixedNow + FixedStep <= now + 1e-6)
            {
                fixedNow += FixedStep;
                Each("FixedUpdate");
            }
            Time.deltaTime = delta;
            Each("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy
                    || (routine.frame < Time.frameCount && now >= routine.at - 1e-6 && !Step(routine)))
                    routines.Remove(routine);
            }
            foreach ((MonoBehaviour owner, Action call, double at) in TakeDue(invokes, i => i.at))
                if (!owner.destroyed)
                    Run(() => { call(); return null; });
            DG.Tweening.Tweener.UpdateAll(delta);
            releasedKeys.Clear();
            foreach ((Object obj, double at) in TakeDue(destroyQueue, d => d.at))
                Kill(obj);
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                Build(scene);
            }
        }

        static void Each(string name)
        {
            foreach (Component component in components.ToArray())
                if (Running(component) && component.started)
                    Call(component, name);
        }

        static List<T> TakeDue<T>(List<T> list, Func<T, double> at)
        {
            List<T> due = list.FindAll(item => now >= at(item) - 1e-6);
            list.RemoveAll(item => now >= at(item) - 1e-6);
            return due;
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed)
                return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Kill(child.gameObject);
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                    components.Remove(component);
                }
                go.transform.SetParent(null);
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                components.Remove(component);
            }
        }

        public static void KeyDown(KeyCode key)
        {
            heldKeys.Add(key);
        }

        public static void KeyUp(KeyCode key)
        {
            heldKeys.Remove(key);
            releasedKeys.Add(key);
        }

        /// <summary>A press: OnSelect to the EventTriggers of the nearest object upward that has any.</summary>
        public static void Press(GameObject target)
        {
            // Unlike Unity, a press sends no OnPointerDown here; it only calls OnSelect.
            foreach (EventTrigger trigger in Handlers<EventTrigger>(target))
                Run(() => { trigger.OnSelect(new BaseEventData()); return null; });
        }

        public static void Release(GameObject target)
        {
            // Unity sends pointer-up to the object that took the press; here it goes to whatever
            // object is named.
            foreach (EventTrigger trigger in Handlers<EventTrigger>(target))
                Run(() => { trigger.OnPointerUp(new PointerEventData()); return null; });
        }

        public static void Click(GameObject target)
        {
            foreach (Button button in Handlers<Button>(target))
                if (button.onClick != null)
                    Run(() => { button.onClick(); return null; });
        }

        /// <summary>
        /// Pointer input reaches an object only where it shows an enabled Graphic that is a raycast target,
        /// and goes to the enabled handlers of the nearest object upward that has them.
        /// </summary>
        static List<T> Handlers<T>(GameObject target) where T : Behaviour
        {
            List<T> found = new List<T>();
            bool hit = target.activeInHierarchy && target.components.Exists(c => c is Graphic g && g.enabled && g.raycastTarget);
            for (Transform t = hit ? target.transform : null; t != null && found.Count == 0; t = t.parent)
                foreach (Component component in t.gameObject.components)
                    if (component is T handler && handler.enabled)
                        found.Add(handler);
            return found;
        }
    }
}
