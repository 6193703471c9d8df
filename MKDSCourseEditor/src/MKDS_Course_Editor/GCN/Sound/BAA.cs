/*
 * Reads a sound archive's contained files once, through BAAD.ReadBAA, when the form opens and
 * lists each one's index, type and byte length. The toolbar button writes every file into a folder
 * the user picks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MKDS_Course_Editor.GCN.Sound
{
    /// <summary>Lists the files of a sound archive and saves them.</summary>
    public partial class BAA : Form
    {
        /// <summary>
        /// Kept for saving; list row i shows files[i].
        /// </summary>
        List<BAAD.BaaContentFile> files;
        string name;

        public BAA(string path)
        {
            InitializeComponent();
            name = Path.GetFileNameWithoutExtension(path);
            Text = "BAA - " + Path.GetFileName(path);
            files = BAAD.ReadBAA(path);
            for (int i = 0; i < files.Count; i++)
                listView1.Items.Add(new ListViewItem(new string[] { i.ToString(), files[i].Filetype.ToString(), files[i].Content.Length.ToString() }));
        }

        /// <summary>Saves each file as name_index.type in the chosen folder.</summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // A cancelled dialog or empty path saves nothing.
            if (folderBrowserDialog1.ShowDialog() != DialogResult.OK || folderBrowserDialog1.SelectedPath.Length == 0) return;
            // File.WriteAllBytes overwrites any existing file with the same name.
            for (int i = 0; i < files.Count; i++)
                File.WriteAllBytes(Path.Combine(folderBrowserDialog1.SelectedPath, name + "_" + i + "." + files[i].Filetype), files[i].Content);
        }
    }
}
