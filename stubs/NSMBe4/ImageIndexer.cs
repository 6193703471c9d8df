// Replacement of the NSMBe4 image indexer: colour distance and a median-cut palette for an image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace NSMBe4
{
    public static class ImageIndexer
    {
        public static float colorDifferenceWithoutAlpha(Color a, Color b)
        {
            float r = a.R - b.R, g = a.G - b.G, bl = a.B - b.B;
            return r * r + g * g + bl * bl;
        }

        /// <summary>
        /// A palette of at most maxColors entries. Index 0 is the background slot: transparent
        /// when the image has fully transparent pixels, else the colour of the top-left pixel.
        /// The other entries come from a median cut of the remaining opaque colours.
        /// </summary>
        public static Color[] createPaletteForImage(Bitmap image, int maxColors)
        {
            Bitmap b = new Bitmap(image);
            BitmapData bd = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int[] pixels = new int[b.Width * b.Height];
            for (int y = 0; y < b.Height; y++)
                System.Runtime.InteropServices.Marshal.Copy(bd.Scan0 + y * bd.Stride, pixels, y * b.Width, b.Width);
            b.UnlockBits(bd);
            b.Dispose();

            bool transparent = false;
            foreach (int p in pixels)
                if ((p >> 24 & 0xFF) == 0)
                    transparent = true;
            Color background = transparent ? Color.FromArgb(0, 255, 0, 255) : Color.FromArgb(pixels.Length > 0 ? pixels[0] : 0);

            Dictionary<int, int> counts = new Dictionary<int, int>();
            foreach (int p in pixels)
            {
                if ((p >> 24 & 0xFF) == 0)
                    continue;
                int rgb = p & 0xFFFFFF;
                if (!transparent && rgb == (background.ToArgb() & 0xFFFFFF))
                    continue;
                int c;
                counts.TryGetValue(rgb, out c);
                counts[rgb] = c + 1;
            }

            List<Color> palette = new List<Color>();
            palette.Add(background);
            List<List<KeyValuePair<int, int>>> boxes = new List<List<KeyValuePair<int, int>>>();
            if (counts.Count > 0)
                boxes.Add(new List<KeyValuePair<int, int>>(counts));
            // Split the box with the widest channel range until there are enough boxes.
            while (boxes.Count < maxColors - 1)
            {
                int best = -1, bestRange = 0, bestShift = 0;
                for (int i = 0; i < boxes.Count; i++)
                    for (int shift = 0; shift <= 16; shift += 8)
                    {
                        int min = 255, max = 0;
                        foreach (KeyValuePair<int, int> c in boxes[i])
                        {
                            int v = c.Key >> shift & 0xFF;
                            min = Math.Min(min, v);
                            max = Math.Max(max, v);
                        }
                        if (max - min > bestRange)
                        {
                            bestRange = max - min;
                            best = i;
                            bestShift = shift;
                        }
                    }
                if (best == -1)
                    break;
                List<KeyValuePair<int, int>> box = boxes[best];
                int s = bestShift;
                box.Sort((x, y) => (x.Key >> s & 0xFF).CompareTo(y.Key >> s & 0xFF));
                int total = 0, half = 0, cut = 1;
                foreach (KeyValuePair<int, int> c in box)
                    total += c.Value;
                for (int i = 0; i < box.Count - 1; i++)
                {
                    half += box[i].Value;
                    cut = i + 1;
                    if (half * 2 >= total)
                        break;
                }
                boxes[best] = box.GetRange(0, cut);
                boxes.Add(box.GetRange(cut, box.Count - cut));
            }
            foreach (List<KeyValuePair<int, int>> box in boxes)
            {
                long r = 0, g = 0, bl = 0, n = 0;
                foreach (KeyValuePair<int, int> c in box)
                {
                    r += (c.Key >> 16 & 0xFF) * (long)c.Value;
                    g += (c.Key >> 8 & 0xFF) * (long)c.Value;
                    bl += (c.Key & 0xFF) * (long)c.Value;
                    n += c.Value;
                }
                palette.Add(Color.FromArgb((int)(r / n), (int)(g / n), (int)(bl / n)));
            }
            return palette.ToArray();
        }
    }
}
