// A plain stand-in of the Unity engine (not Unity): the frame loop, messages, coroutines and trigger events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    /// <summary>What the host calls: one frame at a time, and unloading the scene.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>
        /// Unlike Unity, Awake runs at the start of the next frame rather than as soon as a
        /// component is added or its object activated, and OnEnable and OnDisable are never sent.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (var b in behaviours.ToArray())
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }

            foreach (var b in behaviours.ToArray())
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }

            Triggers();
            foreach (var b in behaviours.ToArray()) if (Runs(b) && b.started) Call(b, "Update");
            Resume(false);
            var links = Components<OffMeshLink>().Where(l => l.enabled).ToArray();
            foreach (var agent in Components<NavMeshAgent>()) agent.Step(deltaTime, links);
            foreach (var b in behaviours.ToArray()) if (Runs(b) && b.started) Call(b, "LateUpdate");
            Resume(true);
        }

        /// <summary>Destroys every object, so that a new scene can be built.</summary>
        public static void UnloadScene()
        {
            foreach (var o in objects.ToArray()) if (o.transform.parent == null) Destroy(o);
            routines.Clear();
            touching.Clear();
        }

        /// <summary>
        /// Only sends OnApplicationQuit and stops nothing, while Unity's Application.Quit ends the
        /// player.
        /// </summary>
        internal static void Quit()
        {
            foreach (var b in behaviours.ToArray()) if (b.awoken) Call(b, "OnApplicationQuit");
        }

        static bool Runs(MonoBehaviour b) => b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        internal static T[] Components<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            // As Unity's serializer does: serialized lists and [Serializable] classes are never null.
            foreach (FieldInfo f in SerializedFields(type))
                if (f.GetValue(c) == null && (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                        || f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(string)))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
            go.components.Add(c);
            if (c is MonoBehaviour b) behaviours.Add(b);
            return c;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
        }

        /// <summary>
        /// Removes the object at once, where Unity's Destroy takes effect only after the current
        /// update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                foreach (Component c in go.components.ToArray()) Destroy(c);
                return;
            }

            var component = (Component)obj;
            component.destroyed = true;
            component.gameObject.components.Remove(component);
            if (component is not MonoBehaviour b) return;
            behaviours.Remove(b);
            if (b.awoken) Call(b, "OnDestroy");
        }

        internal static void Send(GameObject go, string method, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) Call(b, method, args);
        }

        /// <summary>Calls a message method by name, private ones too; as Unity, logs what it throws.</summary>
        static object Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }

            try
            {
                return method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (c.routine.MoveNext()) c.wait = c.routine.Current;
                else c.done = true;
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
            }
        }

        /// <summary>Coroutines stop with their object; a yielded coroutine is waited for.</summary>
        static void Resume(bool endOfFrame)
        {
            foreach (var c in routines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.wait is WaitForEndOfFrame == endOfFrame && !(c.wait is Coroutine inner && !inner.done)) Step(c);
            }

            routines.RemoveAll(c => c.done);
        }

        /// <summary>OnTriggerEnter goes to both objects when two colliders, one a trigger, start to overlap.</summary>
        static void Triggers()
        {
            var colliders = Components<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            for (int j = i + 1; j < colliders.Length; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                // Unlike Unity, no Rigidbody is needed on either side, and only OnTriggerEnter is
                // sent, never OnTriggerStay or OnTriggerExit.
                if (a.gameObject == b.gameObject || !a.isTrigger && !b.isTrigger || !a.Overlaps(b)) continue;
                now.Add((a, b));
                if (!touching.Contains((a, b))) entered.Add((a, b));
            }

            touching = now;
            foreach (var (a, b) in entered)
            {
                if (a && b) Send(a.gameObject, "OnTriggerEnter", b);
                if (a && b) Send(b.gameObject, "OnTriggerEnter", a);
            }
        }
    }
}
