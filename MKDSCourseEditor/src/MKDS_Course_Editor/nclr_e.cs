using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Palette editor: the colours sit in an nclr_viewer grid, where they can be added, removed,
    /// reordered by drag and drop and changed, then saved as an NCLR.
    /// </summary>
    public partial class nclr_e : Form
    {
        public enum ColorFormat
        {
            BGR555
        }

        /// <summary>The format encodeColor is asked for.</summary>
        public readonly ColorFormat BGR555 = ColorFormat.BGR555;

        private uint unknown1;
        private nclr_viewer.ColorPanel selected;

        /// <summary>Only the colour encoder and the writer are used through this one.</summary>
        public nclr_e()
        {
        }

        public nclr_e(Color[] colors, bool is8bpp, uint unknown1)
        {
            InitializeComponent();
            this.unknown1 = unknown1;
            // Each swatch takes the ColorClicked handlers held when it is made, so the handler goes on first.
            nlcr_viewer1.ColorClicked += new MouseEventHandler(nlcr_viewer1_ColorClicked);
            nlcr_viewer1.bpp8 = is8bpp;
            toolStripButton4.Checked = is8bpp;
            nlcr_viewer1.Colors = new List<Color>(colors);
        }

        /// <summary>
        /// ARGB to a 15-bit colour word: red in bits 0-4, green 5-9, blue 10-14, each the top 5
        /// bits of the 8-bit channel.
        /// </summary>
        public int encodeColor(int argb, ColorFormat format)
        {
            return ToBGR555(Color.FromArgb(argb));
        }

        public static int ToBGR555(Color c)
        {
            return (c.R >> 3) | (c.G >> 3) << 5 | (c.B >> 3) << 10;
        }

        /// <summary>
        /// Writes an NCLR holding the colours as one PLTT section (16 colours a palette at 4 bpp,
        /// 256 at 8 bpp), with unknown1 after the depth.
        /// </summary>
        public void Write(string file, Color[] colors, bool is8bpp)
        {
            BinaryWriter bw = new BinaryWriter(File.Create(file));
            Tinke.Cabecera.Escribir(bw, "RLCN", (uint)(0x18 + colors.Length * 2));
            bw.Write(Encoding.ASCII.GetBytes("TTLP"));
            bw.Write((uint)(0x18 + colors.Length * 2));
            bw.Write(is8bpp ? 4u : 3u);
            bw.Write(unknown1);
            bw.Write((uint)(colors.Length * 2));
            bw.Write(0x10u);
            foreach (Color c in colors)
                bw.Write((ushort)encodeColor(c.ToArgb(), BGR555));
            bw.Close();
        }

        private void nlcr_viewer1_ColorClicked(object sender, MouseEventArgs e)
        {
            selected = (nclr_viewer.ColorPanel)sender;
            toolStripLabel1.Text = "#" + nlcr_viewer1.Controls.IndexOf(selected) + ": " + selected.PanelColor.R + ", " + selected.PanelColor.G + ", " + selected.PanelColor.B;
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            nlcr_viewer1.addColor();
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (nlcr_viewer1.Controls.Count > 0)
                nlcr_viewer1.removeColor();
            selected = null;
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            // A swatch the grid has since rebuilt away is no longer selected.
            if (selected == null || selected.Parent == null)
                return;
            colorDialog1.Color = selected.PanelColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                selected.PanelColor = colorDialog1.Color;
                selected.BackColor = colorDialog1.Color;
                // Kept in the palette too, which the grid is rebuilt from on a resize.
                nlcr_viewer1.Colors[nlcr_viewer1.Controls.IndexOf(selected)] = colorDialog1.Color;
            }
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            // The grid keeps the order the swatches now have.
            List<Color> colors = new List<Color>(nlcr_viewer1.getPallete());
            nlcr_viewer1.bpp8 = toolStripButton4.Checked;
            nlcr_viewer1.Colors = colors;
        }

        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName.Length > 0)
                Write(saveFileDialog1.FileName, nlcr_viewer1.getPallete(), nlcr_viewer1.bpp8);
        }
    }
}
