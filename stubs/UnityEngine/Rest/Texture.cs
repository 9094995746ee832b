// Stand-in for Unity's Texture and Texture2D (UnityEngine): a texture is a size and, for Texture2D, a pixel array.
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
        Color[] pixels;

        // Resources' blank placeholder (a loaded texture of unknown art).
        Texture2D() : this(32, 32)
        {
        }

        public Texture2D(int width, int height)
        {
            base.width = width;
            base.height = height;
            pixels = new Color[width * height];
        }

        // Pixels outside the texture read as clear, so placeholder art can be cut like the real atlas.
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    if (x + i >= 0 && x + i < width && y + j >= 0 && y + j < height)
                        block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }
    }
}
