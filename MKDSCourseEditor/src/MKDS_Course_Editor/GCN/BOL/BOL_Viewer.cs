using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace MKDS_Course_Editor.GCN.BOL
{
    /// <summary>
    /// Shows the sections of GameCube course data (.bol) and their entries; a picked entry is listed
    /// word by word (offset, hex, as float and as integer). The header ("0015") holds eleven section
    /// offsets from 0x44; the checkpoint groups (their count at 0x1C) are followed by the checkpoints.
    /// </summary>
    public partial class BOL_Viewer : Form
    {
        static readonly string[] Sections = { "Enemy/item points", "Checkpoint groups", "Route groups", "Route points", "Objects", "Kart points", "Areas", "Cameras", "Respawn points", "Light parameters", "Minigame parameters" };
        static readonly int[] EntrySize = { 0x20, 0x14, 0x10, 0x20, 0x40, 0x28, 0x38, 0x48, 0x20, 0x10, 0x14 };
        byte[] d;

        public BOL_Viewer(string path)
        {
            InitializeComponent();
            d = File.ReadAllBytes(path);
            Text = "BOL - " + Path.GetFileName(path);
            for (int i = 0; i < Sections.Length; i++)
            {
                int start = (int)BigEndian.U32(d, 0x44 + i * 4), end = i + 1 < Sections.Length ? (int)BigEndian.U32(d, 0x48 + i * 4) : d.Length;
                if (i == 1)
                {
                    int groups = BigEndian.U16(d, 0x1C);
                    AddSection(Sections[i], start, start + groups * 0x14, 0x14);
                    AddSection("Checkpoints", start + groups * 0x14, end, 0x3C);
                }
                else AddSection(Sections[i], start, end, EntrySize[i]);
            }
        }

        void AddSection(string name, int start, int end, int size)
        {
            TreeNode section = treeView1.Nodes.Add(name);
            for (int o = start; o + size <= end; o += size)
                section.Nodes.Add(new TreeNode(section.Nodes.Count.ToString()) { Tag = new int[] { o, size } });
            section.Text += " (" + section.Nodes.Count + ")";
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            listView1.Items.Clear();
            int[] entry = e.Node.Tag as int[];
            if (entry == null) return;
            for (int o = 0; o + 4 <= entry[1]; o += 4)
                listView1.Items.Add(new ListViewItem(new string[] { "0x" + o.ToString("X2"), BigEndian.U32(d, entry[0] + o).ToString("X8"),
                    BigEndian.F32(d, entry[0] + o).ToString(CultureInfo.InvariantCulture), ((int)BigEndian.U32(d, entry[0] + o)).ToString() }));
        }
    }
}
