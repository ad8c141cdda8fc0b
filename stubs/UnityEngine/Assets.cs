// Stand-in for Unity's UnityEngine assets (Texture, Texture2D, Sprite, Resources), written for this
// project. No image is decoded or drawn: a texture knows its size (read from PNG/JPEG headers) and
// keeps the PNG it was loaded from; EncodeToPNG gives real PNG bytes (a blank white image when no
// PNG was loaded). Resources reads Assets/Resources beside the program and returns placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        byte[] png;

        /// <summary>
        /// Only the size is stored and no pixels exist, unlike Unity's constructor, which allocates
        /// a texture of that size.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Only the PNG or JPEG header is read for the size and no pixels are decoded, whereas
        /// Unity decodes the image into the texture.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (!ReadSize(data, out int w, out int h))
            {
                return false;
            }
            width = w;
            height = h;
            png = IsPng(data) ? data : null;
            return true;
        }

        /// <summary>
        /// Gives back the loaded PNG bytes unchanged, or a blank white image of the current size
        /// (also after a JPEG load); Unity encodes the texture's actual pixels.
        /// </summary>
        public byte[] EncodeToPNG() => png ?? EncodeBlank(width, height);

        static bool IsPng(byte[] d) => d != null && d.Length >= 24 && d.AsSpan(0, 8).SequenceEqual(PngSignature);

        static bool ReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (IsPng(d))
            {
                w = BigEndian(d, 16, 4);
                h = BigEndian(d, 20, 4);
                return true;
            }
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            // JPEG: walk the segments to the first start-of-frame marker.
            for (int i = 2; i + 9 < d.Length && d[i] == 0xFF; i += 2 + BigEndian(d, i + 2, 2))
            {
                byte m = d[i + 1];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = BigEndian(d, i + 5, 2);
                    w = BigEndian(d, i + 7, 2);
                    return true;
                }
            }
            return false;
        }

        static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++)
            {
                v = (v << 8) | d[at + i];
            }
            return v;
        }

        static byte[] EncodeBlank(int w, int h)
        {
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 4];
                Array.Fill(row, (byte)255, 1, w * 4);
                for (int y = 0; y < h; y++)
                {
                    z.Write(row);
                }
            }
            MemoryStream file = new MemoryStream();
            file.Write(PngSignature);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)w);
            WriteBigEndian(header, 4, (uint)h);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(file, "IHDR", header);
            WriteChunk(file, "IDAT", pixels.ToArray());
            WriteChunk(file, "IEND", Array.Empty<byte>());
            return file.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            WriteBigEndian(chunk, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteBigEndian(chunk, 8 + data.Length, ~crc);
            s.Write(chunk);
        }

        static void WriteBigEndian(byte[] d, int at, uint v)
        {
            for (int i = 0; i < 4; i++)
            {
                d[at + i] = (byte)(v >> (24 - 8 * i));
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        Sprite() { }

        /// <summary>
        /// The pivot is ignored in this stub, whereas a Unity sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public sealed class Resources
    {
        static readonly Dictionary<(string, bool), Object> loaded = new Dictionary<(string, bool), Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        /// <summary>
        /// Reads the file from disk when called and gives an asset only for Texture, Texture2D or a
        /// type a Sprite fits into; Unity loads any asset type.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = FindFile(path);
            return file == null ? null : Asset(file, typeof(T)) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            IEnumerable<string> files = Directory.Exists(dir)
                ? Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                : new[] { FindFile(path) }.Where(f => f != null);
            return files.Select(f => Asset(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        /// <summary>
        /// Does nothing in this stub; Unity frees assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            return Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full))
                : null;
        }

        // One placeholder per file and kind, as Unity hands out the same asset object each time.
        static Object Asset(string file, Type type)
        {
            bool wantsTexture = type == typeof(Texture2D) || type == typeof(Texture);
            if (!wantsTexture && !type.IsAssignableFrom(typeof(Sprite)))
            {
                return null;
            }
            if (!loaded.TryGetValue((file, wantsTexture), out Object asset))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                Texture2D tex = new Texture2D(2, 2) { name = name };
                tex.LoadImage(File.ReadAllBytes(file));
                asset = wantsTexture ? tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                asset.name = name;
                loaded[(file, wantsTexture)] = asset;
            }
            return asset;
        }
    }
}
