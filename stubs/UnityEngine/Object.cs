// Stand-in for Unity's scene objects: Object, GameObject, Component, Behaviour, MonoBehaviour.
// The lifecycle itself (Awake, Start, Update, coroutines, destroy) lives in Lifecycle.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public class Object
    {
        string m_strName = string.Empty;
        internal bool m_bDestroyed = false;

        public virtual string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_bDestroyed;
        }

        // Destroyed objects compare equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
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

        public override bool Equals(object other)
        {
            // This stub compares references only, so a destroyed object's Equals(null) is false
            // here. Unity's Equals uses the same null-aware comparison as ==, so it would return
            // true.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal Object CloneObject()
        {
            return (Object)MemberwiseClone();
        }

        public static Object Instantiate(Object original)
        {
            return Lifecycle.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Lifecycle.Instantiate(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Lifecycle.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // Destroyed at the end of the current frame.
        public static void Destroy(Object obj)
        {
            Lifecycle.QueueDestroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Lifecycle.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Lifecycle.DestroyNow(obj);
        }

        // There are no scene loads in the stand-in.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly Transform m_transform;
        internal readonly List<Component> m_listComponents = new List<Component>();
        internal bool m_bActiveSelf = true;
        // Templates loaded from prefab files are not part of the scene: no lifecycle.
        internal bool m_bAsset;
        string m_strTag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool bAsset)
        {
            this.name = name;
            m_bAsset = bAsset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_listComponents.Add(m_transform);
            if (!bAsset)
            {
                Lifecycle.Roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_strTag; }
            // This stub stores any string, unlike Unity, which throws when the tag is not defined
            // in the project's tag list.
            set { m_strTag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_strTag == tag;
        }

        public bool activeSelf
        {
            get { return m_bActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_transform.m_parent;
                return m_bActiveSelf && (ReferenceEquals(parent, null) || parent.m_gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_bActiveSelf == value)
            {
                return;
            }
            bool bWasLive = Lifecycle.IsLive(this);
            m_bActiveSelf = value;
            Lifecycle.OnLiveChanged(this, bWasLive);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_listComponents)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_listComponents)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // By simple class name, e.g. "XUITool".
        public Component GetComponent(string type)
        {
            foreach (Component c in m_listComponents)
            {
                if (c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_listComponents)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        // Depth first, self included; only objects active in the hierarchy are searched.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T t = GetComponent<T>();
            if (t != null)
            {
                return t;
            }
            foreach (Transform child in m_transform.m_listChildren)
            {
                t = child.m_gameObject.GetComponentInChildren<T>();
                if (t != null)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake runs at once when the object is live (in the scene and active in the hierarchy).
        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_listComponents.Add(c);
            if (Lifecycle.IsLive(this))
            {
                Lifecycle.AwakeAndEnable(c);
            }
            return c;
        }

        public void SendMessage(string methodName)
        {
            Lifecycle.SendMessage(this, methodName, false, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Lifecycle.SendMessage(this, methodName, true, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Lifecycle.SendMessage(this, methodName, true, value, options);
        }

        // A name or a path from a root ("a/b"); only active objects are found.
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Lifecycle.Roots.ToArray())
            {
                if (!root.m_bActiveSelf)
                {
                    continue;
                }
                GameObject found = null;
                if (name.Contains("/"))
                {
                    string strPath = name.TrimStart('/');
                    int slash = strPath.IndexOf('/');
                    if (root.name == strPath.Substring(0, slash))
                    {
                        Transform t = root.m_transform.Find(strPath.Substring(slash + 1));
                        if (!ReferenceEquals(t, null) && t.m_gameObject.activeInHierarchy)
                        {
                            found = t.m_gameObject;
                        }
                    }
                }
                else
                {
                    found = root.FindActive(o => o.name == name);
                }
                if (!ReferenceEquals(found, null))
                {
                    return found;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject root in Lifecycle.Roots.ToArray())
            {
                GameObject found = root.FindActive(o => o.m_strTag == tag);
                if (!ReferenceEquals(found, null))
                {
                    return found;
                }
            }
            return null;
        }

        internal GameObject FindActive(Predicate<GameObject> match)
        {
            if (!m_bActiveSelf)
            {
                return null;
            }
            if (match(this))
            {
                return this;
            }
            foreach (Transform child in m_transform.m_listChildren)
            {
                GameObject found = child.m_gameObject.FindActive(match);
                if (!ReferenceEquals(found, null))
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.m_transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_gameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return m_gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

    }

    public class Behaviour : Component
    {
        internal bool m_bEnabled = true;
        internal bool m_bAwoken;
        internal bool m_bStarted;

        // OnEnable/OnDisable follow the flag while the object is live.
        public bool enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled == value)
                {
                    return;
                }
                m_bEnabled = value;
                if (m_bAwoken && Lifecycle.IsLive(m_gameObject))
                {
                    Lifecycle.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine at once up to its first yield; null if the object is inactive.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!Lifecycle.IsLive(m_gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Lifecycle.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Lifecycle.StopCoroutines(this, c => c.m_routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Lifecycle.StopCoroutines(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Lifecycle.StopCoroutines(this, c => true);
        }
    }
}
