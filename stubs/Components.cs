// Stand-in for UnityEngine's built-in components and assets: AudioSource and AudioClip, Animator,
// ParticleSystem, Renderer and Material (values kept), Camera, Collider and Collision, Texture2D
// (pixels in memory, PNG through BigGustave), Sprite. There is no renderer: Shader.Find finds nothing
// and Graphics.Blit draws nothing.
using System.Collections.Generic;
using BigGustave;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>A named clip without samples, as the host's stand-in for the game's sounds.</summary>
        public static AudioClip Named(string name) { return new AudioClip { name = name }; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }

        public void Stop() { isPlaying = false; }
    }

    /// <summary>Remembers the state it was told to play and its bool parameters.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public string state { get; private set; }

        public void Play(string stateName) { state = stateName; }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Play(bool withChildren) { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public sealed class Shader : Object
    {
        /// <summary>There is no renderer, so no shader is found.</summary>
        public static Shader Find(string name) { return null; }
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material(Shader shader) { }

        public void SetFloat(string name, float value) { values[name] = value; }

        public void SetColor(string name, Color value) { values[name] = value; }

        public void SetTexture(string name, Texture value) { values[name] = value; }
    }

    public class Renderer : Component
    {
        Material shared;

        public bool enabled { get; set; } = true;

        public Material material { get { return shared ?? (shared = new Material(null)); } }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class Camera : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public sealed class BoxCollider : Collider
    {
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public sealed class Collision
    {
        internal Collision(GameObject other)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { point = other.transform.position, normal = Vector3.up } };
        }

        public GameObject gameObject { get; }

        public ContactPoint[] contacts { get; }
    }

    public static class Graphics
    {
        /// <summary>Copies source into dest through mat; there is no renderer, so nothing is drawn.</summary>
        public static void Blit(Texture source, RenderTexture dest) { }

        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Texture : Object
    {
        internal int width { get; set; }

        internal int height { get; set; }
    }

    public sealed class RenderTexture : Texture
    {
        /// <summary>The camera image that OnRenderImage receives.</summary>
        internal static readonly RenderTexture screen = new RenderTexture { width = Screen.width, height = Screen.height };
    }

    public enum TextureFormat { RGB24 = 3 }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Reads the stand-in screen, which is blank: opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = new Color(0, 0, 0, 1);
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            PngBuilder png = PngBuilder.Create(width, height, false);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    png.SetPixel((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), x, y);
                }
            return png.Save();
        }

        /// <summary>Decodes a PNG file's bytes, as WWW.texture does.</summary>
        internal static Texture2D Decode(byte[] data, string name)
        {
            Png png = Png.Open(data);
            Texture2D tex = new Texture2D(png.Width, png.Height, TextureFormat.RGB24, false) { name = name };
            for (int y = 0; y < png.Height; y++)
                for (int x = 0; x < png.Width; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    tex.pixels[(png.Height - 1 - y) * png.Width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return tex;
        }
    }

    public sealed class Sprite : Object
    {
        internal Texture2D texture { get; private set; }

        internal Rect rect { get; private set; }

        /// <summary>A named sprite without pixels, as the host's stand-in for the game's art.</summary>
        public static Sprite Named(string name) { return new Sprite { name = name }; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }
}
