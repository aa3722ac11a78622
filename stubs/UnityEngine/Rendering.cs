// Part of a plain stand-in for the Unity engine (not Unity): cameras, renderers, materials, textures,
// lights, movies and text assets. Nothing is drawn; art is a named placeholder.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(string name) : base(name) { }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        bool instanced;

        /// <summary>Reading it gives this renderer its own copy of the shared material, once.</summary>
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; instanced = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AudioListener : Behaviour { }

    /// <summary>A perspective camera looking down its +Z over a screen of Screen.width x Screen.height pixels.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        float FocalPixels { get { return pixelHeight / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (local.z == 0) local.z = 1e-5f;
            float f = FocalPixels / local.z;
            return new Vector3(pixelWidth / 2f + local.x * f, pixelHeight / 2f + local.y * f, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3(position.x - pixelWidth / 2f, position.y - pixelHeight / 2f, FocalPixels);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    /// <summary>A movie placeholder with a length and an audio clip; it plays as unscaled game time passes.</summary>
    public class MovieTexture : Texture
    {
        static readonly List<MovieTexture> playing = new List<MovieTexture>();
        public AudioClip audioClip { get; }
        public float duration { get; }
        public bool isPlaying { get; private set; }
        float time;

        public MovieTexture(string name, float duration, AudioClip audioClip) : base(name)
        {
            this.duration = duration;
            this.audioClip = audioClip;
        }

        public void Play() { isPlaying = true; if (!playing.Contains(this)) playing.Add(this); }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; time = 0; playing.Remove(this); }

        internal static void Advance(float dt)
        {
            foreach (MovieTexture m in playing.ToList())
            {
                if (!m.isPlaying) continue;
                m.time += dt;
                if (m.time >= m.duration) m.Stop();
            }
        }
    }
}

/// <summary>Stand-in for the Standard Assets blur image effect: a switch on the camera, nothing is drawn.</summary>
public class Blur : UnityEngine.MonoBehaviour { }

/// <summary>Stand-in for the Standard Assets vignette image effect: a switch on the camera, nothing is drawn.</summary>
public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour { }
