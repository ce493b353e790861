// Stand-in for Unity's asset types: TextAsset, Texture2D (pixels and PNG through StbImageSharp and
// StbImageWriteSharp), Sprite, materials, meshes, audio clips and asset bundles; there is no GPU, so
// the screen and render textures read as blank. Also the Android bridge, a device that is not here:
// its calls log and answer defaults.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0 }
    public enum FilterMode { Point }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// The format is ignored: every texture keeps RGBA Color32 pixels, so an RGB24 texture
        /// still stores alpha.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        /// <summary>
        /// The array length is not checked here, unlike Unity, which reports an error when it does
        /// not match width times height.
        /// </summary>
        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
        /// <summary>
        /// Does nothing here; Unity uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
        /// <summary>Raw RGB24 rows, as GameTool's BMP reader hands them in.</summary>
        public void LoadRawTextureData(byte[] data)
        {
            // Three bytes per pixel are read whatever the texture's format; Unity reads the data
            // in the texture's own format, four bytes per pixel for RGBA32.
            if (data.Length < width * height * 3) throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(data[i * 3], data[i * 3 + 1], data[i * 3 + 2], 255);
        }
        /// <summary>Decodes PNG or JPG bytes; the texture takes the image's size. Rows run bottom-up, as in Unity.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            try
            {
                var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = img.Width;
                height = img.Height;
                pixels = new Color32[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        int s = ((height - 1 - y) * width + x) * 4;
                        pixels[y * width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
                    }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public byte[] EncodeToPNG()
        {
            var raw = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    int d = ((height - 1 - y) * width + x) * 4;
                    raw[d] = c.r; raw[d + 1] = c.g; raw[d + 2] = c.b; raw[d + 3] = c.a;
                }
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(raw, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
        /// <summary>There is no renderer: the screen reads as blank black pixels.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x, py = destY + y;
                    if (px < width && py < height) pixels[py * width + px] = new Color32(0, 0, 0, 255);
                }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.ARGB32) { this.width = width; this.height = height; }
        /// <summary>
        /// Always makes a new texture; Unity reuses textures from a pool, and ReleaseTemporary
        /// returns them to it, whereas here it does nothing.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depth = 0, RenderTextureFormat format = RenderTextureFormat.ARGB32) { return new RenderTexture(width, height, depth, format); }
        public static void ReleaseTemporary(RenderTexture rt) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies nothing here; in Unity, Blit draws the source into the destination on the GPU.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
        /// <summary>A blank placeholder for missing art.</summary>
        public static Sprite Placeholder(string name)
        {
            return new Sprite { texture = new Texture2D(1, 1) { name = name }, rect = new Rect(0, 0, 1, 1), name = name };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a shader here; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
    }

    public class AudioClip : Object { }

    public class Mesh : Object
    {
        public int[] triangles = new int[0];
        public Vector3[] vertices = new Vector3[0];
        /// <summary>
        /// Neither call computes anything here, unlike Unity, which derives normals and bounds from
        /// the vertices.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    /// <summary>A named set of assets that the start registers.</summary>
    public class AssetBundle : Object
    {
        public readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public bool Contains(string name) { return assets.ContainsKey(name); }
        public T LoadAsset<T>(string name) where T : Object { Object o; return assets.TryGetValue(name, out o) ? o as T : null; }
        /// <summary>
        /// Does nothing here; Unity frees the bundle and, when asked, the assets loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { Debug.Log("AndroidJavaObject stand-in: new " + className); }
        public void Call(string method, params object[] args) { Debug.Log("AndroidJavaObject stand-in: " + method); }
        public T Call<T>(string method, params object[] args) { Debug.Log("AndroidJavaObject stand-in: " + method); return Default<T>(); }
        public T CallStatic<T>(string method, params object[] args) { return Call<T>(method, args); }
        public void CallStatic(string method, params object[] args) { Call(method, args); }
        public T GetStatic<T>(string field) { return Default<T>(); }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        /// <summary>Objects answer with another stand-in object, strings with an empty one.</summary>
        static T Default<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNIHelper
    {
        public static T ConvertFromJNIArray<T>(IntPtr array) { return default(T); }
    }
}
