// Stand-in for the Unity engine (UnityEngine): objects, game objects and components, with Unity's
// life cycle driven by EngineLoop. Written from the project's calls; not Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Destroyed at the end of the frame (or after t seconds of game time).</summary>
        public static void Destroy(Object obj, float t = 0f) { if (obj) EngineLoop.QueueDestroy(obj, t); }
        public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);
        /// <summary>
        /// The allowDestroyingAssets argument is ignored in this stub, while Unity refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (obj) EngineLoop.DestroyNow(obj); }

        /// <summary>A copy of a GameObject (with its children and components) or of a component's object.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject g) return GameObject.Clone(g) as T;
            if (original is Component c)
            {
                var copy = GameObject.Clone(c.gameObject);
                return copy.components[c.gameObject.components.IndexOf(c)] as T;
            }
            // MemberwiseClone makes a shallow copy, so a Material copied here shares its colour
            // and texture dictionaries with the original and setting a value on one changes both;
            // Unity's copy is independent.
            var o = (Object)original.MemberwiseClone(); o.destroyed = false; return (T)o;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, wasActive;
        bool activeSelfValue = true;
        public Transform transform { get; }
        public int layer { get; set; }

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name; isAsset = asset;
            transform = new Transform();
            Attach(transform);
            if (!asset) { EngineLoop.objects.Add(this); wasActive = true; }
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && !isAsset && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            EngineLoop.SyncActive(this);
        }

        /// <summary>
        /// Only an exact name match is found here, while Unity also reads a name containing '/' as
        /// a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) { EngineLoop.Register(mb); EngineLoop.SyncBehaviour(mb); }
            return c;
        }
        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        /// <summary>Calls the named method (any access) on each MonoBehaviour of this object, if active; an IEnumerator
        /// result runs as a coroutine. Without a value, a one-parameter method gets its default value (or null).</summary>
        public void SendMessage(string methodName) => Send(methodName, false, null);
        public void SendMessage(string methodName, object value) => Send(methodName, true, value);
        void Send(string methodName, bool hasValue, object value)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.destroyed) continue;
                var m = EngineLoop.FindMethod(mb.GetType(), methodName, hasValue);
                if (m == null) continue;
                received = true;
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? new object[0] : new[] { hasValue ? value : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
                var result = EngineLoop.Call(mb, m, args);
                if (result is IEnumerator e) mb.StartCoroutine(e);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var t in transform.children.ToArray())
                foreach (var g in t.gameObject.Subtree()) yield return g;
        }

        // A copy of the hierarchy: engine components are cloned field by field; scripts are created anew
        // and get their serialized fields (public or [SerializeField]), references into the copied
        // hierarchy pointing at the copies, as Unity's Instantiate does.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, map, null);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is MonoBehaviour src) CopyFields(src, (MonoBehaviour)pair.Value, map);
            foreach (var g in copy.Subtree()) g.wasActive = false;
            EngineLoop.SyncActive(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map, Transform parent)
        {
            var c = new GameObject(g.name) { layer = g.layer, activeSelfValue = g.activeSelfValue };
            map[g] = c; map[g.transform] = c.transform;
            c.transform.CopyLocal(g.transform);
            if (parent != null) c.transform.SetParentRaw(parent);
            foreach (var comp in g.components)
            {
                if (comp is Transform || comp.destroyed) continue;
                Component n;
                if (comp is MonoBehaviour)
                {
                    n = (Component)Activator.CreateInstance(comp.GetType(), true);
                    ((Behaviour)n).enabledValue = ((Behaviour)comp).enabledValue;
                }
                else n = comp.CloneEngineComponent();
                n.gameObject = c; c.components.Add(n);
                if (n is MonoBehaviour mb) EngineLoop.Register(mb);
                map[comp] = n;
            }
            foreach (var t in g.transform.children.ToArray()) CloneTree(t.gameObject, map, c.transform);
            return c;
        }

        static void CopyFields(MonoBehaviour src, MonoBehaviour dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            // Any non-generic struct counts as serializable in this stub, while Unity copies only
            // its built-in structs and structs marked [Serializable].
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && !t.IsGenericType) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) copy.Add(Remap(e, map));
                return copy;
            }
            // Other values, including instances of [Serializable] classes, are passed on as the
            // same reference, so the original and the copy share them; Unity's Instantiate gives
            // the copy its own instance.
            return v;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        internal virtual Component CloneEngineComponent()
        {
            var c = (Component)MemberwiseClone(); c.destroyed = false; return c;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set { if (enabledValue == value) return; enabledValue = value; if (this is MonoBehaviour mb) EngineLoop.SyncBehaviour(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.Where(c => c.routine == routine).ToArray()) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }
    }
}
