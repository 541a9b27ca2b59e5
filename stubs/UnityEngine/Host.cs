// Stand-in for Unity's engine: what Unity's player loop, scene loader, serializer and input devices do,
// driven by the example or a test in the host's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static Dictionary<string, Action> scenes;
        public static bool quit;
        internal static List<GameObject> objects;
        internal static List<Object> destroys;
        internal static List<Routine> routines;
        internal static List<(MonoBehaviour behaviour, string method, float time)> invokes;
        internal static HashSet<KeyCode> held, down, up;
        internal static Dictionary<string, float> axes;
        internal static HashSet<string> clicks;
        internal static string typed, pendingScene, activeScene;
        internal static bool loading;
        internal static int frame;

        static Host()
        {
            Reset();
        }

        // Empties the scene and the engine's state, as a new start of the game.
        public static void Reset()
        {
            foreach (GameObject gameObject in objects?.ToList() ?? new List<GameObject>())
                DestroyNow(gameObject);
            scenes = new Dictionary<string, Action>();
            objects = new List<GameObject>();
            destroys = new List<Object>();
            routines = new List<Routine>();
            invokes = new List<(MonoBehaviour, string, float)>();
            held = new HashSet<KeyCode>();
            down = new HashSet<KeyCode>();
            up = new HashSet<KeyCode>();
            axes = new Dictionary<string, float>();
            clicks = new HashSet<string>();
            PlayerPrefs.values.Clear();
            Physics2D.touching.Clear();
            typed = pendingScene = null;
            activeScene = "";
            quit = loading = false;
            frame = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Screen.fullScreen = true;
            Screen.width = 1920;
            Screen.height = 1080;
            // A fixed seed repeats the same random values on each run, whereas Unity seeds its
            // generator differently at each start.
            Random.generator = new System.Random(1);
        }

        // One frame of 0.02 s, scaled by Time.timeScale.
        public static void Step()
        {
            frame++;
            // Every frame lasts exactly fixedDeltaTime, so FixedUpdate runs once per frame, unlike
            // Unity, whose frames vary in length and run FixedUpdate zero or more times each.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
                if (!behaviour.started && behaviour.enabledNow)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics2D.Step();
            }
            Send("Update");
            foreach (Routine routine in routines.ToList())
                if (!routine.owner || !routine.owner.enabledNow)
                    routines.Remove(routine);
                else if (routine.frame < frame && Time.time >= routine.time - 0.0001f && !routine.Next())
                    routines.Remove(routine);
            foreach ((MonoBehaviour behaviour, string method, float time) invoke in invokes.ToList())
                if (Time.time >= invoke.time - 0.0001f)
                {
                    invokes.Remove(invoke);
                    if (invoke.behaviour)
                        Send(invoke.behaviour, invoke.method);
                }
            // OnGUI is sent once a frame here, where Unity sends it at least twice, for layout and
            // repaint, and again for input events.
            Send("OnGUI");
            foreach (Object destroyed in destroys.ToList())
                DestroyNow(destroyed);
            destroys.Clear();
            if (pendingScene != null)
                LoadScene();
            down.Clear();
            up.Clear();
        }

        public static void Run(float _seconds)
        {
            for (float time = 0; time < _seconds - 0.001f; time += Time.fixedDeltaTime)
                Step();
        }

        public static void Press(KeyCode _key)
        {
            held.Add(_key);
            down.Add(_key);
        }

        public static void Release(KeyCode _key)
        {
            held.Remove(_key);
            up.Add(_key);
        }

        public static void SetAxis(string _axis, float _value)
        {
            axes[_axis] = _value;
        }

        // The next GUI.Button with this text returns true once.
        public static void Click(string _label)
        {
            clicks.Add(_label);
        }

        // What GUI.TextField returns from now on.
        public static void Type(string _text)
        {
            typed = _text;
        }

        // Fills a serialized field, as Unity's serializer does from a scene.
        public static void Set(object _target, string _field, object _value)
        {
            _target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(_target, _value);
        }

        // A particle of _system hits _collider at _point.
        public static void ParticleHit(ParticleSystem _system, Collider2D _collider, Vector3 _point)
        {
            _system.collisions.Add(new ParticleCollisionEvent { colliderComponent = _collider, intersection = _point });
            Send(_system.gameObject, "OnParticleCollision", _collider.gameObject);
            _system.collisions.Clear();
        }

        // Awake (once) and OnEnable for the behaviours that this change made active, below _gameObject.
        internal static void Wake(GameObject _gameObject)
        {
            if (loading)
                return;
            bool active = _gameObject.activeInHierarchy;
            foreach (MonoBehaviour behaviour in _gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.enabledNow == active || behaviour.destroyed)
                    continue;
                behaviour.enabledNow = active;
                // Deactivation only marks the behaviour disabled; Unity would also call OnDisable.
                if (!active)
                    continue;
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                Send(behaviour, "OnEnable");
            }
            foreach (Transform child in _gameObject.transform.children.ToList())
                Wake(child.gameObject);
        }

        // Calls a message whatever its visibility; one that returns IEnumerator runs as a coroutine.
        internal static void Send(MonoBehaviour _behaviour, string _message, params object[] _arguments)
        {
            MethodInfo method = _behaviour.GetType().GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            object result = method.Invoke(_behaviour, BindingFlags.DoNotWrapExceptions, null, _arguments.Take(method.GetParameters().Length).ToArray(), null);
            if (result is IEnumerator routine)
                StartCoroutine(_behaviour, routine);
        }

        // The message to each enabled behaviour of one object.
        internal static void Send(GameObject _gameObject, string _message, object _argument)
        {
            foreach (MonoBehaviour behaviour in _gameObject.components.OfType<MonoBehaviour>().ToList())
                if (behaviour.enabledNow)
                    Send(behaviour, _message, _argument);
        }

        internal static void StartCoroutine(MonoBehaviour _owner, IEnumerator _body)
        {
            Routine routine = new Routine { owner = _owner, body = _body };
            if (routine.Next())
                routines.Add(routine);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>().Where(behaviour => behaviour.enabledNow).ToList();
        }

        private static void Send(string _message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.enabledNow && behaviour.started)
                    Send(behaviour, _message);
        }

        /// <summary>
        /// Sends no OnDisable or OnDestroy, both of which Unity calls on a destroyed behaviour.
        /// </summary>
        private static void DestroyNow(Object _object)
        {
            _object.destroyed = true;
            if (_object is Component component)
                component.gameObject.components.Remove(component);
            if (_object is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                    DestroyNow(child.gameObject);
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                foreach (Component part in gameObject.components)
                    part.destroyed = true;
                objects.Remove(gameObject);
            }
        }

        // Destroys the scene's root objects but those kept, then builds the new scene and wakes it.
        private static void LoadScene()
        {
            foreach (GameObject root in objects.Where(gameObject => gameObject.transform.parent == null && !gameObject.keep).ToList())
                DestroyNow(root);
            activeScene = pendingScene;
            pendingScene = null;
            if (scenes.TryGetValue(activeScene, out Action build))
            {
                loading = true;
                build();
                loading = false;
            }
            foreach (GameObject root in objects.Where(gameObject => gameObject.transform.parent == null).ToList())
                Wake(root);
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float time;

            // Runs to the next yield and notes when to go on: the next frame, or after WaitForSeconds.
            public bool Next()
            {
                if (!body.MoveNext())
                    return false;
                frame = Host.frame;
                time = body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                return true;
            }
        }
    }
}
