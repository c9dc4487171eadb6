// Stand-in for the Unity engine, not Unity itself: the messages, the frame and the scene loads,
// and the small host-facing part that the player and the tests use to run it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<(MonoBehaviour script, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static GameObject mouseTarget;
        static bool loading;
        internal static bool wasPressed;
        internal static int requestedScene = -1;

        /// <summary>The finger's world point, whether it is down, and the back key for one frame.</summary>
        public static Vector2 pointer;
        public static bool pressed, backKey, quitCalled;

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Register(int buildIndex, Action builder)
        {
            builders[buildIndex] = builder;
        }

        /// <summary>Reads the saved values from prefsFile (none when null), loads scene 0 and runs its first frame.</summary>
        public static void Start(string prefsFile)
        {
            PlayerPrefs.Open(prefsFile);
            Load(0);
            Frame();
        }

        /// <summary>Forgets every object, saved value, event handler and input, for the next test.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroying.Clear();
            invokes.Clear();
            touching.Clear();
            mouseTarget = null;
            pressed = wasPressed = backKey = quitCalled = false;
            Time.timeScale = 1;
            Time.time = 0;
            requestedScene = -1;
            SceneManager.Clear();
        }

        public static void Frame()
        {
            // Each frame adds a fixed timeScale/30 seconds, whereas Unity advances time by the
            // real frame duration.
            Time.time += Time.timeScale / 30f;
            foreach (UI.GridLayoutGroup grid in Live<UI.GridLayoutGroup>(false))
            {
                int i = 0;
                foreach (Transform child in grid.transform.children.Where(c => c.gameObject.activeSelf))
                {
                    child.localPosition = new Vector3(i % grid.constraintCount * grid.cellSize.x, -(i / grid.constraintCount) * grid.cellSize.y, 0);
                    i++;
                }
            }

            List<Collider2D> colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Any pair with a trigger counts as touching here; Unity also needs a
                    // Rigidbody2D on one of the two.
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Touches(colliders[j].transform.position, colliders[j].Shape))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)))
            {
                Touch(pair, "OnTriggerExit2D");
            }
            foreach (var pair in now)
            {
                if (!touching.Contains(pair))
                {
                    Touch(pair, "OnTriggerEnter2D");
                }
                Touch(pair, "OnTriggerStay2D");
            }
            touching = now;

            if (Input.GetMouseButtonDown(0))
            {
                // The first collider in object order under the pointer receives the press, whereas
                // Unity picks the nearest hit along a ray from the camera.
                mouseTarget = Colliders().FirstOrDefault(c => c.Touches(pointer, Vector3.zero))?.gameObject;
                SendAll(mouseTarget, "OnMouseDown");
            }
            else if (pressed)
            {
                SendAll(mouseTarget, "OnMouseDrag");
            }
            if (Input.GetMouseButtonUp(0))
            {
                SendAll(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }

            List<MonoBehaviour> waiting;
            while ((waiting = Live<MonoBehaviour>(false).Where(s => s.awoken && s.enabled && !s.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour script in waiting.Where(s => !s.started && s.gameObject.activeInHierarchy))
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            foreach (MonoBehaviour script in Live<MonoBehaviour>(false).Where(s => s.started && s.enabled))
            {
                if (!script.destroyed && script.gameObject.activeInHierarchy)
                {
                    Send(script, "Update");
                }
            }
            foreach (var call in invokes.Where(c => c.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (!call.script.destroyed)
                {
                    Send(call.script, call.method);
                }
            }
            while (destroying.Count > 0)
            {
                Object obj = destroying[0];
                destroying.RemoveAt(0);
                DestroyNow(obj);
            }
            if (requestedScene >= 0)
            {
                Load(requestedScene);
            }
            wasPressed = pressed;
            backKey = false;
        }

        internal static IEnumerable<T> Live<T>(bool includeInactive)
        {
            return objects.Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();
        }

        internal static List<Collider2D> Colliders()
        {
            return Live<Collider2D>(false).Where(c => c.enabled).ToList();
        }

        internal static void Attach(GameObject gameObject, Component component)
        {
            component.gameObject = gameObject;
            gameObject.components.Add(component);
        }

        /// <summary>Sends Awake once and OnEnable to a script whose object is active and loaded.</summary>
        internal static void Wake(Component component)
        {
            if (loading || !(component is MonoBehaviour script) || !script.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!script.awoken)
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            if (script.enabled && script.gameObject.activeInHierarchy)
            {
                Send(script, "OnEnable");
            }
        }

        /// <summary>An object and its active children became active (Awake, OnEnable) or inactive (OnDisable).</summary>
        internal static void Activate(GameObject gameObject, bool on)
        {
            if (loading)
            {
                return;
            }
            foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
            {
                if (on)
                {
                    Wake(script);
                }
                else if (script.awoken && script.enabled)
                {
                    Send(script, "OnDisable");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                if (child.gameObject.activeSelf && gameObject.activeInHierarchy == on)
                {
                    Activate(child.gameObject, on);
                }
            }
        }

        internal static GameObject Copy(GameObject original, Transform parent, Vector3? position)
        {
            var copies = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy = Clone(original, parent, copies);
            copy.name = original.name + "(Clone)";
            foreach (var pair in copies.Where(p => !(p.Key is Transform) && p.Key is Component))
            {
                // Only public instance fields are copied, whereas Unity's Instantiate copies
                // serialized fields, including private ones marked SerializeField, and skips
                // public ones marked NonSerialized.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(pair.Key);
                    field.SetValue(pair.Value, value is Object obj && copies.TryGetValue(obj, out Object inside) ? inside : value);
                }
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            loading = wasLoading;
            if (copy.activeInHierarchy)
            {
                Activate(copy, true);
            }
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            copy.transform.SetParent(parent, false);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                var added = (Component)Activator.CreateInstance(component.GetType(), true);
                Attach(copy, added);
                copies[component] = added;
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            return root.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(root).ToList();
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject root)
            {
                if (root.activeInHierarchy)
                {
                    Activate(root, false);
                }
                foreach (GameObject gameObject in Tree(root))
                {
                    gameObject.destroyed = true;
                    foreach (Component component in gameObject.components)
                    {
                        component.destroyed = true;
                        if (component is MonoBehaviour script && script.awoken)
                        {
                            Send(script, "OnDestroy");
                        }
                    }
                    objects.Remove(gameObject);
                }
                root.transform.parent?.children.Remove(root.transform);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour script && script.awoken)
                {
                    if (script.enabled && script.gameObject.activeInHierarchy)
                    {
                        Send(script, "OnDisable");
                    }
                    Send(script, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        static void Load(int buildIndex)
        {
            requestedScene = -1;
            if (SceneManager.current >= 0)
            {
                SceneManager.Unloaded();
            }
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
            {
                DestroyNow(root);
            }
            int first = objects.Count;
            SceneManager.current = buildIndex;
            loading = true;
            builders[buildIndex]();
            loading = false;
            foreach (GameObject root in objects.Skip(first).Where(o => o.transform.parent == null && o.activeSelf).ToList())
            {
                Activate(root, true);
            }
            SceneManager.Loaded();
        }

        static void Touch((Collider2D a, Collider2D b) pair, string message)
        {
            SendAll(pair.a.gameObject, message, pair.b);
            SendAll(pair.b.gameObject, message, pair.a);
        }

        static void SendAll(GameObject target, string message, params object[] args)
        {
            if (target == null || target.destroyed)
            {
                return;
            }
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>().Where(s => s.enabled && s.awoken))
            {
                Send(script, message, args);
            }
        }

        /// <summary>Calls a message method of any access by name, as the engine does; an exception is logged.</summary>
        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
            try
            {
                // A message returning IEnumerator, such as a coroutine Start, is created but never
                // run here, while Unity runs it as a coroutine.
                method?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
