// Stand-in for the Unity engine's player loop: object lifecycle, messages by name, frames, coroutines,
// invokes, destroys and scene switches. The host drives it; nothing is rendered or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool endOfFrame;
            public int frame;
        }

        class Call
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int hold;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Call> calls = new List<Call>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        static int frame;

        public static string sceneName { get; internal set; }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Kill(go);
            }
            objects.Clear();
            routines.Clear();
            calls.Clear();
            doomed.Clear();
            SceneManager.pending.Clear();
            hold = 0;
            frame = 0;
            sceneName = "";
            Time.Reset();
            Input.Reset();
            EventSystem.current.SetSelectedGameObject(null);
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.Advance(seconds);
            Input.NextFrame();
            foreach (Component c in Live())
            {
                if (!c.started && c.enabledState && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Send(c, "Start", null, false);
                }
            }
            // FixedUpdate runs once on each frame whose scaled step is above zero, whatever
            // fixedDeltaTime is, whereas Unity runs it once for every whole fixed step that has
            // passed, which can be zero or several times.
            if (Time.deltaTime > 0f)
            {
                Run("FixedUpdate");
            }
            // LateUpdate is never sent here, unlike Unity, which sends it after Update and the
            // resumed coroutines.
            Run("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!r.endOfFrame && r.frame < frame)
                {
                    Step(r);
                }
            }
            foreach (Call call in calls.ToArray())
            {
                if (call.time <= Time.time && calls.Contains(call))
                {
                    call.time += call.repeat;
                    if (call.owner)
                    {
                        Send(call.owner, call.method, null, false);
                    }
                }
            }
            calls.RemoveAll(call => !call.owner);
            foreach (AsyncOperation op in SceneManager.pending)
            {
                // Loading takes one frame here. Progress jumps straight to 0.9, the value where
                // Unity also holds while allowSceneActivation is false, and the switch itself
                // happens at the end of this same frame once activation is allowed.
                op.progress = 0.9f;
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.endOfFrame)
                {
                    Step(r);
                }
            }
            foreach (KeyValuePair<Object, float> pair in doomed.ToArray())
            {
                if (pair.Value <= Time.time)
                {
                    doomed.Remove(pair);
                    Kill(pair.Key);
                }
            }
            AsyncOperation ready = SceneManager.pending.Find(op => op.allowSceneActivation);
            if (ready != null)
            {
                SceneManager.pending.Clear();
                LoadScene(ready.sceneName);
                ready.progress = 1f;
            }
        }

        public static void MakePrefab(GameObject root)
        {
            root.asset = true;
            foreach (GameObject go in Tree(root))
            {
                objects.Remove(go);
            }
        }

        public static void SetMouse(Vector3 position, bool pressed)
        {
            Input.mousePosition = position;
            Input.next = pressed;
        }

        public static void Click(GameObject go)
        {
            Selectable selectable = go == null ? null : go.GetComponent<Selectable>();
            if (selectable == null || !go.activeInHierarchy)
            {
                Debug.Log("Nothing to click: " + (go == null ? "null" : go.name));
                return;
            }
            EventSystem.current.SetSelectedGameObject(go);
            // The handlers get null for the event data, where Unity's event system passes a
            // PointerEventData.
            selectable.OnPointerEnter(null);
            selectable.OnPointerDown(null);
            selectable.OnPointerUp(null);
            if (selectable is Button button)
            {
                button.OnPointerClick(null);
            }
            selectable.OnPointerExit(null);
        }

        /// <summary>
        /// Only OnCollisionEnter is sent, once each way and with no physics check, whereas Unity
        /// also sends Stay and Exit messages as contact goes on and ends.
        /// </summary>
        public static void Collide(GameObject a, GameObject b)
        {
            Deliver(a, "OnCollisionEnter", new Collision(b));
            Deliver(b, "OnCollisionEnter", new Collision(a));
        }

        /// <summary>
        /// Only OnTriggerEnter is sent, with no Stay or Exit message to follow.
        /// </summary>
        public static void Trigger(GameObject trigger, GameObject other)
        {
            Deliver(trigger, "OnTriggerEnter", other.GetComponent<Collider>());
            Deliver(other, "OnTriggerEnter", trigger.GetComponent<Collider>());
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    Send(c, message, arg, true);
                }
            }
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept)
                {
                    Kill(go);
                }
            }
            sceneName = name;
            hold++;
            try
            {
                SceneManager.Build(name);
            }
            finally
            {
                hold--;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    WakeOne(go);
                }
            }
        }

        internal static List<Object> Find(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        static List<Component> Live()
        {
            List<Component> live = new List<Component>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    live.AddRange(go.components);
                }
            }
            return live;
        }

        static void Run(string message)
        {
            foreach (Component c in Live())
            {
                if (c.started && c.enabledState && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    Send(c, message, null, false);
                }
            }
        }

        static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children)
                {
                    list.Add(child.gameObject);
                }
            }
            return list;
        }

        internal static void WakeTree(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                if (go.activeInHierarchy)
                {
                    WakeOne(go);
                }
            }
        }

        static void WakeOne(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                Wake(c);
            }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake", null, false);
            }
            if (!c.enabledState && !c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy)
            {
                c.enabledState = true;
                Send(c, "OnEnable", null, false);
            }
        }

        static void Sleep(Component c)
        {
            if (c.enabledState)
            {
                c.enabledState = false;
                Send(c, "OnDisable", null, false);
            }
        }

        // A component that woke gets OnDestroy as it goes.
        static void End(Component c)
        {
            if (c.awoken)
            {
                Send(c, "OnDestroy", null, false);
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (hold > 0 || go.asset)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (now && !was)
            {
                WakeTree(go);
            }
            else if (was && !now)
            {
                foreach (GameObject g in Tree(go))
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        Sleep(c);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (hold > 0 || b.gameObject == null || !b.gameObject.activeInHierarchy || !b.awoken)
            {
                return;
            }
            if (b.enabled)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is Component c)
            {
                if (c is Transform)
                {
                    return;
                }
                Sleep(c);
                End(c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go);
                foreach (GameObject g in tree)
                {
                    foreach (Component comp in g.components.ToArray())
                    {
                        Sleep(comp);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component comp in g.components.ToArray())
                    {
                        End(comp);
                    }
                }
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component comp in g.components)
                    {
                        comp.destroyed = true;
                    }
                    objects.Remove(g);
                }
                if (go.transform.parentT != null)
                {
                    go.transform.parentT.children.Remove(go.transform);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.owner && r.owner.gameObject.activeInHierarchy && r.body.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            // Whatever else is yielded, whether null, a Coroutine or a timed wait, the routine
            // resumes on the next frame. Unity would instead wait for that coroutine to finish or
            // for the time to pass.
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.frame = frame;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            calls.Add(new Call { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        // Calls the method of that name declared on the component's class or a base class, private ones
        // included; a numeric argument is converted to the parameter's type.
        internal static bool Send(Component c, string name, object arg, bool hasArg)
        {
            MethodInfo[] candidates = Methods(c.GetType(), name);
            if (candidates.Length == 0)
            {
                return false;
            }
            MethodInfo method = candidates[0];
            foreach (MethodInfo m in candidates)
            {
                if (m.GetParameters().Length == (hasArg ? 1 : 0))
                {
                    method = m;
                    break;
                }
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            if (parameters.Length == 1 && hasArg)
            {
                Type type = parameters[0].ParameterType;
                args[0] = arg == null || type.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, type);
            }
            try
            {
                method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && list.Count == 0; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                methods[key] = found;
            }
            return found;
        }

        static void Report(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
        }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            // The step is not capped here, whereas Unity limits deltaTime to
            // Time.maximumDeltaTime, a third of a second by default, so a long frame passed in
            // advances game time in full.
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }
    }

    public static class Input
    {
        internal static bool next;
        static bool pressed;
        static bool was;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            // Only the left button exists here, and any other button number reads as never
            // pressed.
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed && !was;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !pressed && was;
        }

        internal static void NextFrame()
        {
            was = pressed;
            pressed = next;
        }

        internal static void Reset()
        {
            next = pressed = was = false;
            mousePosition = Vector3.zero;
        }
    }
}
