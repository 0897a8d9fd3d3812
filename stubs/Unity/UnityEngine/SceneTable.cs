// Stand-in for Unity's scene files: a plain table of named objects and their components. Fields
// that the missing scene would have set are filled by name when their component is added.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SceneTable
    {
        class Def
        {
            public string name, parent;
            public Type[] types;
            public bool prefab;
        }

        readonly List<Def> defs = new List<Def>();
        readonly Dictionary<string, string> aliases = new Dictionary<string, string>();
        readonly Dictionary<string, int> sizes = new Dictionary<string, int>();
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<string, Type[]> with = new Dictionary<string, Type[]>();
        readonly HashSet<string> inactive = new HashSet<string>();
        readonly Dictionary<string, string> under = new Dictionary<string, string>();
        readonly List<(string field, string evt, string method)> listeners = new List<(string, string, string)>();
        readonly Dictionary<string, Vector3> positions = new Dictionary<string, Vector3>();
        readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

        public SceneTable Add(string name, params Type[] components) { return Child(null, name, components); }

        public SceneTable Child(string parent, string name, params Type[] components)
        {
            defs.Add(new Def { name = name, parent = parent, types = components });
            return this;
        }

        /// <summary>An object kept out of the scene, for Instantiate.</summary>
        public SceneTable Prefab(string name, params Type[] components)
        {
            defs.Add(new Def { name = name, types = components, prefab = true });
            return this;
        }

        /// <summary>field is "Class.field" or "object.field" (with [i] for an array element).</summary>
        public SceneTable Alias(string field, string objectName) { aliases[field] = objectName; return this; }
        public SceneTable Size(string field, int length) { sizes[field] = length; return this; }
        public SceneTable Set(string field, object value) { values[field] = value; return this; }
        /// <summary>Components that the object made for this field carries.</summary>
        public SceneTable With(string field, params Type[] components) { with[field] = components; return this; }
        /// <summary>Objects (by name, or the one made for "Class.field") that start inactive.</summary>
        public SceneTable Inactive(params string[] names) { inactive.UnionWith(names); return this; }
        /// <summary>The object made for field sits under the object of the same component's parentField.</summary>
        public SceneTable Under(string field, string parentField) { under[field] = parentField; return this; }
        /// <summary>The input that "Class.field" holds (or, while the field is unset, the scene object of that name) calls
        /// the component's method on its event, as the scene hooks them.</summary>
        public SceneTable Listen(string field, string evt, string method) { listeners.Add((field, evt, method)); return this; }
        public SceneTable Place(string name, float x, float y) { positions[name] = new Vector3(x, y, 0); return this; }

        internal List<GameObject> Build()
        {
            Runtime.building = true;
            objects.Clear();
            try
            {
                foreach (Def d in defs)
                {
                    var go = new GameObject(d.name);
                    if (d.prefab)
                    {
                        go.prefab = true;
                        Runtime.roots.Remove(go);
                    }
                    if (inactive.Contains(d.name)) go.activeSelfValue = false;
                    objects[d.name] = go;
                }
                foreach (Def d in defs.Where(x => x.parent != null)) objects[d.name].transform.SetParent(objects[d.parent].transform);
                foreach (var p in positions) objects[p.Key].transform.localPosition = p.Value;
                foreach (Def d in defs)
                {
                    foreach (Type t in d.types)
                    {
                        if (objects[d.name].FindComponent(t) == null) objects[d.name].AddComponent(t);
                    }
                }
                Hook();
            }
            finally
            {
                Runtime.building = false;
            }
            return defs.Where(d => d.parent == null && !d.prefab).Select(d => objects[d.name]).ToList();
        }

        static SceneTable Current
        {
            get
            {
                Runtime.scenes.TryGetValue(Runtime.activeSceneName, out SceneTable t);
                return t;
            }
        }

        /// <summary>
        /// Unity still serializes a public field marked HideInInspector, which this check leaves
        /// out. Unity also skips readonly fields, which this check lets through.
        /// </summary>
        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), true)) return false;
            if (f.IsDefined(typeof(SerializeField), true)) return true;
            return f.IsPublic && !f.IsDefined(typeof(HideInInspector), true);
        }

        internal static IEnumerable<FieldInfo> SceneFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f)) yield return f;
                }
            }
        }

        static bool IsSceneType(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        string Key(ICollection<string> keys, Component c, string field)
        {
            string byObject = c.gameObject.name + "." + field;
            if (keys.Contains(byObject)) return byObject;
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                if (keys.Contains(t.Name + "." + field)) return t.Name + "." + field;
            }
            return null;
        }

        static GameObject Held(Component c, string field)
        {
            object v = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(c);
            return v is Component held ? held.gameObject : v as GameObject;
        }

        /// <summary>Adds each listener to the event of the input that its field holds, on every component built.</summary>
        void Hook()
        {
            var built = new List<Component>();
            var open = new Stack<GameObject>(objects.Values);
            while (open.Count > 0)
            {
                GameObject go = open.Pop();
                built.AddRange(go.components);
                foreach (Transform t in go.transform.children) open.Push(t.gameObject);
            }
            foreach (Component c in built.Distinct())
            {
                foreach (var (field, evt, method) in listeners)
                {
                    string[] cf = field.Split('.');
                    if (c.GetType().Name != cf[0]) continue;
                    MethodInfo m = c.GetType().GetMethod(method);
                    GameObject input = Held(c, cf[1]) ?? objects[cf[1]];
                    Events.UnityEventBase e = input.components.Select(x => x.GetType().GetField(evt)?.GetValue(x)).OfType<Events.UnityEventBase>().First();
                    e.AddCall(() => Runtime.Guard(() => m.Invoke(c, null)));
                }
            }
        }

        /// <summary>Sets what the scene would have set on a component as it is added.</summary>
        internal static void FillFields(Component c)
        {
            SceneTable table = Current;
            foreach (FieldInfo f in SceneFields(c.GetType()))
            {
                string vk = table?.Key(table.values.Keys, c, f.Name);
                if (vk != null)
                {
                    object v = table.values[vk];
                    f.SetValue(c, f.FieldType.IsInstanceOfType(v) ? v : Convert.ChangeType(v, f.FieldType));
                    continue;
                }
                if (f.GetValue(c) != null) continue;
                // Here a null reference field with no table entry gets a new object made for it
                // through Resolve. In Unity an unassigned reference stays null.
                if (IsSceneType(f.FieldType))
                {
                    f.SetValue(c, Resolve(table, c, f.Name, f.Name, f.FieldType));
                }
                else if (f.FieldType.IsArray && IsSceneType(f.FieldType.GetElementType()))
                {
                    string sk = table?.Key(table.sizes.Keys, c, f.Name);
                    int n = sk == null ? 0 : table.sizes[sk];
                    Array a = Array.CreateInstance(f.FieldType.GetElementType(), n);
                    for (int i = 0; i < n; i++)
                    {
                        a.SetValue(Resolve(table, c, f.Name + "[" + i + "]", f.Name + i, f.FieldType.GetElementType()), i);
                    }
                    f.SetValue(c, a);
                }
            }
        }

        static object Resolve(SceneTable table, Component c, string field, string childName, Type type)
        {
            GameObject target = null;
            if (table != null)
            {
                string ak = table.Key(table.aliases.Keys, c, field);
                if (ak != null) table.objects.TryGetValue(table.aliases[ak], out target);
                else if (!field.Contains("[")) table.objects.TryGetValue(field, out target);
            }
            if (target == null || target.destroyed)
            {
                target = new GameObject(childName);
                if (table?.Key(table.inactive, c, field) != null) target.activeSelfValue = false;
                string uk = table?.Key(table.under.Keys, c, field);
                target.transform.SetParent((uk == null ? null : Held(c, table.under[uk]))?.transform ?? c.transform);
                string wk = table?.Key(table.with.Keys, c, field.Split('[')[0]);
                if (wk != null) foreach (Type t in table.with[wk]) target.AddComponent(t);
            }
            if (type == typeof(GameObject)) return target;
            return target.GetComponent(type);
        }
    }

    /// <summary>Instantiate's copy: the objects, their components and the fields that Unity copies,
    /// with references inside the copied hierarchy pointed at the copies.</summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject source)
        {
            var objects = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject copy = Copy(source, null, objects, pairs);
            foreach (var (from, to) in pairs)
            {
                Type type = from.GetType();
                IEnumerable<FieldInfo> fields = type.Assembly != typeof(Object).Assembly ? SceneTable.SceneFields(type) : EngineFields(type);
                foreach (FieldInfo f in fields) f.SetValue(to, Map(f.GetValue(from), objects));
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            }
            copy.name = source.name + "(Clone)";
            return copy;
        }

        /// <summary>A stand-in component's own state; each copy keeps its own events.</summary>
        static IEnumerable<FieldInfo> EngineFields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) yield return f;
                }
            }
        }

        /// <summary>
        /// Only Object references and arrays of them are remapped. Any other array, list or plain
        /// serializable object is shared by the original and the copy here, whereas Unity's
        /// Instantiate gives the copy its own.
        /// </summary>
        static object Map(object value, Dictionary<Object, Object> objects)
        {
            if (value is Object o && objects.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array a && IsObjectArray(a))
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Map(b.GetValue(i), objects), i);
                return b;
            }
            return value;
        }

        static bool IsObjectArray(Array a) { return typeof(Object).IsAssignableFrom(a.GetType().GetElementType()); }

        static GameObject Copy(GameObject src, GameObject parent, Dictionary<Object, Object> objects, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name);
            go.activeSelfValue = src.activeSelfValue;
            if (parent != null)
            {
                Runtime.roots.Remove(go);
                go.transform.parentValue = parent.transform;
                parent.transform.children.Add(go.transform);
            }
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.rotation = src.transform.rotation;
            objects[src] = go;
            objects[src.transform] = go.transform;
            foreach (Component c in src.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                n.name = go.name;
                go.components.Add(n);
                objects[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform t in src.transform.children) Copy(t.gameObject, go, objects, pairs);
            return go;
        }
    }
}
