/*
 * Edits a texture pattern animation file in place. The constructor reads the file, loads the
 * textures and palettes of a companion texture or model file, and builds a tree of animations with
 * their materials. Selecting a material fills the texture and palette pickers and the frame strip,
 * where each key is drawn with the texture and palette its indices point to in the animation's
 * name lists. Edits to the selected key go through frame_Changed, which may append names to those
 * lists, lengthen the animation, re-sort the keys and rebuild the strip. The shared updating flag
 * keeps the code's own control changes from being read back as edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LibNDSFormats.NSBMD;
using LibNDSFormats.NSBTX;

namespace MKDS_Course_Editor.NSBTP
{
    /// <summary>
    /// Texture pattern animation editor: the frames of the chosen animation and material in the
    /// frame strip, each with the texture and palette it switches to, taken from the model or
    /// texture file beside the animation.
    /// </summary>
    public partial class NSBTP_Edit : Form
    {
        /// <summary>
        /// Source path, reused by the save button, so saving overwrites the file that was opened.
        /// </summary>
        string path;
        NSBTP.NSBTP_File file;
        List<NsbmdTexture> textures;
        List<NsbmdPalette> palettes;
        NSBTP.Animation anim;
        NSBTP.Material mat;
        /// <summary>
        /// Set while the code itself fills controls, so frame_Changed and
        /// numericUpDown2_ValueChanged ignore the change events this raises.
        /// </summary>
        bool updating;

        public NSBTP_Edit(string nsbtpPath, string modelOrTexPath)
        {
            InitializeComponent();
            path = nsbtpPath;
            file = NSBTP.Read(nsbtpPath);
            LoadTextures(modelOrTexPath, out textures, out palettes);
            listViewFrameControl1.HScrollbar = hScrollBar1;
            foreach (NSBTP.Animation a in file.Animations)
            {
                TreeNode n = treeView1.Nodes.Add(a.Name);
                foreach (NSBTP.Material m in a.Materials) n.Nodes.Add(m.Name).Tag = m;
                n.Tag = a;
            }
            treeView1.ExpandAll();
            // Setting SelectedNode raises AfterSelect, so the first material of the first
            // animation is shown at once. With no animations, or an empty first one, nothing is
            // selected.
            if (treeView1.Nodes.Count != 0 && treeView1.Nodes[0].Nodes.Count != 0)
                treeView1.SelectedNode = treeView1.Nodes[0].Nodes[0];
        }

        /// <summary>
        /// Textures and palettes of a .nsbtx, or those a .nsbmd carries, and the materials with
        /// their textures (for a .nsbtx, one per texture).
        /// </summary>
        internal static List<NsbmdMaterial> LoadTextures(string path, out List<NsbmdTexture> textures, out List<NsbmdPalette> palettes)
        {
            using (FileStream s = File.OpenRead(path))
            {
                // Any extension other than .nsbtx, compared without regard to case, is read as a
                // model, and the materials of all its models are joined in model order.
                if (Path.GetExtension(path).ToLower() == ".nsbtx")
                    return NsbtxLoader.LoadNsbtx(s, out textures, out palettes);
                Nsbmd m = NsbmdLoader.LoadNsbmd(s);
                m.MatchTextures();
                textures = m.Textures;
                palettes = m.Palettes;
                List<NsbmdMaterial> materials = new List<NsbmdMaterial>();
                foreach (NsbmdModel model in m.models) materials.AddRange(model.Materials);
                return materials;
            }
        }

        /// <summary>The named texture in the named palette; null when the file lacks the texture.</summary>
        internal static Bitmap Image(List<NsbmdTexture> textures, List<NsbmdPalette> palettes, string texture, string palette)
        {
            NsbmdTexture t = textures.Find(x => x.Name == texture);
            // The first texture with a matching name is used, and a palette name that matches
            // nothing passes null to ToBitmap.
            return t == null ? null : t.ToBitmap(palettes.Find(x => x.Name == palette));
        }

        Bitmap Image(NSBTP.Key k)
        {
            // Key indices past the end of the animation's name lists are not used as indices, so a
            // key with a stale index still draws instead of throwing.
            return Image(textures, palettes, k.Texture < anim.Textures.Count ? anim.Textures[k.Texture] : "", k.Palette < anim.Palettes.Count ? anim.Palettes[k.Palette] : "");
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            mat = e.Node.Tag as NSBTP.Material;
            // An animation node has no Material tag, so selecting it leaves mat null and the strip
            // unchanged.
            if (mat == null) return;
            anim = (NSBTP.Animation)e.Node.Parent.Tag;
            updating = true;
            comboBox1.Items.Clear();
            comboBox2.Items.Clear();
            // The file's textures and palettes, plus names the animation lists that it lacks.
            foreach (NsbmdTexture t in textures) comboBox1.Items.Add(t.Name);
            foreach (string t in anim.Textures) if (!comboBox1.Items.Contains(t)) comboBox1.Items.Add(t);
            foreach (NsbmdPalette p in palettes) comboBox2.Items.Add(p.Name);
            foreach (string p in anim.Palettes) if (!comboBox2.Items.Contains(p)) comboBox2.Items.Add(p);
            numericUpDown2.Value = anim.Frames;
            updating = false;
            FillFrames(0);
        }

        void FillFrames(int selected)
        {
            listViewFrameControl1.Items.Clear();
            imageList1.Images.Clear();
            for (int i = 0; i < mat.Keys.Count; i++)
            {
                Bitmap b = Image(mat.Keys[i]);
                // A key whose texture is missing gets a 1x1 bitmap, so image indices stay equal to
                // key indices.
                imageList1.Images.Add(b ?? new Bitmap(1, 1));
                listViewFrameControl1.Items.Add(new ListViewFrameItem { Text = mat.Keys[i].Frame.ToString(), ImageIndex = i });
            }
            // Scroll range example: 10 keys in a control 400 wide give 690 - 400 + 69 = 359. The
            // range is 0 when all the keys fit.
            hScrollBar1.Maximum = Math.Max(0, mat.Keys.Count * 69 - listViewFrameControl1.Width + 69);
            // An index out of range, as after deleting the only key, leaves nothing selected, and
            // ShowFrame then disables the editing panel and the delete button.
            if (selected < mat.Keys.Count) listViewFrameControl1.SelectedIndices.Add(selected);
            ShowFrame();
        }

        void ShowFrame()
        {
            bool any = mat != null && listViewFrameControl1.SelectedIndices.Count != 0;
            panel1.Enabled = any;
            toolStripButton3.Enabled = any;
            if (!any) { pictureBox1.Image = null; return; }
            NSBTP.Key k = mat.Keys[listViewFrameControl1.SelectedIndices[0]];
            updating = true;
            numericUpDown1.Value = k.Frame;
            // A key index outside the lists clears the combo selection.
            comboBox1.SelectedItem = k.Texture < anim.Textures.Count ? anim.Textures[k.Texture] : null;
            comboBox2.SelectedItem = k.Palette < anim.Palettes.Count ? anim.Palettes[k.Palette] : null;
            updating = false;
            pictureBox1.Image = Image(k);
        }

        private void listViewFrameControl1_idexChange(object sender, EventArgs e)
        {
            ShowFrame();
        }

        private void frame_Changed(object sender, EventArgs e)
        {
            if (updating || listViewFrameControl1.SelectedIndices.Count == 0) return;
            int i = listViewFrameControl1.SelectedIndices[0];
            NSBTP.Key k = mat.Keys[i];
            k.Frame = (int)numericUpDown1.Value;
            // A null combo selection keeps the key's old index.
            k.Texture = Index(anim.Textures, comboBox1.SelectedItem as string, k.Texture);
            k.Palette = Index(anim.Palettes, comboBox2.SelectedItem as string, k.Palette);
            // Moving a key past the end lengthens the animation to frame + 1. For example, a key
            // set to frame 30 in a 25-frame animation makes it 31 frames long.
            if (k.Frame >= anim.Frames) numericUpDown2.Value = anim.Frames = k.Frame + 1;
            // Keys stay in frame order.
            mat.Keys.Sort((a, b) => a.Frame.CompareTo(b.Frame));
            // The edited key is reselected at its sorted position. With keys at 0, 10 and 20,
            // moving the middle key to 25 gives 0, 20, 25, and index 2 is selected.
            FillFrames(mat.Keys.IndexOf(k));
        }

        static int Index(List<string> names, string name, int old)
        {
            if (name == null) return old;
            // A picked name that the animation doesn't list yet is appended. With [a, b] and c
            // picked, this returns 2.
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }

        private void numericUpDown2_ValueChanged(object sender, EventArgs e)
        {
            if (!updating && anim != null) anim.Frames = (int)numericUpDown2.Value;
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            NSBTP.Write(file, path);
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (mat == null) return;
            // A new frame repeats the last one, one frame later.
            NSBTP.Key last = mat.Keys.Count == 0 ? new NSBTP.Key { Frame = -1 } : mat.Keys[mat.Keys.Count - 1];
            mat.Keys.Add(new NSBTP.Key { Frame = last.Frame + 1, Texture = last.Texture, Palette = last.Palette });
            // Lengthens the animation to cover the new key. With the last key at 19 in a 20-frame
            // animation, the new key goes at 20 and the length becomes 21.
            if (last.Frame + 1 >= anim.Frames) numericUpDown2.Value = anim.Frames = last.Frame + 2;
            FillFrames(mat.Keys.Count - 1);
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            if (listViewFrameControl1.SelectedIndices.Count == 0) return;
            int i = listViewFrameControl1.SelectedIndices[0];
            mat.Keys.RemoveAt(i);
            // Selects the key before the deleted one, or the first key when the first was deleted.
            FillFrames(Math.Max(0, i - 1));
        }
    }
}
