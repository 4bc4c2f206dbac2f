// Stand-in for Unity's player loop, Input and Time, and the host-side calls that example/ and the
// tests use in place of the engine's editor and loader: run a frame, make a prefab, end the scene,
// print the hierarchy. Not the engine: a plain loop written from ../shared/engine.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public static class Host
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frame;

        /// <summary>The scene that SceneManager.LoadScene asked for, which ends this one.</summary>
        public static string LoadedScene { get; internal set; }

        /// <summary>A root object outside the scene: its scripts never run and no Find returns it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>Runs one frame with these keys (KeyCode names) and axes (Name=value) held.</summary>
        public static void Frame(params string[] held)
        {
            Input.Hold(held);
            Time.time += Time.deltaTime;
            frame++;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Physics();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (Runs(behaviour) && behaviour.started)
                    Send(behaviour, "Update");
            }
            // Due within half a frame, as float time adds up.
            foreach (var call in invokes.Where(c => c.time <= Time.time + Time.deltaTime / 2).ToList())
            {
                invokes.Remove(call);
                if (call.owner)
                    Send(call.owner, call.method);
            }
            foreach (var coroutine in coroutines.ToList())
            {
                // Each coroutine advances one step per frame after Update, and what it yields is
                // never read. In Unity the yielded value sets how long it waits.
                if (coroutine.frame < frame && (!coroutine.owner || !coroutine.routine.MoveNext()))
                    coroutines.Remove(coroutine);
            }
            foreach (Tween tween in Tween.active.ToList())
                tween.Tick();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (Runs(behaviour))
                    Send(behaviour, "OnGUI");
            }
            foreach (Object obj in pendingDestroy.ToList())
                Object.DestroyImmediate(obj);
            pendingDestroy.Clear();
            if (LoadedScene != null)
                DestroyScene();
        }

        /// <summary>Destroys the scene and the prefabs, forgets what was pending and starts the clock again.</summary>
        public static void EndScene()
        {
            DestroyScene();
            Time.time = 0;
            GameObject.all.Clear();
            invokes.Clear();
            coroutines.Clear();
            Tween.active.Clear();
            pendingDestroy.Clear();
            touching.Clear();
            Input.Hold();
            Input.Hold();
            LoadedScene = null;
        }

        /// <summary>One line an object, indented by depth: name, x and y, component types.</summary>
        public static void PrintHierarchy()
        {
            foreach (GameObject root in Scene(true).Where(g => g.transform.parent == null))
                Print(root, 0);
        }

        static void Print(GameObject gameObject, int depth)
        {
            Vector3 position = gameObject.transform.position;
            string components = string.Join(" ", gameObject.components.Skip(1).Select(c => c.GetType().Name));
            Console.WriteLine(FormattableString.Invariant(
                $"{new string(' ', depth * 2)}{gameObject.name} ({position.x:0.##}, {position.y:0.##}) {components}"));
            foreach (Transform child in gameObject.transform.children)
                Print(child.gameObject, depth + 1);
        }

        static void DestroyScene()
        {
            foreach (GameObject root in Scene(true).Where(g => g.transform.parent == null))
                Object.DestroyImmediate(root);
        }

        internal static List<GameObject> Scene(bool inactiveToo = false)
        {
            return GameObject.all.Where(g => g.InScene && (inactiveToo || g.activeInHierarchy)).ToList();
        }

        internal static IEnumerable<T> Find<T>() => Scene().SelectMany(g => g.components.OfType<T>());

        static List<MonoBehaviour> Behaviours() => Find<MonoBehaviour>().ToList();

        static bool Runs(MonoBehaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        // Awake for the components of the object and its active children that haven't had it.
        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.InScene || !gameObject.activeInHierarchy)
                return;
            foreach (GameObject part in gameObject.Tree().ToList())
            {
                foreach (MonoBehaviour behaviour in part.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Send(behaviour, "Awake");
                    }
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((owner, routine, frame));
        }

        internal static void Send(MonoBehaviour target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, AnyInstance)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Bodies move, then trigger messages go to both objects of each pair that starts or stops
        // touching: a trigger, and a body on either side.
        static void Physics()
        {
            foreach (Rigidbody2D body in Find<Rigidbody2D>())
            {
                if (!body.isKinematic)
                    body.position += body.velocity * Time.deltaTime;
            }
            List<Collider2D> colliders = Find<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Only pairs that include a trigger produce messages, so solid contacts never
                    // send OnCollisionEnter2D as Unity does.
                    if ((a.isTrigger || b.isTrigger) && (a.HasBody || b.HasBody) && a.Overlaps(b.Center, b.Extent))
                        now.Add((a, b));
                }
            }
            foreach (var (a, b) in now.Except(touching).ToList())
                Message(a, b, "OnTriggerEnter2D");
            foreach (var (a, b) in touching.Except(now).ToList())
                Message(a, b, "OnTriggerExit2D");
            touching = now;
        }

        static void Message(Collider2D a, Collider2D b, string method)
        {
            foreach (var (to, other) in new[] { (a, b), (b, a) })
            {
                if (to)
                {
                    foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Send(behaviour, method, other);
                }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, while Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Hold(params string[] names)
        {
            before = held;
            held = new HashSet<KeyCode>();
            axes = new Dictionary<string, float>();
            foreach (string name in names)
            {
                string[] axis = name.Split('=');
                if (axis.Length == 2)
                    axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
                else
                    held.Add(Enum.Parse<KeyCode>(name));
            }
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        /// <summary>
        /// An axis not given this frame reads 0. Unity throws for an axis name that is not set up
        /// in its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public enum KeyCode
    {
        Backspace = 8,
        Space = 32,
        Home = 278,
        JoystickButton2 = 332,
        Joystick1Button0 = 350
    }
}
