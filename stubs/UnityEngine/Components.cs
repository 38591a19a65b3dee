// Stand-in for the Unity engine's animation, sound, rendering and texture types: plain holders of
// what the scripts set. The animator keeps its parameters; a sound played is reported.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        public bool applyRootMotion = true;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        /// <summary>Moves the parameter toward the value as damping over dampTime would.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            var current = GetFloat(name);
            parameters[name] = dampTime <= 0 ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
        }

        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) ? (float)v : 0; }

        /// <summary>No animation controller runs here, so no state is ever current.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    /// <summary>The stand-in's animator has no states, so no state name matches.</summary>
    public struct AnimatorStateInfo
    {
        public bool IsName(string name) { return false; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Engine.Report("sound", clip.name); }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        private bool _own;

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!_own && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); _own = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; _own = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size from a PNG's header; other data leaves the texture as it is.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
                return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }
}
