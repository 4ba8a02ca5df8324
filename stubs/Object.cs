// Stand-in for the Unity engine (namespace UnityEngine), not the engine: scene objects, their
// components and the transform hierarchy, as far as the game's scripts and the example host use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool destroyed { get { return false; } }

        public int GetInstanceID() { return id; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && this == null; }
        public override int GetHashCode() { return id; }

        internal Object copy()
        {
            Object o = (Object)MemberwiseClone();
            o.id = ++lastId;
            return o;
        }

        // Copies the object with its children and components; references inside the copy point
        // into the copy. The copy is an active scene object at the root.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // An original that is not a GameObject throws here. Unity instead copies a component's
            // object and returns the copied component.
            GameObject g = ((GameObject)original).copy(map);
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    relink(c, map);
            g.name = original.name + "(Clone)";
            g.transform.position = position;
            g.transform.rotation = rotation;
            Engine.roots.Add(g);
            return g;
        }

        static void relink(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object n))
                        f.SetValue(c, n);
                    else if (v is Array a)
                    {
                        a = (Array)a.Clone();
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                                a.SetValue(m, i);
                        f.SetValue(c, a);
                    }
                }
        }

        // The components of type T on active scene objects (for the host).
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject g in Engine.scene())
                foreach (Component c in g.components)
                    if (c is T t)
                        list.Add(t);
            return list.ToArray();
        }

        // Takes effect at the end of the frame, or t seconds later.
        public static void Destroy(Object obj) { Destroy(obj, 0); }
        /// <summary>
        /// Only a GameObject can be destroyed here, and a component throws. Unity removes just that
        /// component.
        /// </summary>
        public static void Destroy(Object obj, float t) { Engine.destroy((GameObject)obj, t); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dead, prefab;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene)
                Engine.roots.Add(this);
        }

        internal override bool destroyed { get { return dead; } }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        internal bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                    if (!t.gameObject.active || t.gameObject.prefab || t.gameObject.dead)
                        return false;
                return true;
            }
        }

        // Turning an object on calls OnEnable at once on its started scripts.
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Turning an object off calls no OnDisable here, and scripts not yet started get no
            // OnEnable. Unity calls both.
            if (value && !was && activeInHierarchy)
                foreach (GameObject g in tree())
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour m && m.started && m.enabled)
                            Engine.call(m, "OnEnable");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is called here, unlike Unity, which calls them before
            // AddComponent returns on an active object.
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return null;
        }

        // The object itself first, then its active descendants.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject g in tree())
                foreach (Component c in g.components)
                    if (c is T t)
                        list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            foreach (GameObject g in Engine.scene())
                if (g.tag == tag)
                    return g;
            return null;
        }

        // This object, then its active descendants, depth first.
        internal List<GameObject> tree()
        {
            var list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++)
                list.InsertRange(i + 1, list[i].transform.children.FindAll(c => c.gameObject.active).ConvertAll(c => c.gameObject));
            return list;
        }

        internal GameObject copy(Dictionary<Object, Object> map)
        {
            var g = new GameObject(name, false) { tag = tag, layer = layer, active = active };
            map[this] = g;
            map[transform] = g.transform;
            g.transform.copyPlace(transform);
            foreach (Component c in components)
                if (!(c is Transform))
                {
                    var k = (Component)c.copy();
                    if (k is MonoBehaviour m)
                        m.started = false;
                    g.components.Add(k);
                    map[c] = k;
                }
            foreach (Transform child in transform.children)
                child.gameObject.copy(map).transform.parent = g.transform;
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal override bool destroyed { get { return gameObject is null || gameObject.dead; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 place;
        /// <summary>
        /// Setting rotation neither turns nor moves the children here. In Unity, children follow
        /// their parent's rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // The world position; moving a transform moves its children along.
        public Vector3 position
        {
            get { return place; }
            set { move(value.x - place.x, value.y - place.y, value.z - place.z); }
        }

        void move(float dx, float dy, float dz)
        {
            place = new Vector3(place.x + dx, place.y + dy, place.z + dz);
            foreach (Transform c in children)
                c.move(dx, dy, dz);
        }

        internal void copyPlace(Transform t)
        {
            place = t.place;
            rotation = t.rotation;
            localScale = t.localScale;
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform is null)
                    Engine.roots.Remove(gameObject);
                else
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is null)
                    Engine.roots.Add(gameObject);
                else
                    value.children.Add(this);
            }
        }

        public Transform FindChild(string name)
        {
            return children.Find(c => c.name == name);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            rotation = Quaternion.mul(rotation, Quaternion.euler(eulerAngles));
        }

        // Walks the live child list by index: a child added during the walk is still visited.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
                yield return children[i];
        }
    }
}
