// Stand-in for the Unity engine: renderers, materials, the camera's projection and frustum test, gizmos,
// audio, animators and particle systems. Nothing is drawn or heard; each keeps the state the scripts read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] assigned = new Material[0];
        bool instanced;

        public bool enabled = true;

        /// <summary>The first read copies the assigned materials into instances, so changes touch this renderer only.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced) assigned = Array.ConvertAll(assigned, m => new Material(m));
                instanced = true;
                return (Material[])assigned.Clone();
            }
            set
            {
                assigned = value;
                instanced = false;
            }
        }

        /// <summary>A unit cube at the transform, scaled.</summary>
        public Bounds bounds => transform.WorldBounds(Vector3.zero, Vector3.one);
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, (Vector2 scale, Vector2 offset)> textures = new Dictionary<string, (Vector2, Vector2)>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            textures = new Dictionary<string, (Vector2, Vector2)>(source.textures);
        }

        public Vector2 GetTextureScale(string name) => textures.TryGetValue(name, out var t) ? t.scale : Vector2.one;
        public Vector2 GetTextureOffset(string name) => textures.TryGetValue(name, out var t) ? t.offset : Vector2.zero;
        public void SetTextureScale(string name, Vector2 value) => textures[name] = (value, GetTextureOffset(name));
        public void SetTextureOffset(string name, Vector2 value) => textures[name] = (GetTextureScale(name), value);

        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
    }

    public class Texture2D : Object { }

    public class Sprite : Object { }

    public class Camera : Behaviour
    {
        /// <summary>Vertical, in degrees.</summary>
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main =>
            Engine.components.OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));

        internal float halfHeight => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>x and y from 0 to 1 from the bottom left of the view, z the distance in front.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.rotation.inverse * (position - transform.position);
            float height = 2f * halfHeight * p.z;
            return new Vector3(0.5f + p.x / (height * aspect), 0.5f + p.y / height, p.z);
        }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far planes, each facing into the view.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 position = camera.transform.position;
            Quaternion rotation = camera.transform.rotation;
            float h = camera.halfHeight, w = h * camera.aspect;
            Vector3 forward = camera.transform.forward;
            return new[]
            {
                new Plane(rotation * new Vector3(1f, 0f, w), position),
                new Plane(rotation * new Vector3(-1f, 0f, w), position),
                new Plane(rotation * new Vector3(0f, 1f, h), position),
                new Plane(rotation * new Vector3(0f, -1f, h), position),
                new Plane(forward, position + forward * camera.nearClipPlane),
                new Plane(-forward, position + forward * camera.farClipPlane),
            };
        }

        /// <summary>False only when the box lies wholly outside one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 e = bounds.extents;
            foreach (Plane p in planes)
            {
                float reach = e.x * MathF.Abs(p.normal.x) + e.y * MathF.Abs(p.normal.y) + e.z * MathF.Abs(p.normal.z);
                if (Vector3.Dot(p.normal, bounds.center) + p.distance + reach < 0f) return false;
            }
            return true;
        }
    }

    /// <summary>Keeps every cube drawn, for the host to read; the host draws gizmos with SendMessage("OnDrawGizmos").</summary>
    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static readonly List<(Color color, Matrix4x4 matrix, Vector3 center, Vector3 size)> cubes =
            new List<(Color, Matrix4x4, Vector3, Vector3)>();

        public static void DrawCube(Vector3 center, Vector3 size) => cubes.Add((color, matrix, center, size));
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays nothing; it only tracks whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        float playedFor;

        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            playedFor = 0f;
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) { }

        /// <summary>A clip that does not loop stops when it has run its length.</summary>
        internal override void Advance(float deltaTime)
        {
            if (isPlaying && clip != null && !loop && (playedFor += deltaTime) >= clip.length) isPlaying = false;
        }
    }

    /// <summary>Holds parameters; its state is the one the host last set with Play, lasting 1 s.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        string state = "";
        float stateTime;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;

        /// <summary>A bool, or a trigger that was set.</summary>
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, stateTime);

        internal override void Advance(float deltaTime) => stateTime += deltaTime;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name) => name == state;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    /// <summary>Emits nothing; it only tracks whether it plays.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
                p.Stop();
        }
    }
}
