// Replacement of the Tinke image plug-in: readers of the Nitro palette, graphic, screen, cell and animation files, the graphic writer and the colour decoder.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PluginInterface;

namespace Tinke
{
    /// <summary>The 16-byte header every Nitro file starts with.</summary>
    public static class Cabecera
    {
        /// <summary>Moves past the header to the first section.</summary>
        public static void Leer(BinaryReader br)
        {
            br.BaseStream.Position = 0x0C;
            br.BaseStream.Position = br.ReadUInt16();
        }

        /// <summary>Writes a header for a file of one section of the given size.</summary>
        public static void Escribir(BinaryWriter bw, string id, uint sectionSize)
        {
            bw.Write(Encoding.ASCII.GetBytes(id));
            bw.Write((ushort)0xFEFF);
            bw.Write((ushort)0x0100);
            bw.Write(0x10 + sectionSize);
            bw.Write((ushort)0x10);
            bw.Write((ushort)1);
        }

        public static ColorDepth Profundidad(uint value)
        {
            return value == 4 ? ColorDepth.Depth8Bit : ColorDepth.Depth4Bit;
        }
    }

    public static class Convertir
    {
        /// <summary>Little-endian BGR555 words to opaque colours, each 5-bit channel shifted left by 3.</summary>
        public static Color[] BGR555(byte[] bytes)
        {
            Color[] colors = new Color[bytes.Length / 2];
            for (int i = 0; i < colors.Length; i++)
                colors[i] = BGR555(bytes[i * 2], bytes[i * 2 + 1]);
            return colors;
        }

        public static Color BGR555(byte byte1, byte byte2)
        {
            int v = byte1 | byte2 << 8;
            return Color.FromArgb((v & 0x1F) << 3, ((v >> 5) & 0x1F) << 3, ((v >> 10) & 0x1F) << 3);
        }
    }

    public static class Imagen_NCLR
    {
        public static NCLR Leer(string file) { return Leer(File.ReadAllBytes(file)); }

        public static NCLR Leer(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            NCLR nclr = new NCLR();
            Cabecera.Leer(br);
            long start = br.BaseStream.Position;
            br.ReadChars(4);                        // TTLP
            uint size = br.ReadUInt32();
            nclr.pltt = new TTLP();
            nclr.pltt.profundidad = Cabecera.Profundidad(br.ReadUInt32());
            nclr.pltt.unknown1 = br.ReadUInt32();
            uint dataSize = br.ReadUInt32();
            uint offset = br.ReadUInt32();
            // Some files give a data size larger than the section holds.
            dataSize = Math.Min(dataSize, size - 8 - offset);
            br.BaseStream.Position = start + 8 + offset;
            Color[] all = Convertir.BGR555(br.ReadBytes((int)dataSize));

            int perPalette = nclr.pltt.profundidad == ColorDepth.Depth8Bit ? 256 : 16;
            int count = Math.Max(1, (all.Length + perPalette - 1) / perPalette);
            nclr.pltt.paletas = new NTFP[count];
            for (int i = 0; i < count; i++)
            {
                nclr.pltt.paletas[i] = new NTFP();
                nclr.pltt.paletas[i].colores = new Color[Math.Min(perPalette, all.Length - i * perPalette)];
                Array.Copy(all, i * perPalette, nclr.pltt.paletas[i].colores, 0, nclr.pltt.paletas[i].colores.Length);
            }
            br.Close();
            return nclr;
        }

        /// <summary>Colours of palette n, or of palette 0 when the file has no palette n.</summary>
        public static Color[] Paleta(NCLR paleta, int n)
        {
            if (n < paleta.pltt.paletas.Length)
                return paleta.pltt.paletas[n].colores;
            return paleta.pltt.paletas[0].colores;
        }
    }

    public static class Imagen_NCGR
    {
        public static NCGR Leer(string file) { return Leer(File.ReadAllBytes(file)); }

        public static NCGR Leer(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            NCGR ncgr = new NCGR();
            Cabecera.Leer(br);
            br.ReadChars(4);                        // RAHC
            br.ReadUInt32();
            ncgr.rahc = new RAHC();
            ncgr.rahc.nTilesY = br.ReadUInt16();
            ncgr.rahc.nTilesX = br.ReadUInt16();
            ncgr.rahc.depth = Cabecera.Profundidad(br.ReadUInt32());
            ncgr.rahc.unknown1 = br.ReadUInt32();
            ncgr.rahc.tiledFlag = br.ReadUInt32();
            uint dataSize = br.ReadUInt32();
            br.ReadUInt32();                        // offset of the data, 0x18
            byte[] tiles = br.ReadBytes((int)dataSize);
            br.Close();
            if (ncgr.rahc.tiledFlag == 1)
                tiles = Lineal(tiles, ncgr.rahc.nTilesX, ncgr.rahc.depth, true);
            ncgr.rahc.tileData = Leer_Tiles(tiles, ncgr.rahc.depth);
            return ncgr;
        }

        /// <summary>Splits raw character data into 8x8 tiles of one byte a pixel (4 bpp: low nibble first).</summary>
        public static Tiles Leer_Tiles(byte[] data, ColorDepth depth)
        {
            int tileSize = depth == ColorDepth.Depth4Bit ? 32 : 64;
            Tiles t = new Tiles();
            t.tiles = new byte[data.Length / tileSize][];
            t.nPaleta = new byte[t.tiles.Length];
            for (int i = 0; i < t.tiles.Length; i++)
            {
                t.tiles[i] = new byte[64];
                for (int p = 0; p < 64; p++)
                {
                    if (depth == ColorDepth.Depth4Bit)
                        t.tiles[i][p] = (byte)((data[i * 32 + p / 2] >> ((p % 2) * 4)) & 0xF);
                    else
                        t.tiles[i][p] = data[i * 64 + p];
                }
            }
            return t;
        }

        public static byte[] Write(NCGR tile)
        {
            bool bpp4 = tile.rahc.depth == ColorDepth.Depth4Bit;
            byte[][] tiles = tile.rahc.tileData.tiles;
            byte[] data = new byte[tiles.Length * (bpp4 ? 32 : 64)];
            for (int i = 0; i < tiles.Length; i++)
                for (int p = 0; p < 64; p++)
                {
                    if (bpp4)
                        data[i * 32 + p / 2] |= (byte)((tiles[i][p] & 0xF) << ((p % 2) * 4));
                    else
                        data[i * 64 + p] = tiles[i][p];
                }
            if (tile.rahc.tiledFlag == 1)
                data = Lineal(data, tile.rahc.nTilesX, tile.rahc.depth, false);

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            Cabecera.Escribir(bw, "RGCN", (uint)(0x20 + data.Length));
            bw.Write(Encoding.ASCII.GetBytes("RAHC"));
            bw.Write((uint)(0x20 + data.Length));
            bw.Write(tile.rahc.nTilesY);
            bw.Write(tile.rahc.nTilesX);
            bw.Write(bpp4 ? 3u : 4u);
            bw.Write(tile.rahc.unknown1);
            bw.Write(tile.rahc.tiledFlag);
            bw.Write((uint)data.Length);
            bw.Write(0x18u);
            bw.Write(data);
            bw.Flush();
            return ms.ToArray();
        }

        /// <summary>
        /// Reorders between a linear picture nTilesX tiles wide and tile order (toTiles) or back.
        /// </summary>
        static byte[] Lineal(byte[] data, int nTilesX, ColorDepth depth, bool toTiles)
        {
            int bytesRow = depth == ColorDepth.Depth4Bit ? 4 : 8;   // bytes in one row of a tile
            int tileSize = bytesRow * 8;
            byte[] result = new byte[data.Length];
            if (nTilesX == 0 || nTilesX == 0xFFFF)
                return data;
            for (int t = 0; t < data.Length / tileSize; t++)
                for (int row = 0; row < 8; row++)
                {
                    int tiled = t * tileSize + row * bytesRow;
                    int linear = ((t / nTilesX) * 8 + row) * nTilesX * bytesRow + (t % nTilesX) * bytesRow;
                    if (toTiles)
                        Array.Copy(data, linear, result, tiled, bytesRow);
                    else
                        Array.Copy(data, tiled, result, linear, bytesRow);
                }
            return result;
        }

        /// <summary>
        /// Draws the tiles nTilesX wide (32 when the file leaves the size open), each with its own
        /// palette number, every pixel opaque.
        /// </summary>
        public static Bitmap Crear_Imagen(NCGR tile, NCLR paleta)
        {
            Tiles t = tile.rahc.tileData;
            int w = tile.rahc.nTilesX, h = tile.rahc.nTilesY;
            if (w == 0 || w == 0xFFFF || h == 0xFFFF)
            {
                w = Math.Max(1, Math.Min(32, t.tiles.Length));
                h = (t.tiles.Length + w - 1) / w;
            }
            Bitmap bmp = new Bitmap(w * 8, Math.Max(1, h * 8), PixelFormat.Format32bppArgb);
            int[] buffer = new int[bmp.Width * bmp.Height];
            for (int i = 0; i < t.tiles.Length && i < w * h; i++)
            {
                Color[] pal = Imagen_NCLR.Paleta(paleta, t.nPaleta[i]);
                for (int p = 0; p < 64; p++)
                {
                    int x = (i % w) * 8 + p % 8, y = (i / w) * 8 + p / 8;
                    byte index = t.tiles[i][p];
                    buffer[y * bmp.Width + x] = (index < pal.Length ? pal[index] : Color.Black).ToArgb();
                }
            }
            Poner(bmp, buffer);
            return bmp;
        }

        internal static void Poner(Bitmap bmp, int[] buffer)
        {
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < bmp.Height; y++)
                System.Runtime.InteropServices.Marshal.Copy(buffer, y * bmp.Width, bd.Scan0 + y * bd.Stride, bmp.Width);
            bmp.UnlockBits(bd);
        }
    }

    public static class Imagen_NSCR
    {
        public static NSCR Leer(string file) { return Leer(File.ReadAllBytes(file)); }

        public static NSCR Leer(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            NSCR nscr = new NSCR();
            Cabecera.Leer(br);
            br.ReadChars(4);                        // NRCS
            br.ReadUInt32();
            nscr.section = new NRCS();
            nscr.section.width = br.ReadUInt16();
            nscr.section.height = br.ReadUInt16();
            br.ReadUInt32();
            uint dataSize = br.ReadUInt32();
            nscr.section.mapData = new ushort[dataSize / 2];
            for (int i = 0; i < nscr.section.mapData.Length; i++)
                nscr.section.mapData[i] = br.ReadUInt16();
            br.Close();
            return nscr;
        }

        /// <summary>
        /// Puts the tiles in screen order: one tile per map entry, flipped as the entry says and
        /// carrying its palette number. Entries past the last tile give an empty tile.
        /// </summary>
        public static Tiles Modificar_Tile(NSCR nscr, Tiles tileData)
        {
            ushort[] map = nscr.section.mapData;
            Tiles result = new Tiles();
            result.tiles = new byte[map.Length][];
            result.nPaleta = new byte[map.Length];
            for (int i = 0; i < map.Length; i++)
            {
                int n = map[i] & 0x3FF;
                bool xFlip = (map[i] & 0x400) != 0, yFlip = (map[i] & 0x800) != 0;
                result.nPaleta[i] = (byte)(map[i] >> 12);
                result.tiles[i] = new byte[64];
                if (n >= tileData.tiles.Length)
                    continue;
                for (int p = 0; p < 64; p++)
                {
                    int x = p % 8, y = p / 8;
                    result.tiles[i][p] = tileData.tiles[n][(yFlip ? 7 - y : y) * 8 + (xFlip ? 7 - x : x)];
                }
            }
            return result;
        }
    }

    public static class Imagen_NCER
    {
        static readonly int[,,] sizes = {
            { { 8, 8 }, { 16, 16 }, { 32, 32 }, { 64, 64 } },     // square
            { { 16, 8 }, { 32, 8 }, { 32, 16 }, { 64, 32 } },     // wide
            { { 8, 16 }, { 8, 32 }, { 16, 32 }, { 32, 64 } },     // tall
            { { 8, 8 }, { 8, 8 }, { 8, 8 }, { 8, 8 } } };          // not used

        public static NCER Leer(string file) { return Leer(File.ReadAllBytes(file)); }

        public static NCER Leer(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            NCER ncer = new NCER();
            Cabecera.Leer(br);
            long start = br.BaseStream.Position;
            br.ReadChars(4);                        // KBEC
            br.ReadUInt32();
            ncer.cebk = new CEBK();
            ncer.cebk.nBanks = br.ReadUInt16();
            ncer.cebk.tBank = br.ReadUInt16();
            uint bankOffset = br.ReadUInt32();
            ncer.cebk.block_size = br.ReadUInt32() & 0xFF;
            ncer.cebk.banks = new Bank[ncer.cebk.nBanks];

            long banks = start + 8 + bankOffset;
            long oams = banks + ncer.cebk.nBanks * (ncer.cebk.tBank == 1 ? 16 : 8);
            for (int i = 0; i < ncer.cebk.nBanks; i++)
            {
                br.BaseStream.Position = banks + i * (ncer.cebk.tBank == 1 ? 16 : 8);
                Bank bank = new Bank();
                bank.nCeldas = br.ReadUInt16();
                br.ReadUInt16();
                uint oamOffset = br.ReadUInt32();
                bank.cells = new OAM[bank.nCeldas];
                br.BaseStream.Position = oams + oamOffset;
                for (int j = 0; j < bank.nCeldas; j++)
                {
                    ushort a0 = br.ReadUInt16(), a1 = br.ReadUInt16(), a2 = br.ReadUInt16();
                    OAM oam = new OAM();
                    oam.yOffset = (sbyte)(a0 & 0xFF);
                    oam.shape = (byte)(a0 >> 14);
                    oam.xOffset = (short)(a1 & 0x1FF);
                    if (oam.xOffset >= 0x100)
                        oam.xOffset -= 0x200;
                    if ((a0 & 0x100) == 0)           // flips only without rotation/scaling
                    {
                        oam.xFlip = (a1 & 0x1000) != 0;
                        oam.yFlip = (a1 & 0x2000) != 0;
                    }
                    oam.size = (byte)(a1 >> 14);
                    oam.width = (ushort)sizes[oam.shape, oam.size, 0];
                    oam.height = (ushort)sizes[oam.shape, oam.size, 1];
                    oam.tileOffset = (ushort)(a2 & 0x3FF);
                    oam.nPalette = (byte)(a2 >> 12);
                    bank.cells[j] = oam;
                }
                ncer.cebk.banks[i] = bank;
            }
            br.Close();
            return ncer;
        }

        /// <summary>
        /// Draws one cell on a 512x256 picture with the cell origin at its centre. Pixels outside
        /// the objects stay alpha 0; with transparencia colour 0 of each object is left out too.
        /// guia draws the centre lines.
        /// </summary>
        public static Bitmap Obtener_Imagen(Bank banco, uint blockSize, NCGR tile, NCLR paleta,
            bool guia, bool celdas, bool numero, bool transparencia, bool imagen)
        {
            Bitmap bmp = new Bitmap(512, 256, PixelFormat.Format32bppArgb);
            int[] buffer = new int[512 * 256];
            byte[][] tiles = tile.rahc.tileData.tiles;
            bool bpp8 = tile.rahc.depth == ColorDepth.Depth8Bit;
            if (imagen)
            {
                // The first object lies on top, so they are drawn from the last.
                for (int o = banco.cells.Length - 1; o >= 0; o--)
                {
                    OAM oam = banco.cells[o];
                    int first = (oam.tileOffset << (int)blockSize) / (bpp8 ? 2 : 1);
                    Color[] pal = Imagen_NCLR.Paleta(paleta, bpp8 ? 0 : oam.nPalette);
                    int tilesX = oam.width / 8;
                    for (int y = 0; y < oam.height; y++)
                        for (int x = 0; x < oam.width; x++)
                        {
                            int n = first + (y / 8) * tilesX + x / 8;
                            if (n >= tiles.Length)
                                continue;
                            byte index = tiles[n][(y % 8) * 8 + x % 8];
                            if (transparencia && index == 0)
                                continue;
                            int px = 256 + oam.xOffset + (oam.xFlip ? oam.width - 1 - x : x);
                            int py = 128 + oam.yOffset + (oam.yFlip ? oam.height - 1 - y : y);
                            if (px < 0 || py < 0 || px >= 512 || py >= 256)
                                continue;
                            buffer[py * 512 + px] = (index < pal.Length ? pal[index] : Color.Black).ToArgb();
                        }
                }
            }
            Imagen_NCGR.Poner(bmp, buffer);

            if (guia)
            {
                Graphics g = Graphics.FromImage(bmp);
                g.DrawLine(Pens.LightGray, 256, 0, 256, 255);
                g.DrawLine(Pens.LightGray, 0, 128, 511, 128);
                g.Dispose();
            }
            return bmp;
        }
    }

    public static class Imagen_NANR
    {
        public static NANR Leer(string file) { return Leer(File.ReadAllBytes(file)); }

        public static NANR Leer(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            NANR nanr = new NANR();
            Cabecera.Leer(br);
            long start = br.BaseStream.Position;
            br.ReadChars(4);                        // KNBA
            br.ReadUInt32();
            nanr.abnk = new ABNK();
            nanr.abnk.nBanks = br.ReadUInt16();
            br.ReadUInt16();                        // total frame count
            uint sequences = br.ReadUInt32(), frames = br.ReadUInt32(), frameData = br.ReadUInt32();
            nanr.abnk.anis = new Animation[nanr.abnk.nBanks];
            for (int i = 0; i < nanr.abnk.nBanks; i++)
            {
                br.BaseStream.Position = start + 8 + sequences + i * 16;
                Animation ani = new Animation();
                ani.nFrames = br.ReadUInt16();
                br.ReadUInt16();                    // start frame
                br.ReadUInt32();                    // frame and sequence type
                br.ReadUInt32();                    // play mode
                uint framesOffset = br.ReadUInt32();
                ani.frames = new Frame[ani.nFrames];
                for (int j = 0; j < ani.nFrames; j++)
                {
                    br.BaseStream.Position = start + 8 + frames + framesOffset + j * 8;
                    uint dataOffset = br.ReadUInt32();
                    Frame frame = new Frame();
                    frame.duration = br.ReadUInt16();
                    // Every frame data kind starts with the cell number.
                    br.BaseStream.Position = start + 8 + frameData + dataOffset;
                    frame.nCell = br.ReadUInt16();
                    ani.frames[j] = frame;
                }
                nanr.abnk.anis[i] = ani;
            }
            br.Close();
            return nanr;
        }
    }
}
