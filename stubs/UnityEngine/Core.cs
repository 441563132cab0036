// Stand-in for the Unity engine's core object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, ScriptableObject): a scene graph held in memory, Object lifetime (a destroyed Object
// equals null), and the MonoBehaviour lifecycle run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_nextId;
        // Every Object alive, for the Find* queries.
        internal static readonly HashSet<Object> s_live = new HashSet<Object>(ReferenceEqualityComparer.Instance);

        string m_name = "";
        int m_id;
        internal bool m_destroyed;

        public Object()
        {
            m_id = ++s_nextId;
            s_live.Add(this);
        }

        public string name
        {
            get { return this is Component c && c.m_gameObject != null ? c.m_gameObject.m_name : m_name; }
            set { if (this is Component c && c.m_gameObject != null) c.m_gameObject.m_name = value; else m_name = value; }
        }

        /// <summary>
        /// The flags are only stored in this stub and change nothing, whereas in Unity they hide an
        /// Object from the editor or keep it from being saved.
        /// </summary>
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_destroyed; }

        static bool IsNull(Object o) { return o is null || o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            if (x is null || y is null) return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // --- Instantiate: a copy of a GameObject with its components and children, references inside it remapped ---

        public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, Tuple.Create(position, rotation)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, Tuple.Create(position, rotation)); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, Tuple.Create(position, rotation)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, Tuple.Create(position, rotation)); }

        static Object Clone(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> pose)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.Duplicate(map);
                copy.name = original.name + "(Clone)";
                copy.CopyFields(original, map);
                if (copy is ScriptableObject so) so.Wake();
                return copy;
            }
            GameObject clone = source.CopyTree(map);
            foreach (KeyValuePair<Object, Object> pair in map) pair.Value.CopyFields(pair.Key, map);
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform, s = source.transform;
            if (pose != null)
            {
                t.SetParent(parent, false);
                t.position = pose.Item1;
                t.rotation = pose.Item2;
            }
            else if (parent != null && !worldStays)
            {
                t.SetParent(parent, false);
            }
            else
            {
                t.localPosition = s.position;
                t.localRotation = s.rotation;
                t.localScale = s.lossyScale;
                t.SetParent(parent, true);
            }
            if (parent == null) clone.SetScene(SceneManager.GetActiveScene());
            clone.Activate();
            return map[original];
        }

        // A new Object of the same type: the engine's own types copied whole, the game's built by their constructor.
        internal Object Duplicate(Dictionary<Object, Object> map)
        {
            Object copy;
            if (GetType().Assembly == typeof(Object).Assembly)
            {
                copy = (Object)MemberwiseClone();
                copy.m_id = ++s_nextId;
                s_live.Add(copy);
                if (copy is MonoBehaviour mb) mb.ResetRuntime();
            }
            else
            {
                if (this is ISerializationCallbackReceiver receiver) receiver.OnBeforeSerialize();
                copy = (Object)Activator.CreateInstance(GetType(), true);
            }
            copy.m_name = m_name;
            map[this] = copy;
            return copy;
        }

        // The engine's types: their references into the copied tree pointed at the copies. The game's types: the
        // fields Unity serializes copied, references remapped and serializable classes copied deep.
        void CopyFields(Object original, Dictionary<Object, Object> map)
        {
            if (this is GameObject) return;
            Type type = GetType();
            if (type.Assembly == typeof(Object).Assembly)
            {
                for (; type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!field.IsInitOnly && (field.GetValue(this) is Object || field.FieldType.IsArray || field.FieldType.IsGenericType)
                            && CopyValue(field.GetValue(this), map, 0, out object value))
                            field.SetValue(this, value);
                return;
            }
            if (this is Behaviour b) b.m_enabled = ((Behaviour)original).m_enabled;
            CopySerialized(original, this, map, 0);
            if (this is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
        }

        static void CopySerialized(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in JsonUtility.SerializedFields(from.GetType()))
                if (CopyValue(field.GetValue(from), map, depth, out object value)) field.SetValue(to, value);
        }

        static bool CopyValue(object v, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = v;
            // Value types are copied as they are, but for the game's [Serializable] structs, whose references are remapped.
            if (v == null || v is string) return true;
            Type type = v.GetType();
            if (type.IsValueType && (type.IsPrimitive || type.IsEnum || type.Assembly == typeof(object).Assembly || type.Assembly == typeof(Object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false))) return true;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out Object mapped)) copy = mapped;
                return true;
            }
            if (v is Array array)
            {
                Array a = (Array)array.Clone();
                for (int i = 0; i < a.Length; i++)
                    if (CopyValue(a.GetValue(i), map, depth + 1, out object e)) a.SetValue(e, i);
                copy = a;
                return true;
            }
            if (v is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(type);
                foreach (object item in list) l.Add(CopyValue(item, map, depth + 1, out object e) ? e : null);
                copy = l;
                return true;
            }
            if (depth > 10 || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.Assembly == typeof(Object).Assembly) return true;
            // Built by its parameterless constructor, as Unity does; a class without one starts from a shallow copy, so
            // that the fields the serializer leaves alone keep their initial values (a ModifiableFloat's multiplier of 1).
            copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            CopySerialized(v, copy, map, depth + 1);
            return true;
        }

        // --- Destroy: at the end of the frame (or after t seconds); DestroyImmediate at once ---

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyNow(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.DestroyComponent();
            else obj.MarkDestroyed();
        }

        internal void MarkDestroyed()
        {
            m_destroyed = true;
            s_live.Remove(this);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For a child, this stub moves its whole root tree to the DontDestroyOnLoad scene,
            // while Unity warns that this only works for root GameObjects. A target that is
            // neither a GameObject nor a Component is left alone here.
            if (go != null) go.transform.root.gameObject.SetScene(SceneManager.DontDestroyOnLoadScene);
        }

        // --- Find: alive Objects; components only on active GameObjects ---

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

        public static Object[] FindObjectsOfType(Type type) { return Typed(Find(type, false), type); }

        // An array of the asked type, as the engine answers (callers cast it to that type's array).
        internal static Object[] Typed(List<Object> found, Type type)
        {
            Object[] array = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
            found.CopyTo(array);
            return array;
        }

        internal static List<Object> Find(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            foreach (Object o in new List<Object>(s_live))
            {
                if (o.m_destroyed || !type.IsInstanceOfType(o)) continue;
                if (o is Component c && c.m_gameObject == null) continue;
                if (!includeInactive)
                {
                    GameObject go = o as GameObject ?? (o as Component)?.m_gameObject;
                    if (go != null && !go.activeInHierarchy) continue;
                }
                found.Add(o);
            }
            return found;
        }
    }

    [Flags]
    public enum HideFlags
    {
        DontSaveInBuild = 16,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public sealed partial class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        bool m_activeSelf = true;
        Scene m_scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tag = "Untagged";
            Transform t = new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            m_scene = SceneManager.GetActiveScene();
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here, while Unity's setter throws for a tag that is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; }
        /// <summary>
        /// Any int is kept in this stub, while Unity accepts only layers 0 to 31 and logs an error
        /// for any other value.
        /// </summary>
        public int layer { get; set; }
        public Scene scene { get { return transform.root.gameObject.m_scene; } }

        internal void SetScene(Scene s) { m_scene = s; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            List<Behaviour> enabled = EnabledBehaviours();
            m_activeSelf = value;
            if (value) Activate();
            else Deactivate(enabled);
        }

        internal List<Behaviour> EnabledBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            if (!activeInHierarchy) return list;
            foreach (Component c in GetComponentsInChildren<Component>(false))
                if (c is Behaviour b && b.enabled && b.m_awake) list.Add(b);
            return list;
        }

        // The tree has come alive: Awake (once) and OnEnable for each component of its active part.
        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in GetComponentsInChildren<Component>(false))
            {
                if (c.m_destroyed || !c.gameObject.activeInHierarchy) continue;
                if (!c.m_awake) c.ComeAlive();
                else if (c is Behaviour b && b.enabled) b.CallEnable();
            }
        }

        // The tree has gone inactive: OnDisable for what was enabled; its coroutines end.
        internal void Deactivate(List<Behaviour> enabled)
        {
            foreach (Behaviour b in enabled)
            {
                if (b.m_destroyed) continue;
                b.CallDisable();
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent req = (RequireComponent)attr;
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy) c.ComeAlive();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) results.Add(t);
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            List<Component> list = new List<Component>();
            Collect(transform, typeof(T), includeInactive, list);
            foreach (Component c in list) results.Add((T)(object)c);
        }

        static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform child in t.m_children.ToArray()) Collect(child, type, includeInactive, list);
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            T[] all = GetComponentsInParent<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.m_components)
                    if (!c.m_destroyed && c is T found) list.Add(found);
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed) received |= mb.Receive(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(false)) received |= mb.Receive(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            GameObject copy = (GameObject)Duplicate(map);
            copy.m_components = new List<Component>();
            foreach (Component c in m_components)
            {
                if (c.m_destroyed) continue;
                Component componentCopy = (Component)c.Duplicate(map);
                componentCopy.m_gameObject = copy;
                componentCopy.m_awake = false;
                componentCopy.m_started = false;
                if (componentCopy is Transform transformCopy)
                {
                    transformCopy.m_children = new List<Transform>();
                    transformCopy.m_parent = null;
                }
                copy.m_components.Add(componentCopy);
            }
            foreach (Transform child in transform.m_children)
            {
                if (child.m_destroyed) continue;
                GameObject childCopy = child.gameObject.CopyTree(map);
                childCopy.transform.m_parent = copy.transform;
                copy.transform.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        internal void DestroyTree()
        {
            Transform t = transform;
            foreach (Transform child in t.m_children.ToArray()) child.gameObject.DestroyTree();
            List<Behaviour> enabled = EnabledBehaviours();
            foreach (Behaviour b in enabled) if (b.gameObject == this) b.CallDisable();
            for (int i = m_components.Count - 1; i >= 0; i--)
            {
                Component c = m_components[i];
                if (c is MonoBehaviour mb && mb.m_awake && !mb.m_destroyed) mb.CallDestroy();
                c.MarkDestroyed();
            }
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            MarkDestroyed();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public partial class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awake;
        internal bool m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.transform; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public bool CompareTag(string tag) { return m_gameObject.tag == tag; }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(List<T> results) { m_gameObject.GetComponentsInChildren(false, results); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter) { m_gameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, parameter, options); }

        // Awake once, then OnEnable when enabled.
        internal void ComeAlive()
        {
            if (m_awake) return;
            m_awake = true;
            if (this is MonoBehaviour mb)
            {
                EngineLoop.Register(mb);
                mb.CallAwake();
                if (!m_destroyed && mb.enabled && m_gameObject.activeInHierarchy) mb.CallEnable();
            }
        }

        internal void DestroyComponent()
        {
            if (this is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (this is MonoBehaviour mb && m_awake)
            {
                if (mb.enabled && m_gameObject.activeInHierarchy) mb.CallDisable();
                mb.CallDestroy();
            }
            m_gameObject.m_components.Remove(this);
            MarkDestroyed();
        }
    }

    public partial class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (!m_awake || m_gameObject == null || !m_gameObject.activeInHierarchy) return;
                if (value) CallEnable(); else CallDisable();
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_awake && m_gameObject != null && m_gameObject.activeInHierarchy; } }

        internal virtual void CallEnable() { }
        internal virtual void CallDisable() { }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> m_coroutines = new List<Coroutine>();
        internal List<EngineLoop.Invocation> m_invokes = new List<EngineLoop.Invocation>();

        internal void ResetRuntime()
        {
            m_coroutines = new List<Coroutine>();
            m_invokes = new List<EngineLoop.Invocation>();
        }

        internal void CallAwake() { Call("Awake"); }
        internal override void CallEnable() { Call("OnEnable"); }

        internal override void CallDisable()
        {
            Call("OnDisable");
        }

        internal void CallDestroy()
        {
            StopAllCoroutines();
            m_invokes.Clear();
            Call("OnDestroy");
        }

        internal void Call(string method)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), method);
            if (m == null) return;
            try
            {
                object result = m.Invoke(this, null);
                if (result is IEnumerator routine && method == "Start") StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal bool Receive(string method, object value)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), method, value == null ? -1 : 1);
            if (m == null) return false;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                object result = m.Invoke(this, args);
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        // --- Coroutines: run at once to their first yield, then resumed by EngineLoop ---

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, null);
            m_coroutines.Add(c);
            c.Advance();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value == null ? -1 : 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            Coroutine c = StartCoroutine(routine);
            if (c != null) c.m_methodName = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in m_coroutines.ToArray())
                if (c.m_routine == routine) c.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_coroutines.ToArray())
                if (c.m_methodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToArray()) c.Stop();
        }

        // --- Invoke: a method by name after time seconds ---

        public void Invoke(string methodName, float time)
        {
            m_invokes.Add(new EngineLoop.Invocation { m_method = methodName, m_due = Time.time + time });
        }

        public void CancelInvoke() { m_invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.m_method == methodName); }
        public bool IsInvoking(string methodName) { return m_invokes.Exists(i => i.m_method == methodName); }
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Wake();
            return so;
        }

        internal void Wake()
        {
            try
            {
                EngineLoop.FindMethod(GetType(), "Awake")?.Invoke(this, null);
                EngineLoop.FindMethod(GetType(), "OnEnable")?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
