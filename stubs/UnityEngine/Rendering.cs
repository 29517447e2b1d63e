// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of textures: a size in pixels (no pixels are drawn here).</summary>
    public class Texture : Object
    {
        internal int widthValue;
        internal int heightValue;

        public virtual int width
        {
            get { return widthValue; }
            set { widthValue = value; }
        }

        public virtual int height
        {
            get { return heightValue; }
            set { heightValue = value; }
        }
    }

    /// <summary>A 2D texture; one made from downloaded bytes keeps them and reads a PNG's size.</summary>
    public class Texture2D : Texture
    {
        internal byte[] data;

        public Texture2D(int width, int height)
        {
            widthValue = width;
            heightValue = height;
        }

        internal static Texture2D FromBytes(byte[] bytes)
        {
            Texture2D texture = new Texture2D(0, 0) { data = bytes };
            // PNG: 8-byte signature, then the IHDR chunk with big-endian width and height.
            if (bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 0x50 && bytes[2] == 0x4E && bytes[3] == 0x47)
            {
                texture.widthValue = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                texture.heightValue = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
            return texture;
        }
    }

    /// <summary>A region of a texture used as a 2D image.</summary>
    public sealed class Sprite : Object
    {
        private Texture2D textureValue;
        private Rect rectValue;
        private Vector2 pivotValue;

        private Sprite()
        {
        }

        /// <summary>A sprite showing the given rect of the texture; pivot is normalised (0.5, 0.5 is the centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { textureValue = texture, rectValue = rect, pivotValue = pivot, name = texture != null ? texture.name : "" };
        }

        public Texture2D texture
        {
            get { return textureValue; }
        }

    }

    /// <summary>A shader known by name; Shader.Find always gives one, since no shader files exist.</summary>
    public sealed class Shader : Object
    {
        private Shader()
        {
        }

        /// <summary>A shader with the given name.</summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    /// <summary>A shader plus property values (floats and textures), kept as plain state.</summary>
    public class Material : Object
    {
        private Shader shaderValue;
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            shaderValue = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shaderValue = source.shaderValue;
            properties = new Dictionary<string, object>(source.properties);
            name = source.name;
        }

        public Shader shader
        {
            get { return shaderValue; }
            set { shaderValue = value; }
        }

        /// <summary>The "_MainTex" texture.</summary>
        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        /// <summary>True for any named property: the stand-in shaders declare every property.</summary>
        public bool HasProperty(string name)
        {
            return !string.IsNullOrEmpty(name);
        }

        public void SetFloat(string name, float value)
        {
            properties[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            properties[name] = value;
        }

        private Texture GetTexture(string name)
        {
            object value;
            return properties.TryGetValue(name, out value) ? value as Texture : null;
        }

        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.properties = new Dictionary<string, object>(properties);
            return copy;
        }
    }

    /// <summary>Draws an object with materials; plain state here.</summary>
    public class Renderer : Component
    {
        private bool enabledValue = true;
        private Material sharedMaterialValue;
        private bool materialInstanced;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        /// <summary>The material shared with other renderers.</summary>
        public Material sharedMaterial
        {
            get { return sharedMaterialValue; }
            set
            {
                sharedMaterialValue = value;
                materialInstanced = false;
            }
        }

        /// <summary>This renderer's own copy of the material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!materialInstanced && sharedMaterialValue != null)
                {
                    sharedMaterialValue = (Material)sharedMaterialValue.CloneAsset();
                    sharedMaterialValue.name = sharedMaterialValue.name.Replace("(Clone)", "") + " (Instance)";
                    materialInstanced = true;
                }
                return sharedMaterialValue;
            }
            set
            {
                sharedMaterialValue = value;
                materialInstanced = true;
            }
        }
    }

    /// <summary>Renders a mesh.</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Renders a sprite.</summary>
    public sealed class SpriteRenderer : Renderer
    {
        private Sprite spriteValue;
        public Sprite sprite
        {
            get { return spriteValue; }
            set { spriteValue = value; }
        }
    }

    /// <summary>A particle effect: plain play state and a duration in seconds.</summary>
    public sealed class ParticleSystem : Component
    {
        private float durationValue = 5f;
        [NonSerialized] private bool playing;

        /// <summary>Length of one cycle of the effect in seconds.</summary>
        public float duration
        {
            get { return durationValue; }
            set { durationValue = value; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

    }

    /// <summary>A sound; no audio is played here.</summary>
    public sealed class AudioClip : Object
    {
        internal byte[] data;

        internal AudioClip()
        {
        }
    }

    /// <summary>Plays sounds; no audio is played here.</summary>
    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
