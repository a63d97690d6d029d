// A plain stand-in of the Unity engine (not Unity): objects, components, the transform hierarchy and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }

    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        // A destroyed object reads as null, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Compares references only, so a destroyed object does not equal null here, as it does
        /// with Unity's Equals.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = (T)Clone(original, parent);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.Destroy(obj);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            Engine.objects.Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();

        /// <summary>
        /// Copies the whole hierarchy as "name(Clone)"; fields Unity would serialize are copied, and
        /// references into the copied hierarchy point at the copies.
        /// </summary>
        static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            if (parent) copy.transform.SetParent(parent);
            foreach (var pair in map)
                if (pair.Key is Component c && c is not Transform)
                    foreach (FieldInfo field in Engine.SerializedFields(c.GetType()))
                        field.SetValue(pair.Value, Remap(field.GetValue(c), map));
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.ToArray())
                if (c is not Transform) map[c] = Engine.Attach(copy, c.GetType());
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            // Unlike Unity, which copies them, arrays and [Serializable] class instances go to the
            // copy as the same instance; a list is rebuilt, with only its Object items remapped.
            if (value is not IList list || value is Array) return value;
            var result = (IList)Activator.CreateInstance(value.GetType());
            foreach (var item in list) result.Add(Remap(item, map));
            return result;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _active = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag; unlike Unity, activating calls no Awake or OnEnable at once, and
        /// deactivating sends no OnDisable.
        /// </summary>
        public void SetActive(bool value) => _active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
                if (!components.Any(required.m_Type0.IsInstanceOfType)) AddComponent(required.m_Type0);
            return Engine.Attach(this, type);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Searches this object, then its children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            // Unlike Unity's default, inactive objects are searched too.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>
        /// A message that no component has is silently skipped; Unity logs an error for it by
        /// default.
        /// </summary>
        public void SendMessage(string methodName) => Engine.Send(this, methodName);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here; in Unity, setting enabled sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal bool done;
    }

    public sealed class WaitForEndOfFrame { }

    /// <summary>Scale is kept but, unlike Unity, does not change the positions of children.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position and rotation unless told otherwise, as Unity does.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (!worldPositionStays) return;
            position = p;
            rotation = r;
        }
    }
}
