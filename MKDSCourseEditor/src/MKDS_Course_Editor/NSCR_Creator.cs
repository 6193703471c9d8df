/*
 * Quantises a bitmap to a 256-colour palette, cuts it into 8x8 tiles row by row, and stores each
 * distinct tile once. For every map cell it records a tile index plus flip bits. A dictionary
 * keyed by the Base64 text of a tile's 64 palette indices finds repeats, including the four
 * flipped forms of every stored tile. The palette, tile list and map are then written, in that
 * order, through the NCLR encoder, the NCGR writer and a hand-built NSCR block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using NSMBe4;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Turns a picture into a background: a 256-colour palette (NCLR), the distinct 8x8 tiles at
    /// 8 bpp (NCGR) and the screen map placing them (NSCR). Tiles that repeat, also flipped, are
    /// stored once.
    /// </summary>
    public static class NSCR_Creator
    {
        /// <summary>
        /// Writes the three files; with writePal also the palette as raw BGR555 words. Colour 0 is
        /// the background (see ImageIndexer). The map addresses at most 1024 distinct tiles.
        /// </summary>
        public static void Generate(Bitmap image, string nclr, string ncgr, string nscr, bool writePal, string pal)
        {
            Color[] palette = ImageIndexer.createPaletteForImage(image, 256);
            // Sizes are rounded up to whole tiles: a 100 px wide image gives (100+7)/8 = 13
            // columns, and the last column covers pixels 96 to 103.
            int width = (image.Width + 7) / 8, height = (image.Height + 7) / 8;

            List<byte[]> tiles = new List<byte[]>();
            Dictionary<string, ushort> known = new Dictionary<string, ushort>();
            ushort[] map = new ushort[width * height];
            for (int ty = 0; ty < height; ty++)
                for (int tx = 0; tx < width; tx++)
                {
                    // Pixels past the image edge are skipped and keep index 0, the background
                    // colour, because a new array is zero-filled.
                    byte[] tile = new byte[64];
                    for (int p = 0; p < 64; p++)
                    {
                        // p walks the tile row by row: p = 13 is column 5 of row 1.
                        int x = tx * 8 + p % 8, y = ty * 8 + p / 8;
                        if (x < image.Width && y < image.Height)
                            tile[p] = (byte)TEXS_.getClosestColor(image.GetPixel(x, y), palette);
                    }
                    ushort entry;
                    // The Base64 string gives the tile a key that compares by content; a byte[]
                    // key would compare by reference.
                    if (!known.TryGetValue(Convert.ToBase64String(tile), out entry))
                    {
                        // The new tile's index is the count before adding, so the first tile is 0.
                        entry = (ushort)tiles.Count;
                        // The flipped keys are stored counting down to f = 0. For a symmetric
                        // tile, whose flipped forms equal the original, the plain key therefore
                        // ends up mapped to the entry with no flip bits.
                        tiles.Add(tile);
                        // The same tile flipped: bit 10 horizontal, bit 11 vertical.
                        for (int f = 3; f >= 0; f--)
                            known[Convert.ToBase64String(Flip(tile, (f & 1) != 0, (f & 2) != 0))] = (ushort)(entry | f << 10);
                    }
                    // The map is row-major, one 16-bit entry per cell: tile index in the low bits,
                    // flips in bits 10 and 11.
                    map[ty * width + tx] = entry;
                }

            nclr_e encoder = new nclr_e();
            encoder.Write(nclr, palette, true);
            if (writePal)
            {
                List<byte> raw = new List<byte>();
                foreach (Color c in palette)
                    raw.AddRange(BitConverter.GetBytes((ushort)encoder.encodeColor(c.ToArgb(), encoder.BGR555)));
                File.WriteAllBytes(pal, raw.ToArray());
            }

            PluginInterface.NCGR graphic = new PluginInterface.NCGR();
            graphic.rahc = new PluginInterface.RAHC();
            graphic.rahc.depth = System.Windows.Forms.ColorDepth.Depth8Bit;
            // The tile sheet is at most 32 tiles wide. For example, 70 tiles give nTilesX 32 and
            // nTilesY (70+31)/32 = 3.
            graphic.rahc.nTilesX = (ushort)Math.Min(tiles.Count, 32);
            graphic.rahc.nTilesY = (ushort)((tiles.Count + 31) / 32);
            graphic.rahc.tileData = new PluginInterface.Tiles();
            graphic.rahc.tileData.tiles = tiles.ToArray();
            // One zero byte per tile, so every tile refers to palette 0.
            graphic.rahc.tileData.nPaleta = new byte[tiles.Count];
            File.WriteAllBytes(ncgr, Tinke.Imagen_NCGR.Write(graphic));

            BinaryWriter bw = new BinaryWriter(File.Create(nscr));
            // The size is the 0x14-byte block header plus 2 bytes per map entry: 13x10 tiles give
            // 130 entries, 260 bytes of data, 0x14 + 260 = 280.
            Tinke.Cabecera.Escribir(bw, "RCSN", (uint)(0x14 + map.Length * 2));
            bw.Write(Encoding.ASCII.GetBytes("NRCS"));
            bw.Write((uint)(0x14 + map.Length * 2));
            // Width and height are written in pixels of whole tiles, so the 100 px example gives
            // 104.
            bw.Write((ushort)(width * 8));
            bw.Write((ushort)(height * 8));
            bw.Write(0u);
            bw.Write((uint)(map.Length * 2));
            foreach (ushort entry in map)
                bw.Write(entry);
            bw.Close();
        }

        /// <summary>
        /// Each destination pixel reads the mirrored source pixel. With both flips, p = 9 (row 1,
        /// column 1) reads index 6*8+6 = 54.
        /// </summary>
        static byte[] Flip(byte[] tile, bool x, bool y)
        {
            byte[] result = new byte[64];
            for (int p = 0; p < 64; p++)
                result[p] = tile[(y ? 7 - p / 8 : p / 8) * 8 + (x ? 7 - p % 8 : p % 8)];
            return result;
        }
    }
}
