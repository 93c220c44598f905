// Stand-in for the Unity engine's object model: objects, game objects, components and behaviours.
// Not the engine: only what the game's scripts use, driven frame by frame by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }
        public HideFlags hideFlags { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return (T)(Object)Clone(go);
            Component c = original as Component;
            GameObject copy = Clone(c.gameObject);
            return (T)(Object)copy.components[c.gameObject.components.IndexOf(c)];
        }

        /// <summary>
        /// The rotation is ignored in this stub, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            GameObject go = copy as GameObject ?? (copy as Component).gameObject;
            go.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        // Active objects only.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
            {
                if (go is T t) found.Add(t);
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }

        // Copies the hierarchy, each component with its fields; references into the hierarchy point at the copies.
        static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneShape(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            copy.SetActiveQuiet(true);
            Engine.Awaken(copy);
            return copy;
        }

        static GameObject CloneShape(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveQuiet(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.Attach(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components.Where(c => !(c is Transform)))
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in src.transform.children)
                CloneShape(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
            // Every instance field is copied, private and non-serialized ones too, unlike Unity,
            // which copies only the fields it serializes.
            for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, MapValue(f.GetValue(src), map));
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(MapValue(e, map));
                return copy;
            }
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.Register(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal void SetActiveQuiet(bool value) { active = value; }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Awaken(this);
            if (was && !activeInHierarchy) Engine.Disabled(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Attach(new T());
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

        // Itself first, then its active children, depth first.
        IEnumerable<GameObject> SelfAndChildren()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject go in child.gameObject.SelfAndChildren()) yield return go;
        }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return SelfAndChildren().SelectMany(g => g.components.OfType<T>()).ToArray(); }
        public Component[] GetComponentsInChildren(Type type)
        {
            return SelfAndChildren().SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c))).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, null, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMessage(GetType(), methodName);
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return Engine.StartRoutine(this, methodName, (IEnumerator)m.Invoke(this, args));
        }
        public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }
    }

    // Placement is 2D: a child's world position is its parent's plus the local position turned by the
    // parent's z angle, and angles add. Scale is applied to colliders alone: positions ignore it.
    public class Transform : Component, IEnumerable
    {
        Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 angles;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get { return Normalized(angles); } set { angles = value; } }

        static float Normalized(float a) { return ((a % 360f) + 360f) % 360f; }
        static Vector3 Normalized(Vector3 v) { return new Vector3(Normalized(v.x), Normalized(v.y), Normalized(v.z)); }

        Vector3 WorldAngles() { return parentField == null ? angles : parentField.WorldAngles() + angles; }

        public Vector3 eulerAngles
        {
            get { return Normalized(WorldAngles()); }
            set { angles = parentField == null ? value : value - parentField.WorldAngles(); }
        }

        public Vector3 position
        {
            get
            {
                if (parentField == null) return localPosition;
                Vector3 p = parentField.position;
                Vector2 r = Turn(localPosition, parentField.WorldAngles().z);
                return new Vector3(p.x + r.x, p.y + r.y, p.z + localPosition.z);
            }
            set
            {
                if (parentField == null) { localPosition = value; return; }
                Vector3 p = parentField.position;
                Vector2 r = Turn(new Vector2(value.x - p.x, value.y - p.y), -parentField.WorldAngles().z);
                localPosition = new Vector3(r.x, r.y, value.z - p.z);
            }
        }

        // Its local scale times its parents', in the plane.
        internal Vector2 WorldScale()
        {
            Vector2 s = parentField == null ? new Vector2(1, 1) : parentField.WorldScale();
            return new Vector2(s.x * localScale.x, s.y * localScale.y);
        }

        internal static Vector2 Turn(Vector2 v, float degrees)
        {
            double a = degrees * Math.PI / 180.0, c = Math.Cos(a), s = Math.Sin(a);
            return new Vector2((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c));
        }

        // Setting the parent keeps the world position and angle.
        public Transform parent { get { return parentField; } set { SetParent(value); } }

        public void SetParent(Transform p)
        {
            Vector3 pos = position, ang = WorldAngles();
            Attach(p);
            position = pos;
            angles = p == null ? ang : ang - p.WorldAngles();
        }

        internal void Attach(Transform p)
        {
            if (parentField != null) parentField.children.Remove(this);
            parentField = p;
            if (p != null) p.children.Add(this);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        // Enumerates a copy, so children may be destroyed inside the loop.
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }

    /// <summary>
    /// This attribute does nothing in this stub, unlike Unity, where adding a component also adds
    /// the components it requires.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
