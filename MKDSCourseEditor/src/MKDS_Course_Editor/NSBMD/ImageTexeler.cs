using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using NSMBe4;

namespace MKDS_Course_Editor.NSBMD
{
    /// <summary>
    /// Encodes a picture as a 4x4-texel compressed texture: each 4x4 block gets 2-bit indices
    /// (texdata, one 32-bit word a block) into a few palette colours picked by one 16-bit word
    /// (f5data: palette offset in pairs of colours in bits 0-13, mode in bits 14-15). Blocks with
    /// transparent pixels use mode 0 (three colours, index 3 transparent), the others mode 2
    /// (four colours); no block is interpolated.
    /// Identical block palettes are shared; once the palette is full, blocks reuse the closest
    /// palette already there, of either mode.
    /// </summary>
    public class ImageTexeler
    {
        public byte[] texdata;
        public byte[] f5data;
        public Color[] finalPalette;

        public ImageTexeler(Bitmap image, int paletteMaxSize, ref BackgroundWorker worker, bool interpolate)
        {
            int bw = image.Width / 4, bh = image.Height / 4;
            texdata = new byte[bw * bh * 4];
            f5data = new byte[bw * bh * 2];
            List<Color> palette = new List<Color>();
            Dictionary<string, int> known = new Dictionary<string, int>();

            for (int by = 0; by < bh; by++)
            {
                if (worker.CancellationPending)
                    return;
                worker.ReportProgress(10 + 90 * by / bh, "Block row " + (by + 1) + " of " + bh);
                for (int bx = 0; bx < bw; bx++)
                {
                    Bitmap block = image.Clone(new Rectangle(bx * 4, by * 4, 4, 4), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    bool transparent = false;
                    for (int i = 0; i < 16; i++)
                        if (block.GetPixel(i % 4, i / 4).A < 128)
                            transparent = true;

                    // The block without its transparent pixels has no transparent slot 0.
                    int mode = transparent ? 0 : 2;
                    Color[] colors = new Color[transparent ? 3 : 4];
                    Color[] found = ImageIndexer.createPaletteForImage(Opaque(block), colors.Length);
                    for (int i = 0; i < colors.Length; i++)
                        colors[i] = found[Math.Min(i, found.Length - 1)];

                    // Colours as the hardware keeps them, so equal palettes share an entry.
                    for (int i = 0; i < colors.Length; i++)
                        colors[i] = Color.FromArgb(colors[i].R & 0xF8, colors[i].G & 0xF8, colors[i].B & 0xF8);
                    string key = mode + ":" + string.Join(",", Array.ConvertAll(colors, c => c.ToArgb().ToString()));
                    int offset;
                    if (!known.TryGetValue(key, out offset))
                    {
                        if (palette.Count + 4 <= paletteMaxSize)
                        {
                            offset = palette.Count / 2;
                            for (int i = 0; i < 4; i++)
                                palette.Add(i < colors.Length ? colors[i] : Color.Black);
                            known[key] = offset;
                        }
                        else
                            offset = Closest(known, palette, colors, out colors);
                    }

                    uint word = 0;
                    for (int i = 0; i < 16; i++)
                    {
                        Color c = block.GetPixel(i % 4, i / 4);
                        int index = 3;
                        if (!(transparent && c.A < 128))
                        {
                            float best = float.MaxValue;
                            for (int j = 0; j < colors.Length; j++)
                            {
                                float d = ImageIndexer.colorDifferenceWithoutAlpha(colors[j], c);
                                if (d < best)
                                {
                                    best = d;
                                    index = j;
                                }
                            }
                        }
                        word |= (uint)index << (i * 2);
                    }
                    block.Dispose();
                    int n = by * bw + bx;
                    BitConverter.GetBytes(word).CopyTo(texdata, n * 4);
                    BitConverter.GetBytes((ushort)(offset | mode << 14)).CopyTo(f5data, n * 2);
                }
            }
            finalPalette = palette.ToArray();
        }

        /// <summary>The block with its transparent pixels left out.</summary>
        static Bitmap Opaque(Bitmap block)
        {
            List<Color> colors = new List<Color>();
            for (int i = 0; i < 16; i++)
                if (block.GetPixel(i % 4, i / 4).A >= 128)
                    colors.Add(block.GetPixel(i % 4, i / 4));
            Bitmap b = new Bitmap(Math.Max(1, colors.Count), 1);
            for (int i = 0; i < colors.Count; i++)
                b.SetPixel(i, 0, Color.FromArgb(255, colors[i]));
            return b;
        }

        /// <summary>
        /// The stored block palette nearest to the wanted colours. A palette stored for the other
        /// mode serves as well: a block reads as many of its colours as it wants.
        /// </summary>
        static int Closest(Dictionary<string, int> known, List<Color> palette, Color[] wanted, out Color[] used)
        {
            int bestOffset = 0;
            float best = float.MaxValue;
            used = wanted;
            foreach (KeyValuePair<string, int> k in known)
            {
                Color[] have = palette.GetRange(k.Value * 2, wanted.Length).ToArray();
                float d = 0;
                for (int i = 0; i < wanted.Length; i++)
                    d += ImageIndexer.colorDifferenceWithoutAlpha(wanted[i], have[i]);
                if (d < best)
                {
                    best = d;
                    bestOffset = k.Value;
                    used = have;
                }
            }
            return bestOffset;
        }
    }
}
