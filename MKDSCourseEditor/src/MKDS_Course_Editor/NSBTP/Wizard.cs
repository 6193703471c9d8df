/*
 * Builds a new texture pattern animation file from a texture or model file. Loading fills the
 * material, texture and palette pickers through NSBTP_Edit.LoadTextures and enables saving. The
 * preview shows the highlighted texture in the chosen palette, and both the list and the palette
 * picker refresh it. Saving writes one animation with one material whose keys switch through the
 * checked textures at a fixed step, then closes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LibNDSFormats.NSBMD;

namespace MKDS_Course_Editor.NSBTP
{
    /// <summary>
    /// Makes a texture pattern animation: the checked textures of a texture or model file, in
    /// list order, each shown for the same number of frames on one material.
    /// </summary>
    public partial class Wizard : Form
    {
        List<NsbmdTexture> textures = new List<NsbmdTexture>();
        List<NsbmdPalette> palettes = new List<NsbmdPalette>();

        public Wizard()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
                LoadTextures(openFileDialog1.FileName);
        }

        public void LoadTextures(string path)
        {
            List<NsbmdMaterial> materials = NSBTP_Edit.LoadTextures(path, out textures, out palettes);
            comboBox1.Items.Clear();
            checkedListBox1.Items.Clear();
            comboBox2.Items.Clear();
            foreach (NsbmdMaterial m in materials) comboBox1.Items.Add(m.Name);
            foreach (NsbmdTexture t in textures) checkedListBox1.Items.Add(t.Name);
            foreach (NsbmdPalette p in palettes) comboBox2.Items.Add(p.Name);
            if (comboBox1.Items.Count != 0) comboBox1.SelectedIndex = 0;
            if (comboBox2.Items.Count != 0) comboBox2.SelectedIndex = 0;
            button2.Enabled = true;
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also handles the palette combo's change, so the preview follows both pickers. The
            // highlighted item is shown whether or not it is checked.
            pictureBox1.Image = NSBTP_Edit.Image(textures, palettes, checkedListBox1.SelectedItem as string, comboBox2.SelectedItem as string);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (checkedListBox1.CheckedItems.Count == 0)
            {
                MessageBox.Show("Check the textures to animate.");
                return;
            }
            if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName.Length > 0)
                Save(saveFileDialog1.FileName);
        }

        public void Save(string path)
        {
            int step = (int)numericUpDown1.Value;
            // The length is one step per checked texture, so 3 textures at 10 frames each give 30
            // frames.
            NSBTP.Animation a = new NSBTP.Animation { Name = textBox1.Text, Frames = checkedListBox1.CheckedItems.Count * step };
            // Only one palette name is stored, and the keys below set no palette index.
            if (comboBox2.SelectedItem != null) a.Palettes.Add((string)comboBox2.SelectedItem);
            // Uses the combo's text, so a typed name serves as the material name as well as a
            // listed one.
            NSBTP.Material m = new NSBTP.Material { Name = comboBox1.Text };
            foreach (string t in checkedListBox1.CheckedItems)
            {
                // The frame and texture index are taken before the name is added, so the keys fall
                // at frames 0, 10 and 20 with indices 0, 1 and 2.
                m.Keys.Add(new NSBTP.Key { Frame = a.Textures.Count * step, Texture = a.Textures.Count });
                a.Textures.Add(t);
            }
            a.Materials.Add(m);
            NSBTP.NSBTP_File f = new NSBTP.NSBTP_File();
            f.Animations.Add(a);
            NSBTP.Write(f, path);
            Close();
        }
    }
}
