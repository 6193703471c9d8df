/*
 * Loads a whole ROM image into memory and copies each overlay's bytes out of it, using the overlay
 * table and the file allocation table (FAT). Header words give their positions: 0x50 and 0x54 hold
 * the overlay table offset and byte size, and 0x48 the FAT offset. The button handlers replace the
 * working copy of the selected overlay and patch its table entry in the rom array at once. File
 * data is put back into the ROM, and the FAT updated, only when saving, which also writes the file
 * through Arm9Editor.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NSMBe4;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Edits the ARM9 overlays inside a ROM: lists the overlay table, decompresses, compresses,
    /// exports and imports an overlay, and writes the ROM back with the overlay table and FAT
    /// updated.
    /// </summary>
    public partial class OverlayEditor : Form
    {
        /// <summary>
        /// The file that saving writes to.
        /// </summary>
        string path;
        /// <summary>
        /// The whole ROM. Table edits go straight into it, and Place may replace the array since it
        /// takes it by ref.
        /// </summary>
        byte[] rom;
        /// <summary>
        /// Working copies indexed like the table entries; their lengths can differ from the FAT
        /// until saved.
        /// </summary>
        byte[][] overlays;

        public OverlayEditor(string romPath)
        {
            InitializeComponent();
            path = romPath;
            rom = File.ReadAllBytes(romPath);
            // The count is the table size over 32 bytes per entry: 0x100 bytes give 8 overlays.
            overlays = new byte[Read(0x54) / 32][];
            for (int i = 0; i < overlays.Length; i++)
            {
                int fat = FatEntry(i);
                // A FAT entry holds a start and an end offset, so length = end - start.
                overlays[i] = new byte[Read(fat + 4) - Read(fat)];
                Array.Copy(rom, Read(fat), overlays[i], 0, overlays[i].Length);
                listView1.Items.Add(new ListViewItem(Describe(i)));
            }
        }

        int Read(int offset)
        {
            return Arm9Editor.Read(rom, offset);
        }

        /// <summary>Table entries are 32 bytes: id, RAM address, RAM size, BSS size, static initialisers, file id, flags.</summary>
        int Entry(int i)
        {
            return Read(0x50) + i * 32;
        }

        int FatEntry(int i)
        {
            // FAT entries are 8 bytes and the overlay's file id sits at entry offset 0x18, so file
            // id 3 lands at the FAT offset + 24.
            return Read(0x48) + Read(Entry(i) + 0x18) * 8;
        }

        /// <summary>The flags hold the compressed size in their low 24 bits and bit 24 when compressed.</summary>
        bool Compressed(int i)
        {
            return (Read(Entry(i) + 0x1C) & 0x1000000) != 0;
        }

        void SetFlags(int i, int compressedSize)
        {
            // Masking with ~0x1FFFFFF clears the size and the compressed bit and keeps the top
            // seven bits. Flags 0x03001234 with 0 give 0x02000000; callers pass 0 for uncompressed
            // or size | 0x1000000 for compressed.
            Arm9Editor.Write(rom, Entry(i) + 0x1C, Read(Entry(i) + 0x1C) & ~0x1FFFFFF | compressedSize);
        }

        string[] Describe(int i)
        {
            int e = Entry(i);
            // Columns follow the list view's order; Size shows the working copy's length, not the
            // FAT's.
            return new string[] { Read(e).ToString(), "0x" + Read(e + 4).ToString("X"), Read(e + 8).ToString(), Read(e + 12).ToString(),
                Read(e + 0x18).ToString(), overlays[i].Length.ToString(), Compressed(i).ToString() };
        }

        void ShowItem(int i)
        {
            string[] text = Describe(i);
            for (int k = 0; k < text.Length; k++)
                listView1.Items[i].SubItems[k].Text = text[k];
        }

        int Selected()
        {
            // Gives -1 with nothing selected, which each handler treats as "do nothing".
            return listView1.SelectedIndices.Count > 0 ? listView1.SelectedIndices[0] : -1;
        }

        private void decompressButton_Click(object sender, EventArgs e)
        {
            int i = Selected();
            // Acts only on an overlay whose flags mark it compressed.
            if (i < 0 || !Compressed(i))
                return;
            overlays[i] = ROM.DecompressOverlay(overlays[i]);
            SetFlags(i, 0);
            ShowItem(i);
        }

        private void compressButton_Click(object sender, EventArgs e)
        {
            int i = Selected();
            if (i < 0 || Compressed(i))
                return;
            MemoryStream packed = new MemoryStream();
            // Packs the working copy with DSDecmp's LZ overlay format into a memory stream.
            new DSDecmp.Formats.LZOvl().Compress(new MemoryStream(overlays[i]), overlays[i].Length, packed);
            overlays[i] = packed.ToArray();
            // For example, 0x5000 packed bytes store 0x1005000: length in the low 24 bits, bit 24
            // set.
            SetFlags(i, overlays[i].Length | 0x1000000);
            ShowItem(i);
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            int i = Selected();
            if (i >= 0 && saveFileDialog1.ShowDialog() == DialogResult.OK)
                File.WriteAllBytes(saveFileDialog1.FileName, overlays[i]);
        }

        /// <summary>An imported overlay is taken as uncompressed, its length as the RAM size.</summary>
        private void importButton_Click(object sender, EventArgs e)
        {
            int i = Selected();
            if (i >= 0 && openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                overlays[i] = File.ReadAllBytes(openFileDialog1.FileName);
                // Sets the RAM size field at entry offset 8 to the imported length.
                Arm9Editor.Write(rom, Entry(i) + 8, overlays[i].Length);
                SetFlags(i, 0);
                ShowItem(i);
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < overlays.Length; i++)
            {
                int fat = FatEntry(i), start = Read(fat);
                // Place gets the overlay's old slot (start and old length) and returns the offset
                // where the new bytes now lie.
                start = Arm9Editor.Place(ref rom, start, Read(fat + 4) - start, overlays[i]);
                Arm9Editor.Write(rom, fat, start);
                // The FAT end follows from the new start and the working copy's length.
                Arm9Editor.Write(rom, fat + 4, start + overlays[i].Length);
            }
            Arm9Editor.Save(path, rom);
        }
    }
}
