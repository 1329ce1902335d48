// Stand-in for the engine's (Unity's) asset types: Texture, Texture2D, TextureFormat, ImageConversion,
// Sprite, AudioClip and Font. They hold data only: nothing is decoded, drawn or played.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture : Object
    {
        public int width { get; protected internal set; }
        public int height { get; protected internal set; }
    }

    public class Texture2D : Texture
    {
        // The image file given to LoadImage, handed back by EncodeToPNG.
        internal byte[] data;

        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public static class ImageConversion
    {
        static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        // Keeps the bytes; a PNG gives the texture its size from the IHDR chunk. Other data is not an
        // image here: the texture becomes 8x8, as the engine's error texture is.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            tex.data = data;
            bool png = data != null && data.Length >= 24;
            for (int i = 0; png && i < PngSignature.Length; i++) png = data[i] == PngSignature[i];
            tex.width = png ? BigEndian(data, 16) : 8;
            tex.height = png ? BigEndian(data, 20) : 8;
            return png;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            return tex.data ?? new byte[0];
        }

        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class Font : Object
    {
    }
}
