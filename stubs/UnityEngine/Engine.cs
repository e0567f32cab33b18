// Stand-in for the engine's player loop, as the code hosting the game drives it (the player,
// the tests): one Frame at a time with a given time step. It calls the message methods by name,
// private ones included: Awake and OnEnable when a component becomes active, Start before its
// first Update (an IEnumerator Start runs as a coroutine), Update, coroutines, LateUpdate,
// OnDisable and OnDestroy. Not a Unity type: the host's side of the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();

        /// <summary>What the stand-in played, showed or wrote where a real device would (sounds, clips, URLs, logs), oldest first.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>True while a coroutine waits on a pending request.</summary>
        public static bool Busy { get { return routines.Exists(r => r.wait != null && r.wait.keepWaiting); } }

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();

            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>().ToList();
            foreach (var b in live)
            {
                if (b.started || !IsLive(b)) continue;
                b.started = true;
                var routine = Call(b, "Start") as IEnumerator;
                if (routine != null) StartCoroutine((MonoBehaviour)b, routine);
            }
            foreach (var b in live) if (IsLive(b)) Call(b, "Update");
            foreach (var r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if ((r.wait == null || !r.wait.keepWaiting) && Time.time >= r.resumeAt && !Step(r)) routines.Remove(r);
            }
            foreach (var b in live) if (IsLive(b)) Call(b, "LateUpdate");
            keysDown.Clear();
        }

        /// <summary>Ends the application: every object is destroyed, with its OnDisable and OnDestroy.</summary>
        public static void Quit()
        {
            // OnApplicationQuit is not sent here; Unity sends it to the game objects before the
            // application quits.
            foreach (var o in objects.Where(o => o.transform.parent == null).ToArray()) Destroy(o);
            routines.Clear();
        }

        static bool IsLive(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static object Call(Component target, string method, object value = null)
        {
            var type = target.GetType();
            MethodInfo info;
            if (!messages.TryGetValue(type.FullName + "." + method, out info))
            {
                for (var t = type; info == null && t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(MonoBehaviour); t = t.BaseType)
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == method);
                messages[type.FullName + "." + method] = info;
            }
            if (info == null) return null;
            var args = info.GetParameters().Length == 0 ? null : new[] { value };
            return info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Enable(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            var b = c as Behaviour;
            if (b != null && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            if (was != go.activeInHierarchy) Propagate(go, !was);
        }

        internal static void Propagate(GameObject go, bool on)
        {
            foreach (var c in go.components.ToArray())
            {
                if (on) Enable(c);
                else if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnDisable");
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.active) Propagate(child.gameObject, on);
        }

        /// <summary>
        /// Destruction takes effect at once here, OnDisable and OnDestroy included, while Unity's
        /// Object.Destroy waits until after the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var c in go.components.ToArray()) Destroy(c);
                go.transform.Attach(null);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            var component = (Component)obj;
            if (component.awoken && component.gameObject.activeInHierarchy && component is Behaviour && ((Behaviour)component).enabled) Call(component, "OnDisable");
            if (component.awoken) Call(component, "OnDestroy");
            component.destroyed = true;
            if (!(component is Transform)) component.gameObject.components.Remove(component);
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public CustomYieldInstruction wait;
            public float resumeAt;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine)) routines.Add(routine);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            // Only a CustomYieldInstruction or a WaitForSeconds holds a coroutine back; anything
            // else yielded, a Coroutine from StartCoroutine included, resumes it on the next
            // frame, whereas Unity resumes a coroutine that yields a nested Coroutine only once
            // the nested one has ended.
            r.wait = r.body.Current as CustomYieldInstruction;
            var seconds = r.body.Current as WaitForSeconds;
            r.resumeAt = seconds == null ? 0 : Time.time + seconds.seconds;
            return true;
        }

        /// <summary>
        /// Clones the object's whole GameObject with its children and components. The fields the
        /// engine serializes are copied, and references to parts of the original point at the
        /// clone's own parts. Awake and OnEnable run once the copy is complete.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component))
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            copy.name = source.name + "(Clone)";
            copy.transform.Attach(parent);
            SetActive(copy, source.active);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { active = false, tag = source.tag };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.gameObject = go;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.active = child.gameObject.active;
                childCopy.transform.Attach(go.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            // Public readonly fields are copied as well here, though Unity does not serialize
            // readonly fields.
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsNotSerialized || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            // A value of a class without [Serializable] is returned as it is, so the clone shares
            // it with the original; Unity does not serialize such a field, and the clone keeps
            // what its own initializer gave.
            if (value == null || value is string || value.GetType().IsPrimitive || !value.GetType().IsDefined(typeof(SerializableAttribute), false))
                return value;
            var clone = RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, clone, value.GetType(), map);
            return clone;
        }
    }
}
