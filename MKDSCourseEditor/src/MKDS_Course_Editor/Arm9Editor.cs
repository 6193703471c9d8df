using System;
using System.IO;
using System.Windows.Forms;
using NSMBe4;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Edits the ARM9 binary inside a ROM: where it lies and whether it is compressed, decompress
    /// and compress, export and import, and writing the ROM back with its header updated.
    /// </summary>
    public partial class Arm9Editor : Form
    {
        string path;
        byte[] rom;
        byte[] arm9;

        public Arm9Editor(string romPath)
        {
            InitializeComponent();
            path = romPath;
            rom = File.ReadAllBytes(romPath);
            arm9 = new byte[Read(rom, 0x2C)];
            Array.Copy(rom, Read(rom, 0x20), arm9, 0, arm9.Length);
            ShowInfo();
        }

        internal static int Read(byte[] data, int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        internal static void Write(byte[] data, int offset, int value)
        {
            BitConverter.GetBytes(value).CopyTo(data, offset);
        }

        /// <summary>
        /// Writes data over the old block when it fits, else at the ROM's end (512-byte aligned,
        /// with the used ROM size at 0x80 following); returns where it went.
        /// </summary>
        internal static int Place(ref byte[] rom, int offset, int length, byte[] data)
        {
            if (data.Length > length)
            {
                offset = (rom.Length + 0x1FF) & ~0x1FF;
                Array.Resize(ref rom, offset + data.Length);
                Write(rom, 0x80, rom.Length);
            }
            data.CopyTo(rom, offset);
            return offset;
        }

        /// <summary>Sets the header CRC (over the first 0x15E bytes) and writes the ROM.</summary>
        internal static void Save(string path, byte[] rom)
        {
            byte[] header = new byte[0x15E];
            Array.Copy(rom, header, header.Length);
            Dravatia.CRCTool crc = new Dravatia.CRCTool();
            crc.Init(Dravatia.CRCTool.CRCCode.CRC16);
            BitConverter.GetBytes((ushort)crc.crcbitbybit(header)).CopyTo(rom, 0x15E);
            File.WriteAllBytes(path, rom);
        }

        /// <summary>
        /// The module parameters, which end in the nitrocode 0xDEC00621 0x2106C0DE; -1 when
        /// there are none. Their word at 0x14 is the end of the compressed code, 0 when it is not.
        /// </summary>
        int ModuleParams()
        {
            for (int i = 0x1C; i + 8 <= arm9.Length; i += 4)
                if (Read(arm9, i) == unchecked((int)0xDEC00621) && Read(arm9, i + 4) == 0x2106C0DE)
                    return i - 0x1C;
            return -1;
        }

        bool Compressed()
        {
            int mp = ModuleParams();
            return mp >= 0 && Read(arm9, mp + 0x14) != 0;
        }

        void ShowInfo()
        {
            listView1.Items.Clear();
            listView1.Items.Add("ROM offset").SubItems.Add("0x" + Read(rom, 0x20).ToString("X"));
            listView1.Items.Add("Entry address").SubItems.Add("0x" + Read(rom, 0x24).ToString("X"));
            listView1.Items.Add("RAM address").SubItems.Add("0x" + Read(rom, 0x28).ToString("X"));
            listView1.Items.Add("Size").SubItems.Add(arm9.Length + " bytes");
            listView1.Items.Add("Compressed").SubItems.Add(Compressed().ToString());
        }

        private void decompressButton_Click(object sender, EventArgs e)
        {
            if (!Compressed())
                return;
            int mp = ModuleParams();
            arm9 = ROM.DecompressOverlay(arm9);
            Write(arm9, mp + 0x14, 0);
            ShowInfo();
        }

        /// <summary>The first 0x4000 bytes (secure area and start-up code) stay as they are.</summary>
        private void compressButton_Click(object sender, EventArgs e)
        {
            int mp = ModuleParams();
            if (mp < 0 || Compressed())
                return;
            int keep = Math.Min(0x4000, arm9.Length);
            MemoryStream packed = new MemoryStream();
            packed.Write(arm9, 0, keep);
            new DSDecmp.Formats.LZOvl().Compress(new MemoryStream(arm9, keep, arm9.Length - keep), arm9.Length - keep, packed);
            arm9 = packed.ToArray();
            Write(arm9, mp + 0x14, Read(rom, 0x28) + arm9.Length);
            ShowInfo();
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                File.WriteAllBytes(saveFileDialog1.FileName, arm9);
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                arm9 = File.ReadAllBytes(openFileDialog1.FileName);
                ShowInfo();
            }
        }

        /// <summary>The SDK's footer after the binary (nitrocode, module parameter offset) moves with it.</summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            int offset = Read(rom, 0x20), size = Read(rom, 0x2C);
            int footer = offset + size + 12 <= rom.Length && Read(rom, offset + size) == unchecked((int)0xDEC00621) ? 12 : 0;
            byte[] block = new byte[arm9.Length + footer];
            arm9.CopyTo(block, 0);
            Array.Copy(rom, offset + size, block, arm9.Length, footer);
            offset = Place(ref rom, offset, size + footer, block);
            Write(rom, 0x20, offset);
            Write(rom, 0x2C, arm9.Length);
            Save(path, rom);
            ShowInfo();
        }
    }
}
