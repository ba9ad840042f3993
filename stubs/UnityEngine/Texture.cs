// Stand-in for Unity's textures: Texture, Texture2D with real pixels (PNG/JPEG through Stb), RenderTexture.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, R8 = 63 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public Vector2 texelSize => new Vector2(1f / m_Width, 1f / m_Height);
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        TextureFormat m_Format;
        bool m_MipChain;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
        /// <summary>
        /// The linear argument is ignored here; in Unity it chooses whether the texture's data is
        /// sampled as linear or sRGB.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_Format = format;
            m_MipChain = mipmap;
            Allouer(width, height);
        }

        void Allouer(int w, int h)
        {
            m_Width = w;
            m_Height = h;
            m_Pixels = new Color[w * h];
            var initial = Quantifier(new Color(0.8039216f, 0.8039216f, 0.8039216f, 0.8039216f));
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = initial;
        }

        public override int width { get { return m_Width; } set { throw new Exception("Texture2D.width is read-only."); } }
        public override int height { get { return m_Height; } set { throw new Exception("Texture2D.height is read-only."); } }
        public TextureFormat format => m_Format;
        public int mipmapCount => m_MipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(m_Width, m_Height), 2)) : 1;

        static Texture2D s_White, s_Black;
        public static Texture2D whiteTexture => s_White ?? (s_White = Uni(Color.white, "UnityWhite"));
        public static Texture2D blackTexture => s_Black ?? (s_Black = Uni(new Color(0f, 0f, 0f, 0f), "UnityBlack"));

        static Texture2D Uni(Color c, string nom)
        {
            var t = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = nom };
            for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c;
            return t;
        }

        /// <summary>
        /// Every stored channel is rounded to 8 bits except in the half and float formats. So R16
        /// keeps only 256 levels, and RGB565, ARGB4444, RGBA4444, DXT1 and DXT5 keep full 8-bit
        /// channels, where Unity stores 16 bits, 5-6-5 or 4 bits per channel, or compressed blocks.
        /// </summary>
        Color Quantifier(Color c)
        {
            switch (m_Format)
            {
                case TextureFormat.RHalf: case TextureFormat.RGHalf: case TextureFormat.RGBAHalf:
                case TextureFormat.RFloat: case TextureFormat.RGFloat: case TextureFormat.RGBAFloat:
                    return c;
                case TextureFormat.Alpha8:
                    return new Color(1f, 1f, 1f, Octet(c.a));
                case TextureFormat.RGB24: case TextureFormat.RGB565: case TextureFormat.DXT1:
                    return new Color(Octet(c.r), Octet(c.g), Octet(c.b), 1f);
                case TextureFormat.R8: case TextureFormat.R16:
                    return new Color(Octet(c.r), 0f, 0f, 1f);
                default:
                    return new Color(Octet(c.r), Octet(c.g), Octet(c.b), Octet(c.a));
            }
        }

        static float Octet(float f) => (float)Math.Round(Mathf.Clamp01(f) * 255f) / 255f;

        int Indice(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % m_Width) + m_Width) % m_Width;
                y = ((y % m_Height) + m_Height) % m_Height;
            }
            else
            {
                x = Mathf.Clamp(x, 0, m_Width - 1);
                y = Mathf.Clamp(y, 0, m_Height - 1);
            }
            return y * m_Width + x;
        }

        public Color GetPixel(int x, int y) => m_Pixels[Indice(x, y)];
        /// <summary>
        /// The mip level is ignored and level 0 is read, whereas Unity reads the pixel from the
        /// requested mip level.
        /// </summary>
        public Color GetPixel(int x, int y, int mipLevel) => GetPixel(x, y);

        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color bas = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color haut = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.LerpUnclamped(bas, haut, ty);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Quantifier(color);
        }
        /// <summary>
        /// This writes level 0 whatever mipLevel is given, where Unity writes the given mip level;
        /// the SetPixels overloads below instead do nothing for a level other than 0.
        /// </summary>
        public void SetPixel(int x, int y, Color color, int mipLevel) => SetPixel(x, y, color);

        public Color[] GetPixels() => GetPixels(0, 0, m_Width, m_Height);
        public Color[] GetPixels(int miplevel) => GetPixels();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel) => GetPixels(x, y, blockWidth, blockHeight);
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            var res = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(m_Pixels, (y + j) * m_Width + x, res, j * blockWidth, blockWidth);
            return res;
        }

        public void SetPixels(Color[] colors) => SetPixels(0, 0, m_Width, m_Height, colors);
        public void SetPixels(Color[] colors, int miplevel) { if (miplevel == 0) SetPixels(colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel) { if (miplevel == 0) SetPixels(x, y, blockWidth, blockHeight, colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    m_Pixels[(y + j) * m_Width + x + i] = Quantifier(colors[j * blockWidth + i]);
        }

        public Color32[] GetPixels32() => GetPixels32(0);
        /// <summary>
        /// miplevel is ignored here and level 0 is always returned, as for GetPixel and GetPixels.
        /// </summary>
        public Color32[] GetPixels32(int miplevel)
        {
            var res = new Color32[m_Pixels.Length];
            for (int i = 0; i < res.Length; i++) res[i] = m_Pixels[i];
            return res;
        }
        public void SetPixels32(Color32[] colors) => SetPixels32(colors, 0);
        public void SetPixels32(Color32[] colors, int miplevel)
        {
            if (miplevel != 0) return;
            if (colors.Length < m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Quantifier(colors[i]);
        }

        /// <summary>
        /// These do nothing: pixels are read straight from the array, so no upload or mipmap
        /// rebuild occurs. makeNoLongerReadable also leaves the texture readable, unlike Unity,
        /// where later reads then fail.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int width, int height)
        {
            Allouer(width, height);
            return true;
        }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            m_Format = format;
            m_MipChain = hasMipMap;
            return Resize(width, height);
        }

        public bool LoadImage(byte[] data) => LoadImage(data, false);
        /// <summary>
        /// markNonReadable is ignored, so the pixels stay readable afterwards, unlike Unity.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            StbImageSharp.ImageResult img;
            try
            {
                img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                Allouer(8, 8);
                for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color(1f, 0f, 1f, 1f);
                return false;
            }
            bool png = data.Length > 4 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            m_Format = png ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            m_Width = img.Width;
            m_Height = img.Height;
            m_Pixels = new Color[img.Width * img.Height];
            byte[] d = img.Data;
            for (int y = 0; y < img.Height; y++)
            {
                int src = (img.Height - 1 - y) * img.Width * 4, dst = y * img.Width;
                for (int x = 0; x < img.Width; x++, src += 4)
                    m_Pixels[dst + x] = Quantifier(new Color32(d[src], d[src + 1], d[src + 2], d[src + 3]));
            }
            return true;
        }

        byte[] OctetsHautEnBas()
        {
            var d = new byte[m_Width * m_Height * 4];
            for (int y = 0; y < m_Height; y++)
            {
                int src = (m_Height - 1 - y) * m_Width, dst = y * m_Width * 4;
                for (int x = 0; x < m_Width; x++, dst += 4)
                {
                    Color32 c = m_Pixels[src + x];
                    d[dst] = c.r; d[dst + 1] = c.g; d[dst + 2] = c.b; d[dst + 3] = c.a;
                }
            }
            return d;
        }

        public byte[] EncodeToPNG()
        {
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(OctetsHautEnBas(), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }

        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality)
        {
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(OctetsHautEnBas(), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
                return ms.ToArray();
            }
        }

        // Nothing is ever drawn here: the read leaves the pixels as they are.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        public Rect[] PackTextures(Texture2D[] textures, int padding) => PackTextures(textures, padding, 2048, false);
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) => PackTextures(textures, padding, maximumAtlasSize, false);
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable)
        {
            var rects = new Rect[textures.Length];
            if (textures.Length == 0) { Allouer(1, 1); return rects; }
            int taille = 1;
            var places = new RectInt[textures.Length];
            while (!Ranger(textures, padding, taille, places)) taille *= 2;
            float echelle = taille > maximumAtlasSize ? (float)maximumAtlasSize / taille : 1f;
            int cote = Math.Min(taille, maximumAtlasSize);
            m_Format = TextureFormat.ARGB32;
            Allouer(cote, cote);
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color(0f, 0f, 0f, 0f);
            for (int t = 0; t < textures.Length; t++)
            {
                Texture2D src = textures[t];
                RectInt p = places[t];
                int x0 = (int)(p.x * echelle), y0 = (int)(p.y * echelle);
                int w = Math.Max(1, (int)(p.width * echelle)), h = Math.Max(1, (int)(p.height * echelle));
                if (src != null)
                    for (int y = 0; y < h; y++)
                        for (int x = 0; x < w; x++)
                            m_Pixels[(y0 + y) * cote + x0 + x] = src.GetPixel(x * src.width / w, y * src.height / h);
                rects[t] = new Rect((float)x0 / cote, (float)y0 / cote, (float)w / cote, (float)h / cote);
            }
            return rects;
        }

        struct RectInt { public int x, y, width, height; }

        // Rangement en étagères, les plus hautes d'abord.
        static bool Ranger(Texture2D[] textures, int marge, int taille, RectInt[] places)
        {
            var ordre = new List<int>();
            for (int i = 0; i < textures.Length; i++) ordre.Add(i);
            ordre.Sort((a, b) => Hauteur(textures[b]).CompareTo(Hauteur(textures[a])));
            int x = 0, y = 0, hEtagere = 0;
            foreach (int i in ordre)
            {
                int w = textures[i] != null ? textures[i].width : 1, h = Hauteur(textures[i]);
                if (w > taille || h > taille) return false;
                if (x + w > taille) { x = 0; y += hEtagere + marge; hEtagere = 0; }
                if (y + h > taille) return false;
                places[i] = new RectInt { x = x, y = y, width = w, height = h };
                x += w + marge;
                hEtagere = Math.Max(hEtagere, h);
            }
            return true;
        }

        static int Hauteur(Texture2D t) => t != null ? t.height : 1;
    }

    public class RenderTexture : Texture
    {
        bool m_Created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }
        /// <summary>
        /// readWrite is ignored here; in Unity it sets whether the texture uses linear or sRGB
        /// conversion.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }

        public bool Create() { m_Created = true; return true; }
        public void Release() { m_Created = false; }
        public bool IsCreated() => m_Created;
        public void DiscardContents() { }

        /// <summary>
        /// Each call makes a new texture, and ReleaseTemporary only clears its created flag,
        /// whereas Unity reuses pooled textures of matching size and format.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) => GetTemporary(width, height, 0, RenderTextureFormat.Default);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height, depthBuffer, format);
        public static void ReleaseTemporary(RenderTexture temp) { temp.Release(); }
    }
}
