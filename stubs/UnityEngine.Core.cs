// Stand-in for the Unity engine's core (UnityEngine): objects, components, the lifecycle, the frame
// loop, Invoke and coroutines, Instantiate and Destroy, messages and scenes. The engine itself is not
// rebuilt: the host (play/) builds the scenes in code and drives the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: frames, taps, contacts, scenes and quitting.</summary>
    public static class Engine
    {
        /// <summary>
        /// Every Step advances game time by this fixed sixtieth of a second times Time.timeScale.
        /// Unity's deltaTime follows the real length of each frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        /// <summary>Where the stand-ins' lines go (sounds, vibration, ads, purchases, analytics, links).</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Where the scripts' print and Debug.Log go.</summary>
        public static Action<string> Log = s => Console.Error.WriteLine(s);
        /// <summary>Exceptions that a script threw inside an engine callback, as the engine's console would show them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static float RealTime { get; private set; }
        public static int FrameCount { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        internal static bool mouseDown;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        static int pendingSceneFrame;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();

        /// <summary>Unloads every object and builds the named scene, then wakes its active objects.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in objects.Where(o => !o.destroyed && o.transform.parent == null).ToList())
                DestroyNow(root);
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList())
                if (root.activeInHierarchy) Activate(root);
        }

        /// <summary>The scene loads for a frame, then replaces this one at the end of the next.</summary>
        internal static void RequestScene(string name)
        {
            pendingScene = name;
            pendingSceneFrame = FrameCount + 1;
        }

        /// <summary>The mouse button goes down for the next frame.</summary>
        public static void Tap() { mouseDown = true; }

        /// <summary>One frame: Start, Update, Invoke, coroutines, animators, then destroys and scene loads.</summary>
        public static void Step()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            RealTime += FrameTime;
            FrameCount++;
            Input.buttonDown = mouseDown;
            mouseDown = false;

            foreach (Behaviour b in behaviours.ToList())
                if (b is MonoBehaviour mb && !mb.started && mb.isEnabledActive && !mb.destroyed)
                {
                    mb.started = true;
                    object result = Call(mb, "Start");
                    if (result is IEnumerator routine) mb.StartCoroutine(routine);
                }
            // Start and Update are the only per-frame methods called by name. FixedUpdate,
            // LateUpdate and the other per-frame messages Unity sends are never called here.
            foreach (Behaviour b in behaviours.ToList())
                if (b is MonoBehaviour mb && mb.started && mb.isEnabledActive && !mb.destroyed)
                    Call(mb, "Update");

            foreach (Invocation inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || inv.due > Time.time) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat >= 0) inv.due += Math.Max(inv.repeat, 0.0001f); else invokes.Remove(inv);
                Call(inv.target, inv.method);
            }

            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.lastFrame < FrameCount && (co.waitUntil < 0 || Time.time >= co.waitUntil))
                    co.Advance();
            coroutines.RemoveAll(c => c.done);

            foreach (Behaviour b in behaviours.ToList())
                if (b is Animator animator && animator.isEnabledActive && !animator.destroyed)
                    animator.Tick(animator.unscaledTime ? FrameTime : Time.deltaTime);

            foreach (var entry in destroyQueue.ToList())
                if (entry.due <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    if (entry.obj is GameObject go) DestroyNow(go);
                    else if (entry.obj is Component c) DestroyComponent(c);
                }
            Input.buttonDown = false;

            if (pendingScene != null && FrameCount >= pendingSceneFrame)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        /// <summary>The application quits: every script hears OnApplicationQuit.</summary>
        public static void Quit()
        {
            foreach (Behaviour b in behaviours.ToList())
                if (b is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnApplicationQuit");
        }

        /// <summary>Delivers a message such as OnTriggerEnter2D to every script on the object.</summary>
        public static void SendMessage(GameObject target, string method, object argument)
        {
            foreach (Component c in target.components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, method, argument);
        }

        // ---- lifecycle ----

        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in root.SelfAndDescendants())
            {
                foreach (Component c in go.components.ToList())
                {
                    if (!go.activeInHierarchy || go.destroyed) break;
                    if (c is Behaviour b) Enable(b);
                }
            }
        }

        internal static void Enable(Behaviour b)
        {
            if (b is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (b.enabledField && !b.isEnabledActive && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.isEnabledActive = true;
                b.OnEnableInternal();
                if (b is MonoBehaviour m) Call(m, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.isEnabledActive) return;
            b.isEnabledActive = false;
            b.OnDisableInternal();
            if (b is MonoBehaviour m) Call(m, "OnDisable");
        }

        internal static void Deactivate(IEnumerable<GameObject> wereActive)
        {
            foreach (GameObject go in wereActive)
                foreach (Component c in go.components.ToList())
                    if (c is Behaviour b)
                    {
                        Disable(b);
                        if (b is MonoBehaviour mb) coroutines.RemoveAll(co => co.owner == mb);
                    }
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            List<GameObject> all = go.SelfAndDescendants().ToList();
            Deactivate(all.Where(o => o.activeInHierarchy).ToList());
            foreach (GameObject o in all)
            {
                foreach (Component c in o.components)
                {
                    if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                    c.destroyed = true;
                }
                o.destroyed = true;
            }
            invokes.RemoveAll(i => i.target.destroyed);
            coroutines.RemoveAll(co => co.owner.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b) Disable(b);
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            behaviours.Remove(c as Behaviour);
        }

        // ---- calls by name ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methodCache.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                if (found != null) break;
            }
            methodCache[(type, name, argc)] = found;
            return found;
        }

        /// <summary>Calls a method by name as the engine does, logging what it throws.</summary>
        internal static object Call(MonoBehaviour target, string name, object argument = null)
        {
            MethodInfo method = argument != null ? FindMethod(target.GetType(), name, 1) : null;
            object[] args = null;
            if (method != null) args = new[] { argument };
            else method = FindMethod(target.GetType(), name, 0);
            if (method == null) return null;
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Log("error: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Runs what the host does for the player (a click, a toggle) as the engine runs a callback.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }
    }

    internal class Invocation
    {
        public MonoBehaviour target;
        public string method;
        public float due;
        public float repeat = -1;
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public override string ToString() => name;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Cloner.Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Cloner.Instantiate(original, position, rotation, parent);

        /// <summary>Destroys at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null) return;
            Engine.destroyQueue.Add((obj, Time.time + t));
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true;
        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && activeSelfField && (transform.parentField == null || transform.parentField.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed) return;
            if (value)
            {
                activeSelfField = true;
                if (!Engine.loading && activeInHierarchy) Engine.Activate(this);
            }
            else
            {
                List<GameObject> wereActive = SelfAndDescendants().Where(o => o.activeInHierarchy).ToList();
                activeSelfField = false;
                if (!Engine.loading) Engine.Deactivate(wereActive);
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject go in child.gameObject.SelfAndDescendants())
                    yield return go;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Serialization.Fill(c);
            Attach(c);
            if (c is Behaviour b && !Engine.loading && activeInHierarchy) Engine.Enable(b);
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in SelfAndDescendants())
                if (go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null) return found;
                }
            return default;
        }

        /// <summary>
        /// A tag that no object uses gives null here. Unity throws when the tag is not defined in
        /// the project, and returns null only for a defined tag that no active object carries.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
            => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool isEnabledActive;
        internal bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (Engine.loading || destroyed || !gameObject.activeInHierarchy) return;
                if (value) Engine.Enable(this); else Engine.Disable(this);
            }
        }

        internal virtual void OnEnableInternal() { }
        internal virtual void OnDisableInternal() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Invocation { target = this, method = methodName, due = Time.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Invocation { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (method == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method takes " + (value != null ? "1 parameter" : "no parameters")); return null; }
            object[] args = value != null ? new[] { value } : null;
            return StartCoroutine((IEnumerator)method.Invoke(this, args));
        }

        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float waitUntil = -1;
        internal int lastFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Advance()
        {
            lastFrame = Engine.FrameCount;
            waitUntil = -1;
            try
            {
                while (stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    object current = top.Current;
                    if (current is WaitForSeconds wait) { waitUntil = Time.time + wait.seconds; return; }
                    if (current is IEnumerator nested) { stack.Push(nested); continue; }
                    // Any other yielded value, null or a Coroutine alike, resumes the routine on
                    // the next frame. In Unity, yielding a Coroutine waits until that coroutine
                    // has finished.
                    return;
                }
            }
            catch (Exception e) { Engine.Report(e); }
            done = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            Serialization.Fill(instance);
            return instance;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height = 8) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so AddComponent never adds the components a script requires;
        /// Unity's AddComponent adds any missing required component first.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    /// <summary>What a scene or prefab holds for a script's fields: filled serialized fields, and copies.</summary>
    internal static class Serialization
    {
        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>The engine's own fields, all but [NonSerialized]; a script's public or [SerializeField] ones.</summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || t == typeof(Transform)) continue;
                    if (IsEngineType(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType)))
                        yield return f;
                }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && IsEngineType(t)) || typeof(Events.UnityEventBase).IsAssignableFrom(t) || IsPlainSerializable(t);
        }

        static bool IsPlainSerializable(Type t)
            => t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
               && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>A script's serialized strings, lists, arrays and [Serializable] objects are never null.</summary>
        internal static void Fill(object obj, int depth = 0)
        {
            if (obj == null || depth > 7) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (IsEngineType(f.DeclaringType)) continue;
                Type t = f.FieldType;
                object value = f.GetValue(obj);
                if (t == typeof(string)) { if (value == null) f.SetValue(obj, ""); }
                else if (t.IsArray) { if (value == null) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0)); }
                else if (IsList(t))
                {
                    if (value == null) f.SetValue(obj, Activator.CreateInstance(t));
                    else foreach (object item in (IList)value) if (item != null && IsPlainSerializable(item.GetType())) Fill(item, depth + 1);
                }
                else if (IsPlainSerializable(t))
                {
                    if (value == null) { value = Activator.CreateInstance(t, true); f.SetValue(obj, value); }
                    Fill(value, depth + 1);
                }
            }
        }

        internal static object Copy(object value, Dictionary<Object, Object> map, int depth = 0)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (t.IsValueType || value is string) return value;
            if (value is Events.UnityEventBase e) return e.CopyRemapped(map);
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(Copy(item, map, depth + 1));
                return copy;
            }
            if (IsPlainSerializable(t) && depth < 10)
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }
    }

    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    Serialization.CopyFields(from, pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!Engine.loading && copy.activeInHierarchy) Engine.Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelfField = source.activeSelfField;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(clone);
                    map[c] = clone;
                }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }
}
