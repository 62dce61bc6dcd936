// Stand-in for Unity's player loop: scene roots, engine messages found by name, the frame
// (Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroy), Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Resumes the coroutine once this many seconds of game time have passed.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_fSeconds;

        public WaitForSeconds(float seconds)
        {
            m_fSeconds = seconds;
        }
    }

    // Resumes the coroutine at the end of the current frame.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator m_routine;
        internal MonoBehaviour m_owner;
        internal bool m_bDone;
        internal Coroutine m_waitFor;
        internal float m_fResumeTime = -1f;
        internal int m_nResumeFrame;
        internal bool m_bEndOfFrame;

        internal Coroutine()
        {
        }
    }

    internal static class Lifecycle
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        static readonly List<Coroutine> s_listCoroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_listDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_dicMethods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Assembly s_engineAssembly = typeof(Object).Assembly;

        // In the scene (not a prefab template), not destroyed and active in the hierarchy.
        internal static bool IsLive(GameObject go)
        {
            return !go.m_bAsset && !go.m_bDestroyed && go.activeInHierarchy;
        }

        internal static void SetAsset(GameObject go, bool bAsset)
        {
            go.m_bAsset = bAsset;
            foreach (Transform child in go.m_transform.m_listChildren)
            {
                SetAsset(child.m_gameObject, bAsset);
            }
        }

        // Called after an activation or parent change: Awake/OnEnable or OnDisable on the subtree.
        internal static void OnLiveChanged(GameObject go, bool bWasLive)
        {
            bool bLive = IsLive(go);
            if (bLive && !bWasLive)
            {
                Activate(go);
            }
            else if (!bLive && bWasLive)
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_listComponents.ToArray())
            {
                if (!IsLive(go))
                {
                    return;
                }
                if (!c.m_bDestroyed)
                {
                    AwakeAndEnable(c);
                }
            }
            foreach (Transform child in go.m_transform.m_listChildren.ToArray())
            {
                if (IsLive(child.m_gameObject))
                {
                    Activate(child.m_gameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_listComponents.ToArray())
            {
                if (c is Behaviour b && b.m_bAwoken && b.m_bEnabled && !b.m_bDestroyed)
                {
                    Send(b, "OnDisable");
                }
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in go.m_transform.m_listChildren.ToArray())
            {
                if (child.m_gameObject.m_bActiveSelf)
                {
                    Deactivate(child.m_gameObject);
                }
            }
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!(c is Behaviour b))
            {
                return;
            }
            if (!b.m_bAwoken)
            {
                b.m_bAwoken = true;
                Send(b, "Awake");
            }
            if (b.m_bEnabled && !b.m_bDestroyed && IsLive(b.m_gameObject))
            {
                Send(b, "OnEnable");
            }
        }

        // The most derived instance method of that name and parameter count, private or not.
        static MethodInfo FindMethod(Type type, string name, int nParams)
        {
            var key = (type, name, nParams);
            if (s_dicMethods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == nParams)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_dicMethods[key] = found;
            return found;
        }

        // Calls an engine message on a script; exceptions are logged, as Unity does.
        static bool Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb && IsLive(mb.m_gameObject))
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour) || c.m_bDestroyed)
            {
                return;
            }
            MethodInfo m = FindMethod(c.GetType(), message, args.Length);
            if (m != null)
            {
                Invoke(c, m, args);
            }
        }

        // Unity's SendMessage: every script on the object, inactive objects get nothing.
        internal static void SendMessage(GameObject go, string name, bool bHasArg, object value, SendMessageOptions options)
        {
            if (!IsLive(go))
            {
                return;
            }
            bool bReceived = false;
            foreach (Component c in go.m_listComponents.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_bDestroyed)
                {
                    continue;
                }
                Type type = c.GetType();
                MethodInfo m1 = FindMethod(type, name, 1);
                MethodInfo m0 = FindMethod(type, name, 0);
                if (m1 != null && (bHasArg || m0 == null))
                {
                    Type paramType = m1.GetParameters()[0].ParameterType;
                    object arg = value;
                    if (arg == null && paramType.IsValueType)
                    {
                        arg = Activator.CreateInstance(paramType);
                    }
                    if (arg == null || paramType.IsInstanceOfType(arg))
                    {
                        bReceived = Invoke(c, m1, new object[] { arg });
                        continue;
                    }
                }
                if (m0 != null)
                {
                    bReceived = Invoke(c, m0, new object[0]);
                }
            }
            if (!bReceived && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        static void CollectBehaviours(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.m_bActiveSelf || go.m_bDestroyed)
            {
                return;
            }
            foreach (Component c in go.m_listComponents)
            {
                if (c is MonoBehaviour mb && mb.m_bAwoken && !mb.m_bDestroyed)
                {
                    list.Add(mb);
                }
            }
            foreach (Transform child in go.m_transform.m_listChildren)
            {
                CollectBehaviours(child.m_gameObject, list);
            }
        }

        // Every awoken script on live objects, enabled or not.
        internal static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in Roots.ToArray())
            {
                CollectBehaviours(root, list);
            }
            return list;
        }

        static bool Runnable(MonoBehaviour b)
        {
            return b.m_bEnabled && !b.m_bDestroyed && IsLive(b.m_gameObject);
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (!b.m_bDestroyed && IsLive(b.m_gameObject))
                {
                    Send(b, message, args);
                }
            }
        }

        // One frame of the player loop.
        internal static void RunFrame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            List<MonoBehaviour> list = LiveBehaviours();
            foreach (MonoBehaviour b in list)
            {
                if (!b.m_bStarted && Runnable(b))
                {
                    b.m_bStarted = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here whenever timeScale is positive, whereas
            // Unity runs it zero or more times per frame in steps of Time.fixedDeltaTime, so code
            // that counts FixedUpdate calls over time behaves differently.
            if (Time.timeScale > 0f)
            {
                RunMessage(list, "FixedUpdate");
            }
            RunMessage(list, "Update");
            RunCoroutines(false);
            RunMessage(list, "LateUpdate");
            RunCoroutines(true);
            // Queued destroys happen here, after the end-of-frame coroutines have run, whereas
            // Unity destroys such objects before rendering and so before a WaitForEndOfFrame
            // coroutine resumes.
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        static void RunMessage(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour b in list)
            {
                if (b.m_bStarted && Runnable(b))
                {
                    Send(b, message);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_routine = routine;
            co.m_owner = owner;
            s_listCoroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the routine to its next yield and notes what it waits for.
        static void Step(Coroutine co)
        {
            bool bMore;
            try
            {
                bMore = co.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                bMore = false;
            }
            if (co.m_bDone)
            {
                return;
            }
            if (!bMore)
            {
                Stop(co);
                // Whoever waits for this routine goes on in the same frame.
                foreach (Coroutine waiter in s_listCoroutines.ToArray())
                {
                    if (waiter.m_waitFor == co && !waiter.m_bDone)
                    {
                        Step(waiter);
                    }
                }
                return;
            }
            object current = co.m_routine.Current;
            co.m_waitFor = null;
            co.m_fResumeTime = -1f;
            co.m_bEndOfFrame = false;
            co.m_nResumeFrame = Time.frameCount + 1;
            if (current is WaitForSeconds wait)
            {
                co.m_fResumeTime = Time.time + wait.m_fSeconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                co.m_bEndOfFrame = true;
            }
            else if (current is Coroutine other)
            {
                co.m_waitFor = other;
            }
            else if (current is IEnumerator nested)
            {
                co.m_waitFor = StartCoroutine(co.m_owner, nested);
            }
        }

        static void RunCoroutines(bool bEndOfFrame)
        {
            foreach (Coroutine co in s_listCoroutines.ToArray())
            {
                if (co.m_bDone)
                {
                    continue;
                }
                if (co.m_owner.m_bDestroyed || !IsLive(co.m_owner.m_gameObject))
                {
                    Stop(co);
                    continue;
                }
                bool bReady;
                if (bEndOfFrame || co.m_bEndOfFrame)
                {
                    bReady = bEndOfFrame && co.m_bEndOfFrame;
                }
                else if (co.m_waitFor != null)
                {
                    bReady = co.m_waitFor.m_bDone;
                }
                else if (co.m_fResumeTime >= 0f)
                {
                    bReady = Time.frameCount >= co.m_nResumeFrame && Time.time >= co.m_fResumeTime - 1e-4f;
                }
                else
                {
                    bReady = Time.frameCount >= co.m_nResumeFrame;
                }
                if (bReady)
                {
                    Step(co);
                }
            }
        }

        static void Stop(Coroutine co)
        {
            co.m_bDone = true;
            s_listCoroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_listCoroutines.ToArray())
            {
                if (co.m_owner == owner && match(co))
                {
                    Stop(co);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float fDelay)
        {
            if (obj)
            {
                s_listDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + fDelay));
            }
        }

        static void ProcessDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> item in s_listDestroy.ToArray())
            {
                if (item.Value <= Time.time + 1e-4f)
                {
                    s_listDestroy.Remove(item);
                    DestroyNow(item.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                bool bWasLive = IsLive(go);
                SendDestroyMessages(go, bWasLive);
                MarkDestroyed(go);
                Transform parent = go.m_transform.m_parent;
                if (ReferenceEquals(parent, null))
                {
                    Roots.Remove(go);
                }
                else
                {
                    parent.m_listChildren.Remove(go.m_transform);
                    go.m_transform.m_parent = null;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the game object instead.");
            }
            else if (obj is Component c)
            {
                SendDestroyMessages(c, IsLive(c.m_gameObject));
                c.m_gameObject.m_listComponents.Remove(c);
                c.m_bDestroyed = true;
            }
            else
            {
                obj.m_bDestroyed = true;
            }
        }

        static void SendDestroyMessages(Component c, bool bLive)
        {
            if (c is Behaviour b && b.m_bAwoken)
            {
                if (bLive && b.m_bEnabled)
                {
                    Send(b, "OnDisable");
                }
                Send(b, "OnDestroy");
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
            }
        }

        static void SendDestroyMessages(GameObject go, bool bLive)
        {
            foreach (Component c in go.m_listComponents.ToArray())
            {
                SendDestroyMessages(c, bLive);
            }
            foreach (Transform child in go.m_transform.m_listChildren.ToArray())
            {
                SendDestroyMessages(child.m_gameObject, bLive && child.m_gameObject.m_bActiveSelf);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_bDestroyed = true;
            foreach (Component c in go.m_listComponents)
            {
                c.m_bDestroyed = true;
            }
            foreach (Transform child in go.m_transform.m_listChildren)
            {
                MarkDestroyed(child.m_gameObject);
            }
        }

        // Deep copy of the hierarchy: each component gets the field values of its original, with
        // references into the copied hierarchy pointing at the copies. Awake runs if the copy is live.
        internal static Object Instantiate(Object original, Transform parent, bool bSetPose, Vector3 position, Quaternion rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (original is Component component)
            {
                source = component.m_gameObject;
            }
            if (ReferenceEquals(source, null))
            {
                Object copy = original.CloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(source, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";

            if (ReferenceEquals(parent, null))
            {
                SetAsset(clone, false);
                Roots.Add(clone);
                if (!bSetPose)
                {
                    position = source.m_transform.position;
                    rotation = source.m_transform.rotation;
                }
                clone.m_transform.position = position;
                clone.m_transform.rotation = rotation;
            }
            else
            {
                // With a parent, the copy keeps its local pose, and position and rotation are
                // ignored even when bSetPose is true, whereas Unity's Instantiate with a position,
                // a rotation and a parent places the copy at those world values.
                clone.m_transform.m_parent = parent;
                parent.m_listChildren.Add(clone.m_transform);
                SetAsset(clone, parent.m_gameObject.m_bAsset);
            }
            OnLiveChanged(clone, false);
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject clone = new GameObject(source.name, true);
            clone.m_bActiveSelf = source.m_bActiveSelf;
            clone.tag = source.tag;
            Transform t = clone.m_transform;
            t.localPosition = source.m_transform.localPosition;
            t.localRotation = source.m_transform.localRotation;
            t.localScale = source.m_transform.localScale;
            map[source] = clone;
            map[source.m_transform] = t;
            foreach (Component c in source.m_listComponents)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = CreateCopy(c);
                copy.m_gameObject = clone;
                clone.m_listComponents.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.m_transform.m_listChildren)
            {
                GameObject childClone = CloneTree(child.m_gameObject, map, pairs);
                childClone.m_transform.m_parent = t;
                t.m_listChildren.Add(childClone.m_transform);
            }
            return clone;
        }

        // Engine components are copied whole; scripts start from a fresh instance (field
        // initialisers run) and get their data fields in CopyFields.
        static Component CreateCopy(Component c)
        {
            Type type = c.GetType();
            Component copy;
            if (type.Assembly == s_engineAssembly)
            {
                copy = (Component)c.CloneObject();
            }
            else
            {
                copy = (Component)Activator.CreateInstance(type, true);
            }
            copy.m_bDestroyed = false;
            if (copy is Behaviour b)
            {
                b.m_bEnabled = ((Behaviour)c).m_bEnabled;
                b.m_bAwoken = false;
                b.m_bStarted = false;
            }
            return copy;
        }

        // Copies values, strings, references to engine objects (remapped into the copy) and lists
        // or arrays (new containers, elements remapped). Delegates, dictionaries and other objects
        // keep the fresh instance's value, as Unity's serialisation would not copy them.
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = source.GetType(); t != null && t.Assembly != s_engineAssembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    // Private fields are copied whether or not they carry SerializeField, while
                    // Unity's Instantiate copies only public and [SerializeField] fields; a field
                    // that holds an instance of a [Serializable] class keeps the fresh instance's
                    // value here, while Unity gives the copy its own copy of that instance.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    object value = f.GetValue(source);
                    if (value == null || value is string || value is ValueType)
                    {
                        f.SetValue(copy, value);
                    }
                    else if (value is Object o)
                    {
                        f.SetValue(copy, Remap(o, map));
                    }
                    else if (value is Array array)
                    {
                        Array a = (Array)array.Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            if (a.GetValue(i) is Object item)
                            {
                                a.SetValue(Remap(item, map), i);
                            }
                        }
                        f.SetValue(copy, a);
                    }
                    else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList list = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in (IList)value)
                        {
                            list.Add(item is Object o2 ? Remap(o2, map) : item);
                        }
                        f.SetValue(copy, list);
                    }
                }
            }
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            return map.TryGetValue(o, out Object copy) ? copy : o;
        }
    }
}
