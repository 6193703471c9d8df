using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor.Players;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// The ROM browser: the ROM's file tree with the main window's icons. A double-click hands the
    /// file to the main window's doAction by bare name and file ID (archives and palettes at once;
    /// graphics, screens, cells and animations with the palette, graphic and cells clicked before);
    /// a sound archive opens in its own window. Files can be extracted and imported; replace stores
    /// a file and writes the ROM back.
    /// </summary>
    public partial class nds_rom : Form
    {
        string romPath;
        byte[] rom;
        Form1 owner;
        MusicPlayer midi;
        string[] names;
        int nclr = -1, ncgr = -1, ncer = -1;

        static readonly Dictionary<string, int> Icons = new Dictionary<string, int>
        {
            { ".nsbtx", 1 }, { ".nsbmd", 2 }, { ".nsbtp", 4 }, { ".nsbta", 4 }, { ".nkm", 5 }, { ".kcl", 6 }, { ".nclr", 7 },
            { ".ncgr", 8 }, { ".nscr", 9 }, { ".ncer", 10 }, { ".nanr", 11 }, { ".narc", 12 }, { ".carc", 13 }, { ".sdat", 14 }
        };

        public nds_rom(string romPath, Form1 owner, MusicPlayer midi)
        {
            InitializeComponent();
            this.romPath = romPath;
            this.owner = owner;
            this.midi = midi;
            Text = Path.GetFileName(romPath);
            rom = File.ReadAllBytes(romPath);
            names = new string[BitConverter.ToInt32(rom, 0x4C) / 8];
            treeView1.ImageList = owner.imageList1;
            treeView1.Nodes.AddRange(ReadDirectory(BitConverter.ToInt32(rom, 0x40), 0));
        }

        /// <summary>The nodes of a folder of the file name table: folders, then files with their ID as Tag.</summary>
        TreeNode[] ReadDirectory(int fnt, int id)
        {
            List<TreeNode> nodes = new List<TreeNode>();
            int p = fnt + BitConverter.ToInt32(rom, fnt + id * 8);
            ushort file = BitConverter.ToUInt16(rom, fnt + id * 8 + 4);
            for (int len = rom[p++]; len != 0; len = rom[p++])
            {
                string name = Encoding.ASCII.GetString(rom, p, len & 0x7F);
                p += len & 0x7F;
                if (len > 0x80)
                {
                    nodes.Add(new TreeNode(name, 3, 3, ReadDirectory(fnt, BitConverter.ToUInt16(rom, p) & 0xFFF)));
                    p += 2;
                    continue;
                }
                int icon;
                Icons.TryGetValue(Path.GetExtension(name).ToLower(), out icon);
                names[file] = name;
                nodes.Add(new TreeNode(name, icon, icon) { Tag = file++ });
            }
            return nodes.ToArray();
        }

        byte[] GetFile(int id)
        {
            int entry = BitConverter.ToInt32(rom, 0x48) + id * 8, start = BitConverter.ToInt32(rom, entry);
            byte[] file = new byte[BitConverter.ToInt32(rom, entry + 4) - start];
            Array.Copy(rom, start, file, 0, file.Length);
            return file;
        }

        /// <summary>The bare name of a file.</summary>
        public string getName(short fileId)
        {
            return names[(ushort)fileId];
        }

        /// <summary>
        /// Stores new data for a file and writes the ROM back, as the ARM9 editor does: data longer
        /// than the file's old place goes to the end of the ROM; the header's CRC follows.
        /// </summary>
        public void replace(short fileId, byte[] data)
        {
            int entry = BitConverter.ToInt32(rom, 0x48) + (ushort)fileId * 8, start = BitConverter.ToInt32(rom, entry);
            start = Arm9Editor.Place(ref rom, start, BitConverter.ToInt32(rom, entry + 4) - start, data);
            Array.Copy(BitConverter.GetBytes(start), 0, rom, entry, 4);
            Array.Copy(BitConverter.GetBytes(start + data.Length), 0, rom, entry + 4, 4);
            Arm9Editor.Save(romPath, rom);
        }

        void Open(TreeNode node, bool second)
        {
            if (node == null || node.Tag == null)
                return;
            ushort id = (ushort)node.Tag;
            string name = names[id];
            byte[] file = GetFile(id);
            switch (Path.GetExtension(name).ToLower())
            {
                case ".carc":
                case ".narc":
                    if (second)
                        owner.doAction(file, name, true, id);
                    else
                        owner.doAction(file, name, id);
                    break;
                case ".nclr":
                    nclr = id;
                    owner.doAction(file, name, id);
                    break;
                case ".ncgr":
                    ncgr = id;
                    if (nclr != -1)
                        owner.doAction(file, GetFile(nclr), name, names[nclr]);
                    break;
                case ".ncer":
                    ncer = id;
                    goto case ".nscr";
                case ".nscr":
                    if (nclr != -1 && ncgr != -1)
                        owner.doAction(file, GetFile(ncgr), GetFile(nclr), name, names[ncgr], names[nclr]);
                    break;
                case ".nanr":
                    if (nclr != -1 && ncgr != -1 && ncer != -1)
                        owner.doAction(file, GetFile(ncer), GetFile(ncgr), GetFile(nclr), name, names[ncer], names[ncgr], names[nclr]);
                    break;
                case ".sdat":
                    new sdat_(file, name, midi).ShowDialog();
                    break;
            }
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            treeView1.SelectedNode = e.Node;
        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            Open(e.Node, false);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Open(treeView1.SelectedNode, false);
        }

        private void openSecondToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Open(treeView1.SelectedNode, true);
        }

        private void extractToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode == null || treeView1.SelectedNode.Tag == null)
                return;
            saveFileDialog1.FileName = treeView1.SelectedNode.Text;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName.Length > 0)
                File.WriteAllBytes(saveFileDialog1.FileName, GetFile((ushort)treeView1.SelectedNode.Tag));
        }

        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode == null || treeView1.SelectedNode.Tag == null)
                return;
            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName.Length > 0)
                replace((short)(ushort)treeView1.SelectedNode.Tag, File.ReadAllBytes(openFileDialog1.FileName));
        }
    }
}
