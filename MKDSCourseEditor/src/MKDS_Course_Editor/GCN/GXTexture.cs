/*
 * Turns GameCube texture data into a 32-bit ARGB Bitmap. ReadBti pulls the format, size and
 * offsets from a BTI header, builds the palette with Palette, and hands both to Decode. Decode
 * walks the data tile by tile, converts each texel through the small colour helpers, writes it
 * into a flat pixel array, and copies that array row by row into the bitmap. BigEndian supplies
 * every multi-byte read.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MKDS_Course_Editor.GCN
{
    /// <summary>
    /// The GameCube/Wii texture formats (BTI files, a BMD's textures, the Wii's TPL files): I4, I8, IA4,
    /// IA8, RGB565, RGB5A3, RGBA8, C4, C8, C14X2 and CMPR, stored in tiles, decoded to 32-bit ARGB.
    /// </summary>
    public static class GXTexture
    {
        public static readonly string[] Names = { "I4", "I8", "IA4", "IA8", "RGB565", "RGB5A3", "RGBA8", "", "C4", "C8", "C14X2", "", "", "", "CMPR" };
        /// <summary>
        /// All three tables are indexed by format number, and a zero marks a format Decode rejects;
        /// Bits is bits per texel, so a 4x4 RGB565 tile takes 4*4*16/8 = 32 bytes.
        /// </summary>
        static readonly int[] TileWidth = { 8, 8, 8, 4, 4, 4, 4, 0, 8, 8, 4, 0, 0, 0, 8 };
        static readonly int[] TileHeight = { 8, 4, 4, 4, 4, 4, 4, 0, 8, 4, 4, 0, 0, 0, 8 };
        static readonly int[] Bits = { 4, 8, 8, 16, 16, 16, 32, 0, 4, 8, 16, 0, 0, 0, 4 };

        /// <summary>
        /// Reads the 32-byte BTI header at the given offset (its data and palette offsets count from
        /// the header) and decodes the image's first level.
        /// </summary>
        public static Bitmap ReadBti(byte[] d, int header)
        {
            // Header byte 9 is the palette format, 0xA the entry count and 0xC the palette offset;
            // when the count is zero the palette is empty and every index lookup yields 0.
            int[] palette = Palette(d, header + (int)BigEndian.U32(d, header + 0xC), d[header + 9], BigEndian.U16(d, header + 0xA));
            // Header byte 0 is the texture format, 2 and 4 the width and height, and 0x1C the
            // image data offset.
            return Decode(d, header + (int)BigEndian.U32(d, header + 0x1C), d[header], BigEndian.U16(d, header + 2), BigEndian.U16(d, header + 4), palette);
        }

        /// <summary>Palette formats: 0 IA8, 1 RGB565, 2 RGB5A3.</summary>
        public static int[] Palette(byte[] d, int offset, int format, int count)
        {
            int[] p = new int[count];
            for (int i = 0; i < count; i++)
            {
                int v = BigEndian.U16(d, offset + i * 2);
                // For IA8 entries the low byte is intensity and the high byte alpha; any format
                // other than 0 or 1 is read as RGB5A3.
                p[i] = format == 0 ? Gray(v & 0xFF, v >> 8) : format == 1 ? Rgb565(v) : Rgb5A3(v);
            }
            return p;
        }

        public static Bitmap Decode(byte[] d, int offset, int format, int width, int height, int[] palette)
        {
            // Formats past the table or with a zero tile width, such as 7 or 11 to 13, throw
            // NotSupportedException.
            if (format >= TileWidth.Length || TileWidth[format] == 0) throw new NotSupportedException("Texture format " + format);
            int tw = TileWidth[format], th = TileHeight[format];
            // Tiles may overhang the image when its size is not a multiple of the tile size; pos
            // still advances over whole tiles.
            int[] px = new int[width * height];
            int pos = offset;
            for (int ty = 0; ty < height; ty += th)
                for (int tx = 0; tx < width; tx += tw)
                {
                    // An 8x8 CMPR tile holds four 8-byte sub-blocks; b%2 picks the column and b/2
                    // the row, so they cover top-left, top-right, bottom-left, bottom-right, and
                    // continue skips the generic advance below.
                    if (format == 14)
                    {
                        // Four 4x4 blocks of two RGB565 colours and 2-bit indices.
                        for (int b = 0; b < 4; b++, pos += 8)
                        {
                            int c0 = BigEndian.U16(d, pos), c1 = BigEndian.U16(d, pos + 2);
                            int[] c = { Rgb565(c0), Rgb565(c1), 0, 0 };
                            // With c0 > c1 the extra colours sit at thirds between the two;
                            // otherwise c2 is their midpoint and c3 is transparent black.
                            c[2] = c0 > c1 ? Mix(c[0], c[1], 2, 1) : Mix(c[0], c[1], 1, 1);
                            c[3] = c0 > c1 ? Mix(c[0], c[1], 1, 2) : 0;
                            // Each sub-block row is one byte at pos+4+row, leftmost pixel in the
                            // top two bits; for i=5 that is byte pos+5, shifted right by 4.
                            for (int i = 0; i < 16; i++)
                                Set(px, width, height, tx + b % 2 * 4 + i % 4, ty + b / 2 * 4 + i / 4, c[d[pos + 4 + i / 4] >> (6 - i % 4 * 2) & 3]);
                        }
                        continue;
                    }
                    for (int i = 0; i < tw * th; i++)
                    {
                        int c, v;
                        switch (format)
                        {
                            // Two texels per byte, high nibble first; multiplying by 17 stretches
                            // 0..15 to 0..255.
                            case 0: v = d[pos + i / 2] >> (i % 2 == 0 ? 4 : 0) & 15; c = Gray(v * 17, 255); break;
                            case 1: c = Gray(d[pos + i], 255); break;
                            // Low nibble is intensity, high nibble alpha.
                            case 2: v = d[pos + i]; c = Gray((v & 15) * 17, (v >> 4) * 17); break;
                            // The first byte is alpha, the second intensity.
                            case 3: c = Gray(d[pos + i * 2 + 1], d[pos + i * 2]); break;
                            case 4: c = Rgb565(BigEndian.U16(d, pos + i * 2)); break;
                            case 5: c = Rgb5A3(BigEndian.U16(d, pos + i * 2)); break;
                            // Alpha and red of the tile's 16 pixels, then green and blue.
                            case 6: c = d[pos + i * 2] << 24 | d[pos + i * 2 + 1] << 16 | d[pos + 32 + i * 2] << 8 | d[pos + 33 + i * 2]; break;
                            case 8: c = Index(palette, d[pos + i / 2] >> (i % 2 == 0 ? 4 : 0) & 15); break;
                            case 9: c = Index(palette, d[pos + i]); break;
                            // Only format 10 reaches here; its low 14 bits are the palette index.
                            default: c = Index(palette, BigEndian.U16(d, pos + i * 2) & 0x3FFF); break;
                        }
                        Set(px, width, height, tx + i % tw, ty + i / tw, c);
                    }
                    // For RGBA8 this is 4*4*32/8 = 64 bytes, covering both 32-byte halves read
                    // above.
                    pos += tw * th * Bits[format] / 8;
                }
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            // Rows are copied one at a time because the bitmap's Stride can be wider than width*4
            // bytes.
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
                Marshal.Copy(px, y * width, data.Scan0 + y * data.Stride, width);
            bmp.UnlockBits(data);
            return bmp;
        }

        static void Set(int[] px, int width, int height, int x, int y, int c)
        {
            // Coordinates here are never negative, so only the upper bounds are checked;
            // overhanging texels are dropped.
            if (x < width && y < height) px[y * width + x] = c;
        }

        static int Index(int[] palette, int i)
        {
            // An index past the palette gives transparent black.
            return i < palette.Length ? palette[i] : 0;
        }

        static int Gray(int i, int a)
        {
            return a << 24 | i << 16 | i << 8 | i;
        }

        static int Rgb565(int v)
        {
            int r = v >> 11, g = v >> 5 & 63, b = v & 31;
            // Each channel is widened by repeating its top bits, so r=31 gives 248|7 = 255 and
            // g=63 gives 252|3 = 255.
            return unchecked((int)0xFF000000) | (r << 3 | r >> 2) << 16 | (g << 2 | g >> 4) << 8 | (b << 3 | b >> 2);
        }

        /// <summary>Top bit set: opaque RGB555; else 3-bit alpha and RGB444.</summary>
        static int Rgb5A3(int v)
        {
            if ((v & 0x8000) != 0)
            {
                int r = v >> 10 & 31, g = v >> 5 & 31, b = v & 31;
                return unchecked((int)0xFF000000) | (r << 3 | r >> 2) << 16 | (g << 3 | g >> 2) << 8 | (b << 3 | b >> 2);
            }
            // The 3-bit alpha scales by 255/7 with truncation, so 7 gives 255 and 3 gives 109.
            return (v >> 12 & 7) * 255 / 7 << 24 | (v >> 8 & 15) * 17 << 16 | (v >> 4 & 15) * 17 << 8 | (v & 15) * 17;
        }

        static int Mix(int a, int b, int wa, int wb)
        {
            int c = unchecked((int)0xFF000000);
            for (int s = 0; s < 24; s += 8)
                c |= ((a >> s & 255) * wa + (b >> s & 255) * wb) / (wa + wb) << s;
            return c;
        }
    }

    /// <summary>Big-endian reads from a file's bytes, as the GameCube and Wii store them.</summary>
    static class BigEndian
    {
        public static int U16(byte[] d, int o) { return d[o] << 8 | d[o + 1]; }
        public static short S16(byte[] d, int o) { return (short)U16(d, o); }
        public static uint U32(byte[] d, int o) { return (uint)(d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]); }
        /// <summary>
        /// GetBytes and ToSingle use the same machine byte order, so the float has exactly the bits
        /// U32 assembled.
        /// </summary>
        public static float F32(byte[] d, int o) { return BitConverter.ToSingle(BitConverter.GetBytes(U32(d, o)), 0); }
    }
}
