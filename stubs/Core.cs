// Stand-in for the Unity engine: objects, components, behaviours, game objects, the transform hierarchy,
// scriptable objects, coroutine yields, inspector attributes, Debug, Application and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Destroys obj t seconds from now, at the end of that frame.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        // A destroyed object compares equal to null and reads as false.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        /// <summary>Looks on this object first, then on each parent up the hierarchy.</summary>
        public T GetComponentInParent<T>()
        {
            // Unlike Unity, where this call skips inactive objects by default, this loop returns
            // components from inactive objects and parents too.
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        /// <summary>Advances clips, videos and animator states at the end of each frame.</summary>
        internal virtual void Advance(float deltaTime) { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awakened, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awakened && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool runs => !destroyed && isEnabled && awakened && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy) Engine.Activate(this, value);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>Adds first each concrete type named by RequireComponent that the object lacks.</summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!required.type.IsAbstract && components.Find(required.type.IsInstanceOfType) == null)
                    AddComponent(required.type);

            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            if (!Engine.building && activeInHierarchy && component is Behaviour behaviour) Engine.Awaken(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        /// <summary>This object's components of type T, then those of every child, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            // Unlike Unity, which leaves out inactive children by default, this collects from
            // every child, active or not.
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            foreach (Transform child in transform.children)
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>Calls the method on every MonoBehaviour of this object, enabled or not.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Unity sends no message to an inactive game object. This stub has no activity check
            // and sends it anyway.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour behaviour && !behaviour.destroyed) Engine.Send(behaviour, methodName, value);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get; private set; }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                N.Matrix4x4 local = N.Matrix4x4.CreateScale(localScale.sys) * N.Matrix4x4.CreateFromQuaternion(localRotation.sys)
                    * N.Matrix4x4.CreateTranslation(localPosition.sys);
                return new Matrix4x4(parent == null ? local : local * parent.localToWorldMatrix.m);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : Vector3.From(N.Vector3.Transform(localPosition.sys, parent.localToWorldMatrix.m));
            set
            {
                if (parent == null) { localPosition = value; return; }
                N.Matrix4x4.Invert(parent.localToWorldMatrix.m, out N.Matrix4x4 toLocal);
                localPosition = Vector3.From(N.Vector3.Transform(value.sys, toLocal));
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);

        /// <summary>Keeps the world position and rotation; null unparents.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        /// <summary>World axis-aligned bounds of a local box.</summary>
        internal Bounds WorldBounds(Vector3 center, Vector3 size)
        {
            N.Matrix4x4 m = localToWorldMatrix.m;
            var min = new N.Vector3(float.MaxValue);
            var max = new N.Vector3(float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                var corner = new N.Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1) - new N.Vector3(0.5f);
                N.Vector3 p = N.Vector3.Transform(center.sys + corner * size.sys, m);
                min = N.Vector3.Min(min, p);
                max = N.Vector3.Max(max, p);
            }
            return new Bounds(Vector3.From((min + max) / 2f), Vector3.From(max - min));
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unlike Unity, which calls Awake and OnEnable on the new instance, this only constructs
        /// it with new T().
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal long frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Inspector attributes: they only mark fields.
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the host ends the program.</summary>
        public static event Action quitting;

        /// <summary>
        /// In a Unity player, Quit shuts the application down. Here it only raises quitting and
        /// returns, and the caller keeps running.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => Engine.FixedStep;
        public static float time => (float)Engine.time;
    }
}
