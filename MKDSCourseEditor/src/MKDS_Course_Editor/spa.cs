using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using LibNDSFormats;
using LibNDSFormats.NSBMD;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Shows a particle archive (.spa): its particles (emitter resources) and their textures. The
    /// header (" APS") gives the particle and texture counts and where the textures start (0x18);
    /// the particles follow it at 0x20. Each particle is a 0x58-byte header, its flags first and its
    /// texture number at 0x47, then the blocks its flags announce. Each texture (" TPS") has a 0x20-byte
    /// header: format, size, repeat and colour 0 in its parameters, the texel size, palette offset and size,
    /// and the block size at 0x1C.
    /// </summary>
    public partial class spa : Form
    {
        /// <summary>Sizes of the blocks after a particle's header, for flag bits 8 to 11, 16, and 24 to 29.</summary>
        static readonly int[][] Blocks = { new[] { 8, 0xC }, new[] { 9, 0xC }, new[] { 10, 8 }, new[] { 11, 0xC }, new[] { 16, 0x14 },
            new[] { 24, 8 }, new[] { 25, 8 }, new[] { 26, 0x10 }, new[] { 27, 4 }, new[] { 28, 8 }, new[] { 29, 0x10 } };
        List<int> particleTextures = new List<int>();
        List<NsbmdTexture> textures = new List<NsbmdTexture>();
        List<NsbmdPalette> palettes = new List<NsbmdPalette>();

        public spa(string path)
        {
            InitializeComponent();
            byte[] d = File.ReadAllBytes(path);
            Text = Path.GetFileName(path);
            int texOffset = (int)Utils.Read4BytesAsUInt32(d, 0x18);
            for (int i = 0, o = 0x20; i < Utils.Read2BytesAsUInt16(d, 8) && o < texOffset; i++)
            {
                uint flags = Utils.Read4BytesAsUInt32(d, o);
                particleTextures.Add(d[o + 0x47]);
                listBox1.Items.Add(i + ": texture " + d[o + 0x47] + ", flags " + flags.ToString("X8"));
                o += 0x58;
                foreach (int[] b in Blocks)
                    if ((flags >> b[0] & 1) != 0) o += b[1];
            }
            for (int i = 0, o = texOffset; i < Utils.Read2BytesAsUInt16(d, 10); i++)
            {
                uint param = Utils.Read4BytesAsUInt32(d, o + 4);
                NsbmdTexture t = new NsbmdTexture { Name = i.ToString(), Format = (int)(param & 15), Width = 8 << (int)(param >> 4 & 15), Height = 8 << (int)(param >> 8 & 15), Color0Transparent = (param >> 16 & 1) != 0 };
                int size = t.Width * t.Height * NsbmdTexture.Bpp[t.Format] / 8;
                t.Data = new byte[size];
                Array.Copy(d, o + 0x20, t.Data, 0, size);
                // The 4x4-texel format keeps its palette-index data after the texels.
                if (t.Format == 5)
                {
                    t.SpData = new byte[size / 2];
                    Array.Copy(d, o + 0x20 + size, t.SpData, 0, size / 2);
                }
                NsbmdPalette p = new NsbmdPalette { Colors = new RGBA[Utils.Read4BytesAsUInt32(d, o + 0x10) / 2] };
                for (int c = 0; c < p.Colors.Length; c++)
                    p.Colors[c] = NsbmdTexture.Bgr555(Utils.Read2BytesAsUInt16(d, o + (int)Utils.Read4BytesAsUInt32(d, o + 0xC) + c * 2));
                textures.Add(t);
                palettes.Add(p);
                listBox2.Items.Add(i + ": " + t.Width + "x" + t.Height);
                o += (int)Utils.Read4BytesAsUInt32(d, o + 0x1C);
            }
            if (listBox1.Items.Count > 0) listBox1.SelectedIndex = 0;
            else if (listBox2.Items.Count > 0) listBox2.SelectedIndex = 0;
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (particleTextures[listBox1.SelectedIndex] < listBox2.Items.Count) listBox2.SelectedIndex = particleTextures[listBox1.SelectedIndex];
        }

        private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pictureBox1.Image != null) pictureBox1.Image.Dispose();
            pictureBox1.Image = textures[listBox2.SelectedIndex].ToBitmap(palettes[listBox2.SelectedIndex]);
        }
    }
}
