// Stand-in for Unity's asset types: textures, sprites, materials, fonts, audio and animation clips,
// animation curves. A blank asset (no file behind it) is a plain instance with a name.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>The stored pixel, or white where none was set (blank art reads as white).</summary>
        public Color GetPixel(int x, int y)
        {
            if (pixels == null || x < 0 || y < 0 || x >= width || y >= height) return Color.white;
            return pixels[y * width + x];
        }

        /// <summary>Uploads to the GPU in Unity; the stand-in keeps its pixels where they are.</summary>
        public void Apply() { }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            if (pixels == null)
            {
                pixels = new Color[width * height];
                for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
            }
            pixels[y * width + x] = color;
        }

        /// <summary>A texture sized from a PNG or JPEG file's header; its pixels read as white.</summary>
        internal static Texture2D FromImageBytes(byte[] data, string name)
        {
            var tex = new Texture2D { name = name };
            if (data == null) return tex;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
            {
                tex.width = BigEndian(data, 16, 4);
                tex.height = BigEndian(data, 20, 4);
            }
            else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        tex.height = BigEndian(data, i + 5, 2);
                        tex.width = BigEndian(data, i + 7, 2);
                        break;
                    }
                    i += 2 + BigEndian(data, i + 2, 2);
                }
            }
            return tex;
        }

        private static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = v << 8 | d[at + i];
            return v;
        }
    }

    public enum RenderTextureFormat
    {
        Default = 7,
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public RenderTextureFormat format { get; set; }

        /// <summary>Frees the GPU memory, which the stand-in does not hold.</summary>
        public void Release() { }
    }

    public class Sprite : Object
    {
        private Texture2D tex;

        /// <summary>The sprite's texture; a blank sprite has a blank texture of its name.</summary>
        public Texture2D texture => tex ??= new Texture2D { name = name };
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { tex = texture, rect = rect, name = texture?.name };
    }

    /// <summary>Shader values go to the renderer, which is not rebuilt: nothing keeps them.</summary>
    public class Material : Object
    {
        public void SetFloat(string property, float value) { }
        public void SetTextureOffset(string property, Vector2 offset) { }
        public void SetTextureScale(string property, Vector2 scale) { }
    }

    public class Font : Object { }

    public class AudioClip : Object { }

    public class AnimationClip : Object { }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>A curve the game sets in the editor; none has keys here, so it gives back its argument.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time) => time;
    }
}
