// Replacement of the LibNDSFormats library: TEX0 textures and palettes, decoded to RGBA.
namespace LibNDSFormats.NSBMD
{
    public class NsbmdTexture
    {
        public string Name = "";
        /// <summary>1 A3I5, 2 4-colour, 3 16-colour, 4 256-colour, 5 4x4 compressed, 6 A5I3, 7 direct colour.</summary>
        public int Format;
        public int Width, Height;
        public bool Color0Transparent;
        /// <summary>TEXIMAGE_PARAM as stored in the texture dictionary.</summary>
        public uint TexImageParam;
        /// <summary>Texel data; for format 5 the block words, with the palette-index data in SpData.</summary>
        public byte[] Data = new byte[0];
        public byte[] SpData = new byte[0];

        public static readonly int[] Bpp = { 0, 8, 2, 4, 8, 2, 8, 16 };

        public static RGBA Bgr555(int c)
        {
            int r = c & 31, g = c >> 5 & 31, b = c >> 10 & 31;
            return new RGBA { R = (byte)(r << 3 | r >> 2), G = (byte)(g << 3 | g >> 2), B = (byte)(b << 3 | b >> 2), A = 255 };
        }

        static RGBA Pal(NsbmdPalette pal, int i)
        {
            return pal != null && i < pal.Colors.Length ? pal.Colors[i] : new RGBA { A = 255 };
        }

        /// <summary>Decodes to Width x Height pixels, rows top down. Formats other than 7 need the palette.</summary>
        public RGBA[] Decode(NsbmdPalette pal)
        {
            RGBA[] px = new RGBA[Width * Height];
            for (int i = 0; i < px.Length; i++)
            {
                int v, a;
                switch (Format)
                {
                    case 1: v = Data[i]; a = v >> 5; px[i] = Pal(pal, v & 31); px[i].A = (byte)((a << 2 | a >> 1) * 255 / 31); break;
                    case 6: v = Data[i]; a = v >> 3; px[i] = Pal(pal, v & 7); px[i].A = (byte)(a * 255 / 31); break;
                    case 2: v = Data[i >> 2] >> (i & 3) * 2 & 3; px[i] = Pal(pal, v); if (v == 0 && Color0Transparent) px[i].A = 0; break;
                    case 3: v = Data[i >> 1] >> (i & 1) * 4 & 15; px[i] = Pal(pal, v); if (v == 0 && Color0Transparent) px[i].A = 0; break;
                    case 4: v = Data[i]; px[i] = Pal(pal, v); if (v == 0 && Color0Transparent) px[i].A = 0; break;
                    case 7: v = Data[i * 2] | Data[i * 2 + 1] << 8; px[i] = Bgr555(v); px[i].A = (byte)(v >> 15 != 0 ? 255 : 0); break;
                }
            }
            if (Format == 5) Decode4x4(pal, px);
            return px;
        }

        void Decode4x4(NsbmdPalette pal, RGBA[] px)
        {
            int bw = Width / 4;
            for (int blk = 0; blk < bw * (Height / 4); blk++)
            {
                uint texels = Utils.Read4BytesAsUInt32(Data, blk * 4);
                int pi = Utils.Read2BytesAsUInt16(SpData, blk * 2);
                int mode = pi >> 14, pofs = (pi & 0x3FFF) * 2;
                RGBA[] c = new RGBA[4];
                c[0] = Pal(pal, pofs); c[1] = Pal(pal, pofs + 1);
                switch (mode)
                {
                    case 0: c[2] = Pal(pal, pofs + 2); break;
                    case 1: c[2] = Mix(c[0], c[1], 1, 1); break;
                    case 2: c[2] = Pal(pal, pofs + 2); c[3] = Pal(pal, pofs + 3); break;
                    case 3: c[2] = Mix(c[0], c[1], 5, 3); c[3] = Mix(c[0], c[1], 3, 5); break;
                }
                if (mode < 2) c[3] = new RGBA();
                int x0 = blk % bw * 4, y0 = blk / bw * 4;
                for (int y = 0; y < 4; y++)
                    for (int x = 0; x < 4; x++)
                        px[(y0 + y) * Width + x0 + x] = c[texels >> (y * 8 + x * 2) & 3];
            }
        }

        static RGBA Mix(RGBA a, RGBA b, int wa, int wb)
        {
            int s = wa + wb;
            return new RGBA { R = (byte)((a.R * wa + b.R * wb) / s), G = (byte)((a.G * wa + b.G * wb) / s), B = (byte)((a.B * wa + b.B * wb) / s), A = 255 };
        }

        public System.Drawing.Bitmap ToBitmap(NsbmdPalette pal)
        {
            RGBA[] px = Decode(pal);
            System.Drawing.Bitmap b = new System.Drawing.Bitmap(Width, Height);
            for (int i = 0; i < px.Length; i++) b.SetPixel(i % Width, i / Width, px[i].ToColor());
            return b;
        }
    }

    public class NsbmdPalette
    {
        public string Name = "";
        public RGBA[] Colors = new RGBA[0];
    }
}
