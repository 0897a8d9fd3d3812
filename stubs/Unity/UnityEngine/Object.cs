// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with Unity's lifecycle driven by Runtime (Runtime.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;
        internal bool destroyPending;

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed;
            bool bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        /// <summary>
        /// Only the same reference is equal, so a destroyed object's Equals(null) is false here,
        /// while Unity's Equals, like ==, treats it as null.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Only the short type name is shown, where Unity writes the full one, such as
        /// UnityEngine.GameObject.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            obj.destroyPending = true;
            Runtime.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // A child's root is kept instead, where Unity keeps only root objects and warns when
            // given a child.
            go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        /// <summary>The first T on an active object; else, as the missing scene would have held one, a new one.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Runtime.AllActiveObjects())
            {
                if (type == typeof(GameObject)) return go;
                Component c = go.components.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyPending);
                if (c != null) return c;
            }
            // Unity returns null when nothing matches; here that holds only for GameObject and
            // abstract types.
            if (type == typeof(GameObject) || type.IsAbstract) return null;
            GameObject created = new GameObject(type.Name);
            return created.AddComponent(type);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = Cloner.Clone(source);
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            Runtime.Activate(copy);
            if (original is Component) return copy.GetComponent(original.GetType());
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroy;
        internal bool prefab;
        internal string scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            scene = Runtime.activeSceneName;
            var t = new Transform();
            t.gameObject = this;
            t.name = name;
            components.Add(t);
            Runtime.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue || prefab || destroyed || Runtime.building) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (!was && now) Runtime.Activate(this);
            else if (was && !now) Runtime.Deactivate(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        /// <summary>Returns the component; one the missing scene would have held is added.</summary>
        public Component GetComponent(Type type)
        {
            Component c = components.FirstOrDefault(x => type.IsInstanceOfType(x));
            // Unity returns null for an absent component.
            return c ?? AddComponent(type);
        }

        internal Component FindComponent(Type type) { return components.FirstOrDefault(x => type.IsInstanceOfType(x)); }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public Component GetComponentInChildren(Type type)
        {
            Component c = FindInChildren(this, type);
            if (c != null) return c;
            // Unity returns null when no active object below holds the type; this creates a child
            // object with the component instead.
            GameObject child = new GameObject(type.Name);
            child.transform.SetParent(transform);
            return child.AddComponent(type);
        }

        static Component FindInChildren(GameObject go, Type type)
        {
            if (!go.activeInHierarchy && !Runtime.building) return null;
            Component c = go.FindComponent(type);
            if (c != null) return c;
            foreach (Transform t in go.transform.children)
            {
                c = FindInChildren(t.gameObject, type);
                if (c != null) return c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (FindComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            // The name is copied once, so renaming the GameObject later leaves its components'
            // names behind, where Unity's Component.name always reads and writes the GameObject's
            // name.
            c.name = name;
            components.Add(c);
            SceneTable.FillFields(c);
            if (activeInHierarchy && c is MonoBehaviour mb) Runtime.Wake(mb);
            return c;
        }

        public static GameObject Find(string name)
        {
            return Runtime.AllActiveObjects().FirstOrDefault(g => g.name == name);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                if (m == null) continue;
                found = true;
                Runtime.Guard(() => m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null));
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value) Runtime.Wake(mb); else Runtime.Disable(mb);
                }
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Runtime.coroutines.Add(co);
            co.Step();
            return co;
        }

        /// <summary>A null routine throws, as in Unity.</summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            foreach (Coroutine co in Runtime.coroutines)
            {
                if (co.owner == this && co.root == routine) co.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Runtime.coroutines)
            {
                if (co.owner == this) co.done = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            Runtime.invokes.Add(new Runtime.Invocation { owner = this, method = methodName, at = Time.time + time });
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 eulerAngles { get; set; }

        public Vector3 position
        {
            // Only parent positions are added; parent rotation and scale, which Unity applies, are
            // ignored.
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public Transform parent { get { return parentValue; } set { SetParent(value); } }
        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent)
        {
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            if (parentValue != null) parentValue.children.Remove(this);
            else Runtime.roots.Remove(go);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Runtime.roots.Add(go);
            position = world;
            bool now = go.activeInHierarchy;
            if (!was && now) Runtime.Activate(go);
            else if (was && !now) Runtime.Deactivate(go);
        }

        /// <summary>
        /// Only eulerAngles changes; rotation stays as it was, while in Unity both describe the
        /// same orientation.
        /// </summary>
        public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        public Rect rect { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Unity's attribute also takes two or three types; this one holds only one.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}
