// Stand-in for the Unity engine: the player loop that the host (example/ and tests) runs frame by frame,
// with lifecycle messages, coroutines, delayed destroys, and the physics step (velocities, forces and
// trigger and collision messages from overlapping bounds; no gravity, nothing blocks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float FixedStep = 0.02f;
        const double Epsilon = 1e-5;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static double time;
        static double fixedTime;
        static long frameCount;
        internal static bool building, inFrame;

        /// <summary>
        /// Runs one frame: input, Start, FixedUpdate with physics per 0.02 s, Update, coroutines,
        /// LateUpdate, then clips, videos and animators advance, destroys fall due and a scene load happens.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            inFrame = true;
            frameCount++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            InputSystem.InputSystem.Advance();

            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                if (b.runs && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }

            // The loop runs as many 0.02 s steps as the frame's time allows, with no cap: a 1 s
            // frame runs 50 FixedUpdate and physics steps. Unity limits this through
            // Time.maximumDeltaTime, which is a third of a second by default.
            for (fixedTime += deltaTime; fixedTime >= FixedStep - Epsilon; fixedTime -= FixedStep)
            {
                Time.deltaTime = FixedStep;
                Call("FixedUpdate");
                Physics.Step(FixedStep);
            }
            Time.deltaTime = deltaTime;

            Call("Update");
            RunCoroutines();
            Call("LateUpdate");

            foreach (Component c in components.ToArray())
                c.Advance(deltaTime);
            foreach (var due in destroys.Where(d => d.at <= time + Epsilon).ToList())
            {
                destroys.Remove(due);
                DestroyNow(due.obj);
            }

            inFrame = false;
            SceneManager.LoadPending();
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                if (b.runs && b.started) Send(b, message);
        }

        /// <summary>Calls the named method of the component, if it has one, passing arg when it takes a parameter.</summary>
        internal static void Send(Component target, string message, object arg = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Awaken(Behaviour b)
        {
            b.awakened = true;
            Send(b, "Awake");
            if (b.enabled) Send(b, "OnEnable");
        }

        /// <summary>Sends Awake/OnEnable or OnDisable through an object and its active children.</summary>
        internal static void Activate(GameObject go, bool on)
        {
            if (building) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                if (on && !b.awakened) Awaken(b);
                else if (b.awakened && b.enabled) Send(b, on ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject, on);
        }

        /// <summary>Runs a scene's build; Awake and OnEnable wait until it returns, as if loaded from a file.</summary>
        internal static void Build(Action build)
        {
            building = true;
            build();
            building = false;
            foreach (Behaviour b in components.OfType<Behaviour>().ToArray())
                if (!b.awakened && !b.destroyed && b.gameObject.activeInHierarchy) Awaken(b);
        }

        /// <summary>Destroys every object of the scene at once.</summary>
        internal static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
                DestroyNow(go);
            destroys.Clear();
            coroutines.Clear();
        }

        internal static void Destroy(Object obj, float t) => destroys.Add((obj, time + t));

        /// <summary>
        /// Objects are removed without any message. Unity, by contrast, calls OnDisable and
        /// OnDestroy on each destroyed behaviour.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(co => co.owner == owner);

        /// <summary>Runs the routine to its next yield: null waits one frame, WaitForSeconds its seconds.</summary>
        static void Step(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                coroutines.Remove(co);
                return;
            }
            co.frame = frameCount;
            co.wakeAt = time + (co.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (frameCount > co.frame && time >= co.wakeAt - Epsilon) Step(co);
            }
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum RigidbodyInterpolation { None, Interpolate }
    public enum CollisionDetectionMode { Discrete, Continuous }

    public class Rigidbody : Component
    {
        internal Vector3 acceleration;

        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool detectCollisions = true;
        /// <summary>
        /// These two fields are only stored and nothing here reads them. Unity uses interpolation
        /// to smooth rendered motion and the detection mode to sweep fast bodies.
        /// </summary>
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;

        /// <summary>Impulse and VelocityChange act at once; Force and Acceleration over the next step.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Force: acceleration += force / mass; break;
                default: acceleration += force; break;
            }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public abstract Bounds bounds { get; }

        internal bool live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => transform.WorldBounds(center, size);
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// The bounds are always a unit box placed by the transform, whatever the mesh. Unity's
        /// MeshCollider takes the shape of its mesh.
        /// </summary>
        public override Bounds bounds => transform.WorldBounds(Vector3.zero, Vector3.one);
    }

    /// <summary>
    /// This carries only the other object. Unity's Collision also reports contact points, impulse
    /// and relative velocity.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; }

        internal Collision(GameObject other) { gameObject = other; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        // Pairs that overlapped at the last step, and whether each met as a trigger.
        static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        /// <summary>Live colliders on a layer in the mask whose bounds touch the sphere, in creation order.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Engine.components.OfType<Collider>().Where(c => c.live && (layerMask & (1 << c.gameObject.layer)) != 0
                && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.components.OfType<Rigidbody>().ToArray())
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += rb.acceleration * dt;
                    rb.position += rb.velocity * dt;
                }
                rb.acceleration = Vector3.zero;
            }

            Collider[] live = Engine.components.OfType<Collider>().Where(c => c.live).ToArray();
            bool[] detects = Array.ConvertAll(live, Detects);
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!(detects[i] || detects[j]) || !a.bounds.Intersects(b.bounds)) continue;
                    touching.Add((a, b));
                    if (contacts.ContainsKey((a, b))) continue;
                    contacts[(a, b)] = a.isTrigger || b.isTrigger;
                    Notify(a, b, contacts[(a, b)], "Enter");
                }
            foreach (var pair in contacts.Keys.Where(p => !touching.Contains(p)).ToList())
            {
                Notify(pair.Item1, pair.Item2, contacts[pair], "Exit");
                contacts.Remove(pair);
            }
        }

        static bool Detects(Collider c)
        {
            Rigidbody rb = c.GetComponentInParent<Rigidbody>();
            return rb != null && rb.detectCollisions;
        }

        static void Notify(Collider a, Collider b, bool trigger, string phase)
        {
            if (trigger)
            {
                a.gameObject.SendMessage("OnTrigger" + phase, b);
                b.gameObject.SendMessage("OnTrigger" + phase, a);
            }
            else
            {
                a.gameObject.SendMessage("OnCollision" + phase, new Collision(b.gameObject));
                b.gameObject.SendMessage("OnCollision" + phase, new Collision(a.gameObject));
            }
        }
    }
}
