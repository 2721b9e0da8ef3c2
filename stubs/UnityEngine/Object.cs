// Stand-in for the Unity engine: Object, GameObject and the component base classes. Not Unity; just what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Models Unity's object lifetime and component model in memory. Destroy only queues the object
    /// with the host; once an object is marked destroyed, it compares equal to null and tests
    /// false, so GetComponent and activeInHierarchy skip it. A GameObject registers itself with the
    /// host when it is created. Its component list starts with its Transform, which is replaced
    /// when a RectTransform is added. Transforms hold world positions, so moving a parent shifts
    /// its children by the same delta.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // Takes effect at the end of the frame, as in Unity.
        public static void Destroy(Object obj)
        {
            if (obj != null) Host.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Host.Root(target is Component c ? c.gameObject : (GameObject)target).keep = true;
        }

        static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        // A destroyed object equals null, which the singletons' `instance == null` relies on after a scene load.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>
        /// Gives just the name, or null if none was set, while Unity's version appends the type in
        /// parentheses, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool m_active = true;

        public string tag = "Untagged";

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T));
            if (c is RectTransform rt)
            {
                // A UI object's transform is its RectTransform.
                rt.TakeOver(transform);
                components.Remove(transform);
                transform = rt;
            }
            Attach(c);
            if (c is MonoBehaviour mb && !Host.building && activeInHierarchy) Host.Awake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (Transform child in transform.children)
            {
                t = child.gameObject.GetComponentInChildren<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get { return m_active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            if (!value) Host.StopInactiveCoroutines();
            else if (!Host.building) Host.AwakeAll(this);
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) Host.Invoke(mb, methodName, null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.Invoke(this, methodName, null));
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double resumeAt;
        internal int yieldFrame, yieldPhase;
        internal bool done;
    }

    public class Transform : Component
    {
        Vector3 m_position;
        Transform m_parent;
        internal List<Transform> children = new List<Transform>();

        public Quaternion rotation = Quaternion.identity;

        // Positions are world positions; moving a parent moves its children with it.
        public Vector3 position
        {
            get { return m_position; }
            set
            {
                Vector3 delta = value - m_position;
                m_position = value;
                foreach (Transform child in children) child.position += delta;
            }
        }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if (!(m_parent is null)) m_parent.children.Remove(this);
                m_parent = value;
                if (!(value is null)) value.children.Add(this);
            }
        }

        internal void TakeOver(Transform old)
        {
            m_position = old.m_position;
            rotation = old.rotation;
            parent = old.m_parent;
            old.parent = null;
            children = old.children;
            foreach (Transform child in children) child.m_parent = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }
}
