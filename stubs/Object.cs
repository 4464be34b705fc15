// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only the members that the game and the example call. Its own state stays
// non-public, so that XmlSerializer sees Unity's members alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        internal bool destroyed;

        /// <summary>The object whose name a component reads and writes; none for the others.</summary>
        internal virtual GameObject Owner { get { return null; } }

        public string name
        {
            get { return Owner != null ? Owner.name : ownName; }
            set { if (Owner != null) Owner.name = value; else ownName = value; }
        }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// A GameObject or a Component is copied with all of its object's components; any other
        /// object (an asset) is copied alone.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject gameObject)
                return (T)(Object)Clone(gameObject);
            if (original is Component component)
                return (T)(Object)Clone(component.gameObject).components[component.gameObject.components.IndexOf(component)];
            return (T)original.MemberwiseClone();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Instantiate(original);
            ((clone as GameObject) ?? (clone as Component).gameObject).transform.position = position;
            return clone;
        }

        /// <summary>
        /// Copies each component memberwise, points public fields that held the original object or
        /// one of its components at the clone's, then calls Awake. The clone is active.
        /// </summary>
        static GameObject Clone(GameObject original)
        {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            foreach (var component in original.components)
            {
                var copy = (Component)component.MemberwiseClone();
                copy.owner = clone;
                clone.components.Add(copy);
            }
            foreach (var copy in clone.components)
                foreach (var field in copy.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(copy);
                    if (ReferenceEquals(value, original))
                        field.SetValue(copy, clone);
                    else if (value is Component held && original.components.Contains(held))
                        field.SetValue(copy, clone.components[original.components.IndexOf(held)]);
                }
            foreach (var copy in clone.components)
                PlayerLoop.Send(copy, "Awake");
            return clone;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                PlayerLoop.toDestroy.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform ownTransform;
        bool inactive;
        string ownTag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform { owner = this };
            PlayerLoop.objects.Add(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get { return ownTag; } set { ownTag = value; } }
        public bool activeSelf { get { return !inactive; } }

        public bool activeInHierarchy
        {
            get { return !inactive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { inactive = !value; }

        /// <summary>A component class with no parameterless constructor is made uninitialized.</summary>
        public T AddComponent<T>() where T : Component
        {
            Type type = typeof(T);
            var component = (T)(type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type));
            component.owner = this;
            components.Add(component);
            PlayerLoop.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Looks on this object first, then on the active objects below it.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? PlayerLoop.objects
                .Where(o => o.activeInHierarchy && o.IsBelow(this))
                .Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        bool IsBelow(GameObject ancestor)
        {
            for (var parent = transform.parent; parent != null; parent = parent.parent)
                if (parent.gameObject == ancestor)
                    return true;
            return false;
        }

        /// <summary>The first active object of the scene with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }
    }

    /// <summary>
    /// A component made with new has no GameObject: its name and tag are then its own.
    /// </summary>
    public class Component : Object
    {
        internal GameObject owner;
        string ownTag;

        internal override GameObject Owner { get { return owner; } }
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner?.transform; } }

        public string tag
        {
            get { return owner != null ? owner.tag : ownTag; }
            set { if (owner != null) owner.tag = value; else ownTag = value; }
        }

        public T GetComponent<T>() where T : Component { return owner?.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return owner?.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        // Kept inverted, so that a component made uninitialized starts enabled.
        bool disabled;

        public bool enabled { get { return !disabled; } set { disabled = !value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield now, and the rest in later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>The parents' positions added; rotation and their scale are not kept.</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
