// Stand-in for the Unity engine: the components the project puts on its objects. They hold
// their values; nothing is drawn, played or animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
    }

    public class Renderer : Component
    {
        private Material Instance;

        public Material sharedMaterial;

        private readonly MaterialPropertyBlock PropertyBlock = new MaterialPropertyBlock();

        /// <summary>
        /// The renderer's own copy of its shared material, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (Instance == null)
                    Instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                return Instance;
            }
            set { Instance = value; }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            PropertyBlock.CopyFrom(properties);
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.CopyFrom(PropertyBlock);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class MeshCollider : Collider
    {
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Here isPlaying stays true until Stop, whatever the clip or loop. In Unity it turns false
        /// once a non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class MaterialPropertyBlock
    {
        private readonly Dictionary<string, Color> Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> Vectors = new Dictionary<string, Vector4>();

        public void SetColor(string name, Color value) { Colors[name] = value; }
        public Color GetColor(string name) { return Colors.TryGetValue(name, out var value) ? value : default(Color); }
        public void SetFloat(string name, float value) { Floats[name] = value; }
        public float GetFloat(string name) { return Floats.TryGetValue(name, out var value) ? value : 0f; }
        public void SetVector(string name, Vector4 value) { Vectors[name] = value; }
        public Vector4 GetVector(string name) { return Vectors.TryGetValue(name, out var value) ? value : default(Vector4); }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            Copy(other.Colors, Colors);
            Copy(other.Floats, Floats);
            Copy(other.Vectors, Vectors);
        }

        private static void Copy<T>(Dictionary<string, T> from, Dictionary<string, T> to)
        {
            to.Clear();
            foreach (var pair in from)
                to[pair.Key] = pair.Value;
        }
    }
}
