/*
 * Shows the textures of a texture or model file read through NSBTP_Edit.LoadTextures, with one
 * list for textures and one for palettes. Picking a texture selects the palette of the first
 * material that names it. A change in either list redraws the picture and a line giving size and
 * format. hasNsbtp only adds a note to that line.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LibNDSFormats.NSBMD;

namespace MKDS_Course_Editor.NSBTX
{
    /// <summary>
    /// Texture viewer for a .nsbtx, or for the textures inside a .nsbmd: lists the textures and
    /// palettes and shows the picked texture with the picked palette. Picking a texture also picks
    /// the palette its material uses.
    /// </summary>
    public partial class nsbtx_ : Form
    {
        List<NsbmdTexture> textures;
        List<NsbmdPalette> palettes;
        List<NsbmdMaterial> materials;
        bool hasNsbtp;

        public nsbtx_(string path, bool hasNsbtp)
        {
            InitializeComponent();
            this.hasNsbtp = hasNsbtp;
            Text = Path.GetFileName(path);
            materials = NSBTP.NSBTP_Edit.LoadTextures(path, out textures, out palettes);
            foreach (NsbmdTexture t in textures) listBox1.Items.Add(t.Name);
            foreach (NsbmdPalette p in palettes) listBox2.Items.Add(p.Name);
            // Raises listBox1_SelectedIndexChanged, so the first texture is shown on opening.
            if (listBox1.Items.Count > 0) listBox1.SelectedIndex = 0;
        }

        private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            NsbmdTexture t = textures[listBox1.SelectedIndex];
            NsbmdMaterial m = materials.Find(x => x.TexName == t.Name);
            int p = m == null ? -1 : palettes.FindIndex(x => x.Name == m.PalName);
            // Changing the palette selection raises listBox2's handler, which draws. The branches
            // below make sure the texture is drawn once in each case, defaulting to the first
            // palette when none is picked.
            if (p >= 0 && p != listBox2.SelectedIndex) listBox2.SelectedIndex = p;
            else if (listBox2.SelectedIndex < 0 && palettes.Count > 0) listBox2.SelectedIndex = 0;
            else ShowTexture();
        }

        private void listBox2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ShowTexture();
        }

        void ShowTexture()
        {
            if (listBox1.SelectedIndex < 0) return;
            NsbmdTexture t = textures[listBox1.SelectedIndex];
            NsbmdPalette p = listBox2.SelectedIndex < 0 ? null : palettes[listBox2.SelectedIndex];
            // The previous bitmap is disposed before it is replaced, since each pick makes a new
            // one.
            if (pictureBox1.Image != null) pictureBox1.Image.Dispose();
            pictureBox1.Image = t.ToBitmap(p);
            string[] formats = { "", "A3I5", "4 colours", "16 colours", "256 colours", "4x4 texels", "A5I3", "direct colour" };
            // Format indexes the names table, so a 64x32 texture of format 3 reads "64x32, 16
            // colours".
            label1.Text = t.Width + "x" + t.Height + ", " + formats[t.Format] + (t.Color0Transparent ? ", colour 0 transparent" : "") + (hasNsbtp ? ", pattern animation" : "");
        }
    }
}
