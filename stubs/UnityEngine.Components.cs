// Stand-in for the Unity engine's built-in components and assets (UnityEngine): Transform, renderers,
// sprites and textures (blank placeholders with a size and a colour), 2D and 3D bodies and colliders
// that only hold their values (there is no physics engine: the host says what touched what), audio that
// prints a line instead of playing, particles, cameras, materials, and the Animator with its states.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentField; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            var wereActive = wasActive ? gameObject.SelfAndDescendants().Where(o => o.activeInHierarchy).ToList() : null;
            parentField?.children.Remove(this);
            parentField = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (Engine.loading) return;
            if (wasActive && !gameObject.activeInHierarchy) Engine.Deactivate(wereActive);
            else if (!wasActive && gameObject.activeInHierarchy) Engine.Activate(gameObject);
        }

        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right => rotation * Vector3.right;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class Texture2D : Object
    {
        internal Color color;
        internal int width, height;
        /// <summary>
        /// Every pixel gives the one placeholder colour, whatever x and y are; Unity returns the
        /// colour stored at that pixel.
        /// </summary>
        public Color GetPixel(int x, int y) => color;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Bounds bounds { get; private set; }
        public Vector2 pivot { get; private set; }

        /// <summary>The host's blank placeholder: one colour, size pixels square, 100 pixels a unit.</summary>
        public static Sprite Placeholder(string name, Color color, int size = 100)
        {
            return new Sprite
            {
                name = name,
                texture = new Texture2D { name = name, color = color, width = size, height = size },
                bounds = new Bounds(Vector3.zero, new Vector3(size / 100f, size / 100f, 0)),
                pivot = new Vector2(size / 2f, size / 2f),
            };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(string name) { this.name = name; }
        public void SetColor(string property, Color value) { colors[property] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Color color = Color.white;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour { }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>Keeps velocity, body type and forces as values; nothing moves it.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        /// <summary>
        /// Bodies start kinematic here; a Rigidbody2D added in Unity starts as Dynamic.
        /// </summary>
        public RigidbodyType2D bodyType = RigidbodyType2D.Kinematic;
        public bool simulated = true;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Velocity changes at once when a script calls this. An impulse adds force divided by
            // mass, and a force adds force times this frame's deltaTime divided by mass. Unity
            // instead applies both at its next physics step, with a force spread over the fixed
            // time step. Example at time scale 1: force (0, 60), mass 2 and a 1/60 s frame add (0,
            // 0.5).
            velocity += force * (mode == ForceMode2D.Impulse ? 1 / mass : Time.deltaTime / mass);
        }

        public void AddTorque(float torque) { angularVelocity += torque / mass; }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Starts kinematic here; Unity's Rigidbody starts with isKinematic false.
        /// </summary>
        public bool isKinematic = true;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// A box of zero size at the object's position, whatever the collider's shape or radius;
        /// Unity gives the collider's extent in the world.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D { }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>What the host hands to OnCollisionEnter2D: the other object and where they touched.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public ContactPoint2D[] contacts { get; }

        public Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D { point = point } };
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public MainModule main => new MainModule(this);
        /// <summary>
        /// Empty, so nothing is emitted; Unity's Play starts the particle system emitting.
        /// </summary>
        public void Play() { }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>The host's blank placeholder: a clip of the given length in seconds.</summary>
        public static AudioClip Placeholder(string name, float seconds) => new AudioClip { name = name, length = seconds };
    }

    /// <summary>Prints a line where a speaker would play the clip; busy for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] float playedAt = -1;

        public bool isPlaying => clip != null && playedAt >= 0 && Engine.RealTime - playedAt < clip.length;

        public void Play()
        {
            playedAt = Engine.RealTime;
            Engine.Output("[sound] " + (clip != null ? clip.name : "(no clip)") + (AudioListener.volume <= 0 ? " (muted)" : ""));
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>One state of an animator controller: it lasts length seconds (0: for ever), calls its
    /// animation events by name on the animator's object, and on leaving calls OnStateExit on its
    /// behaviours and goes on to next (or stops).</summary>
    public class AnimatorState
    {
        public string name;
        public int hash;
        public float length;
        public AnimatorState next;
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public readonly List<(float time, string method)> events = new List<(float, string)>();
    }

    public class Animator : Behaviour
    {
        /// <summary>The controller: the first state is the default one.</summary>
        public List<AnimatorState> states = new List<AnimatorState>();
        public bool unscaledTime;
        [NonSerialized] AnimatorState current;
        [NonSerialized] float stateTime;
        [NonSerialized] int firedEvents;

        public AnimatorState AddState(string stateName, float length)
        {
            var state = new AnimatorState { name = stateName, hash = StringToHash(stateName), length = length };
            states.Add(state);
            return state;
        }

        public string currentStateName => current?.name;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        public void Play(int stateNameHash) { Enter(states.FirstOrDefault(s => s.hash == stateNameHash)); }

        void Enter(AnimatorState state)
        {
            current = state;
            stateTime = 0;
            firedEvents = 0;
        }

        internal override void OnEnableInternal() { Enter(states.FirstOrDefault()); }

        internal override void OnDisableInternal() { current = null; }

        internal void Tick(float delta)
        {
            if (current == null) return;
            AnimatorState state = current;
            stateTime += delta;
            while (firedEvents < state.events.Count && state.events[firedEvents].time <= stateTime && current == state)
            {
                string method = state.events[firedEvents++].method;
                Engine.SendMessage(gameObject, method, null);
            }
            if (current != state || state.length <= 0 || stateTime < state.length) return;
            foreach (StateMachineBehaviour behaviour in state.behaviours)
                Engine.Guard(() => behaviour.OnStateExit(this, new AnimatorStateInfo(), 0));
            if (current == state) Enter(state.next);
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.Output("[vibrate]"); }
    }

    public static class Application
    {
        /// <summary>The data folder: the GAME_DATA_DIR environment variable, else ./savedata.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(path)) path = System.IO.Path.Combine(Environment.CurrentDirectory, "savedata");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Engine.Output("[link] " + url); }
    }

    /// <summary>Whole-number preferences kept in playerprefs.json in the data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static Dictionary<string, int> Values
        {
            get
            {
                string file = System.IO.Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (values == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    values = System.IO.File.Exists(file)
                        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(file))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void Save()
        {
            string json = System.Text.Json.JsonSerializer.Serialize(Values);
            System.IO.File.WriteAllText(loadedFrom, json);
        }
    }

    public static class Resources
    {
        /// <summary>Every live component of the type, inactive objects included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
            => Engine.objects.Where(o => !o.destroyed).SelectMany(o => o.components).OfType<T>().Where(c => !c.destroyed).ToArray();
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene the host registered under that name replaces this one at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.RequestScene(sceneName);
            return new AsyncOperation();
        }
    }
}
