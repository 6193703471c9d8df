using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LibNDSFormats.NSBMD;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Texture SRT animation editor: per material, the scale, rotation and translation of its
    /// texture at every frame, shown over the material's texture from the model or texture file.
    /// </summary>
    public partial class NSBTA_editor : Form
    {
        string path;
        NSBTA.NSBTA.NSBTA_File file;
        List<NsbmdMaterial> materials;
        Bitmap texture;
        bool updating;

        public NSBTA_editor(string nsbtaPath, string texOrModelPath)
        {
            InitializeComponent();
            path = nsbtaPath;
            file = NSBTA.NSBTA.Read(nsbtaPath);
            List<NsbmdTexture> textures;
            List<NsbmdPalette> palettes;
            materials = NSBTP.NSBTP_Edit.LoadTextures(texOrModelPath, out textures, out palettes);
            listBox1.Items.AddRange(file.MAT.names);
            if (listBox1.Items.Count != 0) listBox1.SelectedIndex = 0;
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            int m = listBox1.SelectedIndex;
            NsbmdMaterial mat = materials.Find(x => x.Name == file.MAT.names[m] && x.Texture != null);
            texture = mat == null ? null : mat.Texture.ToBitmap(mat.Palette);
            listView1.Items.Clear();
            for (int i = 0; i < file.MAT.frames; i++)
                listView1.Items.Add(new ListViewItem(new string[] { i.ToString(), "", "", "", "", "" }));
            for (int i = 0; i < file.MAT.frames; i++) ShowRow(i);
            if (listView1.Items.Count != 0) listView1.Items[0].Selected = true;
            pictureBox1.Invalidate();
        }

        float[][] Tracks()
        {
            int m = listBox1.SelectedIndex;
            return new float[][] { file.MAT.scaleS[m], file.MAT.scaleT[m], file.MAT.rotate[m], file.MAT.transS[m], file.MAT.transT[m] };
        }

        void ShowRow(int frame)
        {
            float[][] t = Tracks();
            for (int c = 0; c < 5; c++)
                listView1.Items[frame].SubItems[c + 1].Text = (c == 2 ? t[c][frame] * 180 / Math.PI : t[c][frame]).ToString("0.###");
        }

        int Frame()
        {
            return listView1.SelectedIndices.Count == 0 ? -1 : listView1.SelectedIndices[0];
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            int f = Frame();
            panel1.Enabled = f >= 0;
            if (f < 0) return;
            float[][] t = Tracks();
            updating = true;
            NumericUpDown[] n = { numericUpDown1, numericUpDown2, numericUpDown3, numericUpDown4, numericUpDown5 };
            for (int c = 0; c < 5; c++) n[c].Value = (decimal)(c == 2 ? t[c][f] * 180 / Math.PI : t[c][f]);
            updating = false;
            pictureBox1.Invalidate();
        }

        private void value_Changed(object sender, EventArgs e)
        {
            int f = Frame();
            if (updating || f < 0) return;
            float[][] t = Tracks();
            NumericUpDown[] n = { numericUpDown1, numericUpDown2, numericUpDown3, numericUpDown4, numericUpDown5 };
            for (int c = 0; c < 5; c++) t[c][f] = (float)n[c].Value * (c == 2 ? (float)Math.PI / 180 : 1);
            ShowRow(f);
            pictureBox1.Invalidate();
        }

        /// <summary>
        /// Draws the texture tiled as the animated texture matrix maps it onto the square in the
        /// middle, which stands for one repeat of the surface.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            int f = Frame();
            if (texture == null || f < 0) return;
            float[][] t = Tracks();
            if (t[0][f] == 0 || t[1][f] == 0) return;
            float size = Math.Min(pictureBox1.Width, pictureBox1.Height) / 2f;
            RectangleF square = new RectangleF((pictureBox1.Width - size) / 2, (pictureBox1.Height - size) / 2, size, size);
            using (TextureBrush b = new TextureBrush(texture, WrapMode.Tile))
            {
                Matrix m = new Matrix();
                m.Translate(square.X, square.Y);
                m.Scale(size / texture.Width, size / texture.Height);
                m.Scale(1 / t[0][f], 1 / t[1][f]);
                m.Rotate(-t[2][f] * 180 / (float)Math.PI);
                m.Translate(-t[3][f] * texture.Width, -t[4][f] * texture.Height);
                b.Transform = m;
                e.Graphics.FillRectangle(b, pictureBox1.ClientRectangle);
            }
            e.Graphics.DrawRectangle(Pens.Black, square.X, square.Y, square.Width, square.Height);
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            NSBTA.NSBTA.Write(file, path);
        }
    }
}
