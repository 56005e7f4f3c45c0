// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID = 1;

        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] string m_Name = string.Empty;
        [NonSerialized] readonly int m_InstanceID = -(s_NextInstanceID++);

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
                return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null, yNull = (object)y == null;
            if (xNull && yNull)
                return true;
            if (yNull)
                return x.m_Destroyed;
            if (xNull)
                return y.m_Destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            return copy;
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // ---- Destroy ----

        // Destroys the object at the end of the frame.
        public static void Destroy(Object obj)
        {
            if ((object)obj != null)
                Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindLive(type))
                return o;
            return null;
        }

        static IEnumerable<Object> FindLive(Type type)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.IsLive)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                        yield return c;
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            AttachTransform(new Transform());
            Engine.objects.Add(this);
        }

        // For Instantiate: an object with the given transform and no lifecycle.
        internal GameObject(string name, Transform transform, bool activeSelf)
        {
            this.name = name;
            m_ActiveSelf = activeSelf;
            AttachTransform(transform);
            Engine.objects.Add(this);
        }

        void AttachTransform(Transform t)
        {
            t.m_GameObject = this;
            m_Components.Insert(0, t);
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return m_Layer; }
            set
            {
                if (value < 0 || value > 31)
                    throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                m_Layer = value;
            }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        // Active itself and all parents, and part of the scene (prefab assets are not).
        public bool activeInHierarchy
        {
            get { return IsLive; }
        }

        internal bool IsLive
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                    return false;
                Transform parent = transform.m_Parent;
                return parent == null ? !m_IsAsset : parent.gameObject.IsLive;
            }
        }

        // Active itself and all parents, whether in the scene or in a prefab.
        internal bool IsActiveInTree
        {
            get
            {
                if (!m_ActiveSelf)
                    return false;
                Transform parent = transform.m_Parent;
                return parent == null || parent.gameObject.IsActiveInTree;
            }
        }

        internal bool IsAssetPart
        {
            get
            {
                Transform t = transform;
                while (t.m_Parent != null)
                    t = t.m_Parent;
                return t.gameObject.m_IsAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool was = IsLive;
            m_ActiveSelf = value;
            bool now = IsLive;
            if (!was && now)
                Engine.Activate(this);
            else if (was && !now)
                Engine.Deactivate(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
                throw new ArgumentException("AddComponent needs a Component type, got " + componentType);
            if (componentType.IsAbstract)
            {
                Debug.LogError("Cannot add component of abstract type " + componentType.Name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform))
                    ReplaceTransform(new RectTransform());
                return transform;
            }

            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            }

            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.Register(c);
            if (IsLive)
                Engine.ComponentBecameLive(c);
            return c;
        }

        // Swaps a plain Transform for a RectTransform, keeping place, parent and children.
        void ReplaceTransform(RectTransform rt)
        {
            Transform old = transform;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int index = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[index] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            rt.m_GameObject = this;
            m_Components[0] = rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        // Self first, then children depth first; inactive objects are searched too.
        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), true);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !IsActiveInTree)
                return null;
            Component c = GetComponent(type);
            if (c != null)
                return c;
            foreach (Transform child in transform.m_Children)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !IsActiveInTree)
                return;
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T t)
                    list.Add(t);
            }
            foreach (Transform child in transform.m_Children)
                child.gameObject.CollectInChildren(list, includeInactive);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Live;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        // Engine hooks for built-in components when their object becomes active or inactive.
        internal virtual void OnBecameLive()
        {
        }

        internal virtual void OnBecameDormant()
        {
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject.IsLive; }
        }

        // Engine hook for built-in behaviours when enabled changes.
        internal virtual void OnEnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_EnableNotified;

        // ---- coroutines ----

        // Runs the routine to its first yield now; returns null (and logs) if the object is inactive.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this))
                Engine.Stop(routine);
        }

        // Stops only the coroutine running this same enumerator object.
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
                Engine.StopCoroutines(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }

        // ---- invokes (scaled time; they run even while the object is inactive) ----

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new InvokeEntry { target = this, methodName = methodName, due = Time.s_Time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f && repeatRate != 0f)
                throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            if (repeatRate == 0f)
            {
                Invoke(methodName, time);
                return;
            }
            Engine.invokes.Add(new InvokeEntry { target = this, methodName = methodName, due = Time.s_Time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Cancel(methodName);
        }

        void Cancel(string methodName)
        {
            foreach (InvokeEntry e in Engine.invokes.ToArray())
            {
                if (ReferenceEquals(e.target, this) && (methodName == null || e.methodName == methodName))
                {
                    e.cancelled = true;
                    Engine.invokes.Remove(e);
                }
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    // Object.Instantiate: copies an object tree with its components.
    internal static class Cloner
    {
        const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool placed, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject source = original as GameObject;
            if (source == null && original is Component comp)
                source = comp.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject clone = CloneTree(source, map, sources, true);
            foreach (Component src in sources)
                CopyFields(src, map[src], map);

            Transform ct = clone.transform, st = source.transform;
            clone.name = source.name + "(Clone)";
            if (placed)
            {
                if (parent != null)
                    ct.SetParent(parent, false);
                ct.position = position;
                ct.rotation = rotation;
            }
            else if (parent != null)
            {
                if (worldSpace)
                {
                    ct.localPosition = st.position;
                    ct.localRotation = st.rotation;
                    ct.SetParent(parent, true);
                }
                else
                {
                    ct.SetParent(parent, false);
                }
            }
            else
            {
                ct.localPosition = st.position;
                ct.localRotation = st.rotation;
            }

            if (source.m_ActiveSelf)
                clone.SetActive(true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> sources, bool isRoot)
        {
            Transform st = src.transform;
            Transform ct = (Transform)Activator.CreateInstance(st.GetType(), true);
            GameObject g = new GameObject(src.name, ct, isRoot ? false : src.m_ActiveSelf);
            g.layer = src.layer;
            map[src] = g;
            map[st] = ct;
            sources.Add(st);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = g;
                g.m_Components.Add(cc);
                Engine.Register(cc);
                map[c] = cc;
                sources.Add(c);
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject childClone = CloneTree(child.gameObject, map, sources, false);
                childClone.transform.m_Parent = ct;
                ct.m_Children.Add(childClone.transform);
            }
            return g;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields))
                return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(FieldFlags))
                {
                    if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        // Copies every field whose type Unity can serialize; other fields keep the clone's initial value.
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                if (!IsCopyable(f.FieldType))
                    continue;
                f.SetValue(dst, CloneValue(f.GetValue(src), map));
            }
        }

        static bool IsCopyable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || t.IsArray)
                return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t))
                return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return true;
            return IsSerializableClass(t);
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string)
                return value;
            if (value is Object obj)
                return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum)
                return value;
            if (t.IsValueType)
                return HasReferences(t) ? CloneStruct(value, map) : value;
            if (map.TryGetValue(value, out object done))
                return done;

            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[value] = list;
                foreach (object item in (IList)value)
                    list.Add(CloneValue(item, map));
                return list;
            }
            if (value is UnityEngine.Events.UnityEventBase ev)
            {
                object copy = ev.CloneRemapped(map);
                map[value] = copy;
                return copy;
            }
            if (value is Delegate del)
                return RemapDelegate(del, map);
            if (IsSerializableClass(t))
            {
                object copy = CreateInstance(t);
                map[value] = copy;
                CopyPlainFields(value, copy, map);
                return copy;
            }
            return value;
        }

        static object CreateInstance(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        static void CopyPlainFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(FieldFlags))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsCopyable(f.FieldType))
                        continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            }
        }

        static object CloneStruct(object value, Dictionary<object, object> map)
        {
            object boxed = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
            foreach (FieldInfo f in value.GetType().GetFields(FieldFlags))
                f.SetValue(boxed, IsCopyable(f.FieldType) ? CloneValue(f.GetValue(value), map) : f.GetValue(value));
            return boxed;
        }

        static readonly Dictionary<Type, bool> referenceCache = new Dictionary<Type, bool>();

        static bool HasReferences(Type t)
        {
            if (referenceCache.TryGetValue(t, out bool has))
                return has;
            referenceCache[t] = false;
            has = false;
            foreach (FieldInfo f in t.GetFields(FieldFlags))
            {
                Type ft = f.FieldType;
                if (!ft.IsValueType || (!ft.IsPrimitive && !ft.IsEnum && HasReferences(ft)))
                {
                    has = true;
                    break;
                }
            }
            referenceCache[t] = has;
            return has;
        }

        // A delegate whose target was copied calls the copy instead.
        internal static Delegate RemapDelegate(Delegate del, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate d in del.GetInvocationList())
            {
                Delegate one = d;
                if (d.Target is Object target && map.TryGetValue(target, out object mapped))
                    one = Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
                result = Delegate.Combine(result, one);
            }
            return result;
        }
    }
}
