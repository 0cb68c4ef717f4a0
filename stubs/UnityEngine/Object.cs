// Stand-in for the UnityEngine object model (Object, GameObject, Component, Transform), written
// for this project. Unity itself is not rebuilt: only what src/ calls and what the host needs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Destroyed at the end of the frame, as in Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) PlayerLoop.destroyLater(obj);
        }

        /// <summary>
        /// A prefab from Resources is built anew by its registered builder; the clone is named
        /// name + "(Clone)".
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            // Unity copies the original together with its components and children, but here the
            // clone comes from original.builder, or is an empty GameObject when no builder is set.
            GameObject go = original.builder != null ? original.builder() : new GameObject();
            go.name = original.name + "(Clone)";
            return go;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> builder;
        private bool active = true;
        public int layer;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name = "New Game Object") : this(name, true)
        {
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (live) PlayerLoop.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here, while Unity also calls OnEnable or OnDisable on the
            // object's scripts when the state changes.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) PlayerLoop.behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T t = GetComponent<T>();
            if (t != null) return t;
            // Children are searched whether they are active or not, while Unity's
            // GetComponentInChildren without includeInactive skips inactive ones.
            foreach (Transform child in transform.children)
            {
                t = child.gameObject.GetComponentInChildren<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        /// <summary>
        /// Finds an active object by name, or by a path such as "a/b/c" read from the end.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == path[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    /// <summary>
    /// A child's position is its parent's position plus its localPosition, turned by the parent's
    /// y angle (a parent facing left mirrors its children); parent scale is not applied.
    /// </summary>
    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        private Vector3 euler;

        /// <summary>
        /// Each angle is kept in [0, 360), as Unity reports it.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(wrap(value.x), wrap(value.y), wrap(value.z)); }
        }

        private static float wrap(float a)
        {
            a %= 360;
            return a < 0 ? a + 360 : a;
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + rotate(localPosition, 1, _parent.eulerAngles.y); }
            set { localPosition = _parent == null ? value : rotate(value - _parent.position, 1, -_parent.eulerAngles.y); }
        }

        /// <summary>
        /// Keeps the world position, as Unity does.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform value, bool worldPositionStays)
        {
            Vector3 world = position;
            if (_parent != null) _parent.children.Remove(this);
            _parent = value;
            if (value != null) value.children.Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>
        /// Moves along the object's own axes, turned by its Euler angles (Unity's Z, X, Y order).
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            Vector3 v = new Vector3(x, y, z);
            v = rotate(v, 2, eulerAngles.z);
            v = rotate(v, 0, eulerAngles.x);
            v = rotate(v, 1, eulerAngles.y);
            position += v;
        }

        private static Vector3 rotate(Vector3 v, int axis, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            if (axis == 2) return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
            if (axis == 0) return new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
            return new Vector3(v.x * c + v.z * s, v.y, -v.x * s + v.z * c);
        }
    }
}
