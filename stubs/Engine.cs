// Stand-in for the core of Unity's engine (UnityEngine): objects, game objects, components and the
// attributes that the game's scripts use. Not the engine: a plain version written from the
// scripts' calls and ../shared/engine.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;

        // A destroyed object compares equal to null.
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, null, copy => { copy.position = position; copy.localRotation = rotation; });
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, null);

        public static void Destroy(Object obj) => Host.pendingDestroy.Add(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                    DestroyImmediate(child.gameObject);
                gameObject.transform.SetParent(null, false);
                foreach (Component component in gameObject.components.ToList())
                    DestroyImmediate(component);
                GameObject.all.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                    Host.Send(behaviour, "OnDestroy");
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => Host.Find<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Host.Find<T>().ToArray();

        // Copies the object's whole hierarchy: fields are copied, arrays and lists get copies of
        // their own, and references into the hierarchy point at the copies.
        static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObject(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component component && !(component is Transform))
                    CopyFields(component, (Component)pair.Value, map);
            }
            copy.transform.SetParent(parent, false);
            place?.Invoke(copy.transform);
            Host.Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                var copied = (Component)Activator.CreateInstance(component.GetType());
                copied.gameObject = copy;
                copy.components.Add(copied);
                map[component] = copied;
            }
            foreach (Transform child in source.transform.children)
                CopyObject(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(Host.AnyInstance | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    // Copies every instance field without NonSerialized, including private ones
                    // lacking SerializeField. Unity's Instantiate copies only serialized fields
                    // and leaves the rest as the new instance is constructed.
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false))
                        field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (map.TryGetValue(value, out object copy))
                return copy;
            if (value is Array array && array.Rank == 1)
            {
                var copied = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                    copied.SetValue(Remap(array.GetValue(i), map), i);
                return copied;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copied = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copied.Add(Remap(item, map));
                return copied;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool prefab;

        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool InScene => !destroyed && !transform.root.gameObject.prefab;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                Host.Wake(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Tree yields the object itself even when it is inactive. Unity's versions without
        /// includeInactive return only components found on active objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        // The object and its active children, depth first.
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (GameObject descendant in child.gameObject.Tree())
                        yield return descendant;
                }
            }
        }

        public static GameObject FindWithTag(string tag) => Host.Scene().FirstOrDefault(g => g.CompareTag(tag));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        // As in the engine, a destroyed component throws when asked for its components.
        public T GetComponent<T>() => destroyed ? throw new InvalidOperationException(GetType().Name + " has been destroyed") : gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position is the parent's position plus localPosition, ignoring the parents'
            // rotation and scale, which Unity's Transform applies.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // Setting the parent keeps the world position.
        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        internal Transform root => parentTransform == null ? this : parentTransform.root;

        internal void SetParent(Transform value, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        /// <summary>
        /// Writes to standard output, while Unity's print goes to the Debug log.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        /// <summary>
        /// Returns nothing, where Unity returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Does nothing in this stub: AddComponent never adds the listed types. Unity adds missing
        /// required components when the script is added.
        /// </summary>
        public RequireComponent(Type type, Type type2 = null, Type type3 = null) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}
