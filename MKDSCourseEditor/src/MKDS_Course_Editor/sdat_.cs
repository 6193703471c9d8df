/*
 * Builds a tree of the SDAT's sequences, sequence archives, banks, wave archives and streams from
 * the block offsets at 0x10 (SYMB), 0x18 (INFO) and 0x20 (FAT), tagging each leaf with an Entry.
 * Selecting a node fills the list with that entry's file ID, size and INFO fields. Play loads a
 * plain or archived sequence into the MusicPlayer passed in. Open writes the FAT file to the temp
 * folder for a viewer. That player is also handed to any sseq viewer opened here and is stopped
 * when the form closes.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor.Players;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Browses an SDAT: the entries of its INFO records (named from SYMB where it has one), with
    /// the files of the FAT they point at. Sequences play through the MusicPlayer; sequences,
    /// wave archives and streams open in their viewers.
    /// </summary>
    public partial class sdat_ : Form
    {
        /// <summary>
        /// Indexed by INFO/SYMB record number, so only indices 0, 1, 2, 3 and 7 are used below;
        /// Players (4), Groups (5) and Players 2 (6) are never listed.
        /// </summary>
        static readonly string[] Records = { "Sequences", "Sequence Archives", "Banks", "Wave Archives", "Players", "Groups", "Players 2", "Streams" };
        static readonly string[] Prefixes = { "SSEQ_", "SSAR_", "SBNK_", "SWAR_", "PLAYER_", "GROUP_", "PLAYER2_", "STRM_" };
        /// <summary>
        /// Empty for records that have no FAT file; Open only uses the entries for 0, 3 and 7.
        /// </summary>
        static readonly string[] Extensions = { ".sseq", ".ssar", ".sbnk", ".swar", "", "", "", ".strm" };

        /// <summary>
        /// Tag of each tree leaf. Info is the absolute offset of the entry's INFO data. Archive is
        /// set for sequence archives and shared by their children. Sequence is -1 except on a child
        /// node, where it is the sequence's index in that archive.
        /// </summary>
        class Entry
        {
            /// <summary>
            /// Child sequence nodes leave Info at 0; every handler checks Sequence first, so it is
            /// not read for them.
            /// </summary>
            public int Record, Index, Info, FileId;
            public ssar.SSAR_File Archive;
            public int Sequence = -1;
        }

        byte[] sdat;
        MusicPlayer player;

        public sdat_(byte[] sdatData, string fileName, MusicPlayer midi)
        {
            InitializeComponent();
            sdat = sdatData;
            player = midi;
            Text = "SDAT - " + fileName;
            // Both are absolute block offsets; a zero SYMB offset makes every name fall back to
            // prefix and index.
            int symb = I32(0x10), info = I32(0x18);
            foreach (int r in new int[] { 0, 1, 2, 3, 7 })
            {
                TreeNode root = treeView1.Nodes.Add(Records[r]);
                // The INFO header holds, from offset 8, one 32-bit offset per record, relative to
                // INFO; e.g. streams (r = 7) are read at info + 36.
                int rec = info + I32(info + 8 + r * 4);
                int count = I32(rec);
                for (int i = 0; i < count; i++)
                {
                    int entry = I32(rec + 4 + i * 4);
                    // A zero entry offset marks an unused slot; it is skipped but still uses up
                    // its index, so generated names such as SSEQ_5 keep their slot number.
                    if (entry == 0) continue;
                    // Each INFO entry starts with a 16-bit little-endian file ID.
                    Entry e = new Entry { Record = r, Index = i, Info = info + entry, FileId = sdat[info + entry] | sdat[info + entry + 1] << 8 };
                    TreeNode node = root.Nodes.Add(Symbol(symb, r, i, -1) ?? Prefixes[r] + i);
                    node.Tag = e;
                    if (r != 1) continue;
                    // Sequence archives are parsed once here, so their sequences can be listed as
                    // children and played without reading the file again.
                    e.Archive = ssar.Read(File(e.FileId));
                    for (int j = 0; j < e.Archive.Data.NrRecords; j++)
                        node.Nodes.Add(Symbol(symb, r, i, j) ?? "SSEQ_" + j).Tag = new Entry { Record = r, Index = i, FileId = e.FileId, Archive = e.Archive, Sequence = j };
                }
            }
            treeView1.ExpandAll();
        }

        int I32(int offset)
        {
            return BitConverter.ToInt32(sdat, offset);
        }

        /// <summary>The SYMB name of entry i of record r (for sequence archives: of their sequence j), or null.</summary>
        string Symbol(int symb, int r, int i, int j)
        {
            // SYMB keeps the same per-record offset table from offset 8 as INFO; a missing block
            // or record gives null, so callers fall back to a generated name.
            if (symb == 0 || I32(symb + 8 + r * 4) == 0) return null;
            int rec = symb + I32(symb + 8 + r * 4);
            if (i >= I32(rec)) return null;
            // Sequence archive entries are 8 bytes: the archive's name offset, then the offset of
            // its own sequence-name record; other entries are 4 bytes. E.g. i = 2 reads rec + 12
            // normally and rec + 20 for r = 1.
            int name = r == 1 ? I32(rec + 4 + i * 8) : I32(rec + 4 + i * 4);
            if (j >= 0)
            {
                // The sub-record has the same layout: a count, then one name offset per sequence,
                // all relative to SYMB.
                int sub = symb + I32(rec + 8 + i * 8);
                if (j >= I32(sub)) return null;
                name = I32(sub + 4 + j * 4);
            }
            if (name == 0) return null;
            // Names are NUL-terminated ASCII; the scan stops at the first zero byte.
            int end = symb + name;
            while (sdat[end] != 0) end++;
            return Encoding.ASCII.GetString(sdat, symb + name, end - symb - name);
        }

        /// <summary>The bytes of a FAT file.</summary>
        byte[] File(int id)
        {
            // FAT entries begin 12 bytes into the FAT block and are 16 bytes each: an absolute
            // file offset, then the size. E.g. id 3 reads fat + 12 + 48.
            int fat = I32(0x20) + 12 + id * 16;
            byte[] file = new byte[I32(fat + 4)];
            Array.Copy(sdat, I32(fat), file, 0, file.Length);
            return file;
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Record root nodes carry no Entry tag, so selecting them leaves the list empty.
            listView1.Items.Clear();
            Entry entry = e.Node.Tag as Entry;
            if (entry == null) return;
            listView1.Items.Add("File ID").SubItems.Add(entry.FileId.ToString());
            // File copies the whole file just to report its length.
            listView1.Items.Add("File size").SubItems.Add(File(entry.FileId).Length + " bytes");
            if (entry.Sequence >= 0)
            {
                ssar.SSAR_File.data.SSAR_Record seq = entry.Archive.Data.Records[entry.Sequence];
                listView1.Items.Add("Offset").SubItems.Add(seq.Offset.ToString());
                listView1.Items.Add("Bank").SubItems.Add(seq.bnk.ToString());
                listView1.Items.Add("Volume").SubItems.Add(seq.vol.ToString());
                listView1.Items.Add("Player").SubItems.Add(seq.ply.ToString());
            }
            else if (entry.Record == 0)
            {
                // Sequence INFO entries hold the bank as a 16-bit value at +4, the volume at +6
                // and the player at +9.
                listView1.Items.Add("Bank").SubItems.Add(BitConverter.ToUInt16(sdat, entry.Info + 4).ToString());
                listView1.Items.Add("Volume").SubItems.Add(sdat[entry.Info + 6].ToString());
                listView1.Items.Add("Player").SubItems.Add(sdat[entry.Info + 9].ToString());
            }
            else if (entry.Record == 1)
                listView1.Items.Add("Sequences").SubItems.Add(entry.Archive.Data.NrRecords.ToString());
            else if (entry.Record == 2)
                for (int i = 0; i < 4; i++)
                    listView1.Items.Add("Wave archive " + i).SubItems.Add(BitConverter.ToUInt16(sdat, entry.Info + 4 + i * 2).ToString());
            else if (entry.Record == 7)
            {
                // Stream entries hold the volume at +4 and the player at +6. Bank entries above
                // list four 16-bit wave archive IDs from +4, and wave archives show only file ID
                // and size.
                listView1.Items.Add("Volume").SubItems.Add(sdat[entry.Info + 4].ToString());
                listView1.Items.Add("Player").SubItems.Add(sdat[entry.Info + 6].ToString());
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Archived sequences play from their offset within the archive's shared note data, and
            // plain sequences load their whole SSEQ. Other records return before Play, so Play
            // only ever follows a load.
            Entry entry = treeView1.SelectedNode == null ? null : treeView1.SelectedNode.Tag as Entry;
            if (entry == null) return;
            if (entry.Sequence >= 0)
                player.Load(entry.Archive.Data.NoteData, entry.Archive.Data.Records[entry.Sequence].Offset);
            else if (entry.Record == 0)
                player.LoadSSEQ(File(entry.FileId));
            else
                return;
            player.Play();
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            player.Stop();
        }

        /// <summary>Opens a sequence, wave archive or stream in its viewer, from a file in the temp folder.</summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            // Only top-level sequences, wave archives and streams open; archived sequences and
            // banks return here.
            Entry entry = treeView1.SelectedNode == null ? null : treeView1.SelectedNode.Tag as Entry;
            if (entry == null || entry.Sequence >= 0 || (entry.Record != 0 && entry.Record != 3 && entry.Record != 7)) return;
            // A fresh GUID name keeps repeated opens from colliding; the extension comes from
            // Extensions by record.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + Extensions[entry.Record]);
            System.IO.File.WriteAllBytes(path, File(entry.FileId));
            // The sseq viewer loads its sequence into this same player, replacing whatever the
            // player held.
            Form viewer = entry.Record == 0 ? new sseq(path, player) : entry.Record == 3 ? new swar(path) : (Form)new strm(path);
            viewer.ShowDialog();
            // ShowDialog blocks until the viewer closes, so the temp file is deleted only after
            // the viewer is done with it.
            System.IO.File.Delete(path);
        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Acts on the tree's selected node, not on e.Node.
            toolStripButton3_Click(sender, e);
        }

        private void sdat__FormClosing(object sender, FormClosingEventArgs e)
        {
            // The player is passed in and outlives this form, so playback is stopped here.
            player.Stop();
        }
    }
}
