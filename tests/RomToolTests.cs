/*
 * Builds a small Nintendo DS ROM image in memory with its header fields, a text ARM9, one overlay
 * table entry, a two-entry file table, an LZ-compressed overlay, a second file and a banner. The
 * tests then drive the overlay, ARM9, banner and hex editors through their list cells, named
 * controls and tool-strip buttons. Each test saves through the editor and checks the bytes
 * written: table entries, where data moved, and the CRC-16 values that Crc16 recomputes. Modal
 * file dialogs and message boxes are answered from a WinForms timer that Answer starts. Answer
 * must therefore be called before the click that opens a dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor;
using Xunit;

namespace Tests
{
    public class RomToolTests
    {
        /// <summary>
        /// ROM layout: the ARM9 fills 0x4000 to 0x9000, followed by the overlay table, the file
        /// table, the packed overlay, the second file at 0xA000, and the 2112-byte banner at
        /// 0xA200, which ends the image.
        /// </summary>
        const int Arm9At = 0x4000, Arm9Size = 0x5000, OvtAt = 0x9100, FatAt = 0x9200, OverlayAt = 0x9400, NextAt = 0xA000, BannerAt = 0xA200;
        /// <summary>
        /// The contents of file 1, used to check that it survives when the overlay moves.
        /// </summary>
        static readonly byte[] NextFile = Encoding.ASCII.GetBytes("the file after it");

        static string Temp(string ext)
        {
            // A unique path in the temporary folder with the given extension. The files made there
            // are not deleted.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ext);
        }

        static int Read(byte[] data, int offset)
        {
            return BitConverter.ToInt32(data, offset);
        }

        static void Put(byte[] data, int offset, int value)
        {
            // Writes value little-endian over the four bytes starting at offset.
            BitConverter.GetBytes(value).CopyTo(data, offset);
        }

        /// <summary>CRC-16 (reflected 0xA001, start 0xFFFF), as NDS headers and banners use it.</summary>
        static int Crc16(byte[] data, int start, int length)
        {
            // Each byte is XORed into the low byte, then shifted right eight times, XORing 0xA001
            // whenever a 1 bit falls out, so the result stays within 16 bits.
            int crc = 0xFFFF;
            for (int i = start; i < start + length; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                    crc = (crc & 1) != 0 ? crc >> 1 ^ 0xA001 : crc >> 1;
            }
            return crc;
        }

        static byte[] Code(int seed, int length)
        {
            // Joins length / 4 pieces op<k>; with k = i × seed mod 53, then cuts the text to
            // length. For seed 7 it starts op0;op7;op14;. Because k repeats every 53 pieces, LZ
            // compression can shrink the text. Each piece has at least four characters, so for the
            // lengths used here, all multiples of 4, the text always reaches length.
            byte[] text = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, length / 4).Select(i => "op" + (i * seed % 53) + ";")));
            return text.Take(length).ToArray();
        }

        /// <summary>
        /// A ROM with a 0x5000-byte ARM9 (module parameters at 0x800, SDK footer after it), one
        /// compressed overlay (file 0), a file after it (file 1) and a banner. The header CRC is
        /// left wrong.
        /// </summary>
        static byte[] Rom(byte[] overlay, out byte[] arm9)
        {
            // The image ends exactly at the end of the banner, and this length is also stored as
            // the ROM size at 0x80.
            byte[] rom = new byte[BannerAt + 2112];
            // The title goes at 0 and the game code at 12. Byte 0x12 is set to 1, which the first
            // banner test expects to be cleared after it applies.
            Encoding.ASCII.GetBytes("OLD TITLE").CopyTo(rom, 0);
            Encoding.ASCII.GetBytes("OLDC01").CopyTo(rom, 12);
            rom[0x12] = 1;
            // Values go at 0x800 + 0x1C and 0x800 + 0x20 inside the ARM9. The zero at 0x800 + 0x14
            // is what the compress test expects to become the load address plus the packed size.
            arm9 = Code(7, Arm9Size);
            Put(arm9, 0x800 + 0x1C, unchecked((int)0xDEC00621));
            Put(arm9, 0x800 + 0x20, 0x2106C0DE);
            Put(arm9, 0x800 + 0x14, 0);
            arm9.CopyTo(rom, Arm9At);
            // After the ARM9 come the first of those values and 0x800. The ARM9 tests expect 0x800
            // four bytes past the ARM9's end, wherever that end ends up.
            Put(rom, Arm9At + Arm9Size, unchecked((int)0xDEC00621));
            Put(rom, Arm9At + Arm9Size + 4, 0x800);
            // Header fields: ARM9 ROM offset, entry address, RAM address and size, then file table
            // offset and length (two 8-byte entries), overlay table offset and length (one 32-byte
            // entry), banner offset and ROM size.
            Put(rom, 0x20, Arm9At);
            Put(rom, 0x24, 0x2000800);
            Put(rom, 0x28, 0x2000000);
            Put(rom, 0x2C, Arm9Size);
            Put(rom, 0x48, FatAt);
            Put(rom, 0x4C, 16);
            Put(rom, 0x50, OvtAt);
            Put(rom, 0x54, 32);
            Put(rom, 0x68, BannerAt);
            Put(rom, 0x80, rom.Length);

            MemoryStream packed = new MemoryStream();
            // The overlay is packed with DSDecmp's overlay LZ format. Its table entry holds the
            // RAM address, the unpacked length as RAM size, and at 0x1C the packed length with bit
            // 24 set, which the editor reports as compressed.
            new DSDecmp.Formats.LZOvl().Compress(new MemoryStream(overlay), overlay.Length, packed);
            packed.ToArray().CopyTo(rom, OverlayAt);
            Put(rom, OvtAt + 4, 0x2100000);
            Put(rom, OvtAt + 8, overlay.Length);
            Put(rom, OvtAt + 0x1C, (int)packed.Length | 0x1000000);
            // File table entries are start and end offsets: file 0 is the packed overlay and file
            // 1 is the text at 0xA000.
            Put(rom, FatAt, OverlayAt);
            Put(rom, FatAt + 4, OverlayAt + (int)packed.Length);
            NextFile.CopyTo(rom, NextAt);
            Put(rom, FatAt + 8, NextAt);
            Put(rom, FatAt + 12, NextAt + NextFile.Length);

            // Banner version 1. The 544 bytes from 32 to 575 get a byte pattern that the icon
            // checks compare against. The banner CRC fields stay zero.
            rom[BannerAt] = 1;
            for (int i = 32; i < 576; i++)
                rom[BannerAt + i] = (byte)(i * 5);
            // All six 256-byte title slots from 576 hold "Old title" in UTF-16.
            for (int l = 0; l < 6; l++)
                Encoding.Unicode.GetBytes("Old title").CopyTo(rom, BannerAt + 576 + l * 256);
            return rom;
        }

        static void Show(Form form)
        {
            // Handles pending window messages, so the form's controls are filled before the test
            // reads them.
            form.Show();
            Application.DoEvents();
        }

        static string Cell(Form form, int row, int column)
        {
            // The form's first control must be a ListView, and row and column index its cells.
            return ((ListView)form.Controls[0]).Items[row].SubItems[column].Text;
        }

        static void Click(Form form, int button)
        {
            ((ToolStrip)form.Controls[1]).Items[button].PerformClick();
        }

        /// <summary>
        /// Answers the next dialog the form opens: Mono's file dialog form gets the file name and
        /// closes with OK (kept by turning its closing handler off), a message box is closed, and so
        /// are the given number of message boxes after it.
        /// </summary>
        static void Answer(string fileName, int boxesAfter = 0)
        {
            // The tick runs on the UI thread, also while a modal dialog's own message loop is
            // running. It keeps polling every 200 ms until a form from the System.Windows.Forms
            // namespace is open. The editors live in other namespaces, so only framework dialogs
            // match.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Namespace == "System.Windows.Forms");
                if (dialog == null)
                    return;
                timer.Stop();
                // The chained answer is started before this dialog is dealt with, so a file dialog
                // followed by message boxes is answered in turn. Answer(x, 1) handles two dialogs.
                if (boxesAfter > 0)
                    Answer(null, boxesAfter - 1);
                // A form without a FileDialog in its owner field is treated as a message box and
                // simply closed.
                FileDialog files = dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) as FileDialog;
                if (files == null)
                {
                    dialog.Close();
                    return;
                }
                files.FileName = fileName;
                // Setting DialogResult ends the modal dialog with OK after the name is stored.
                typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(files, true);
                dialog.DialogResult = DialogResult.OK;
            };
            timer.Start();
        }

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control c)
        {
            // Walks depth first, each control before its children, so Find returns the first match
            // in that order.
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control d in Descendants(child))
                    yield return d;
            }
        }

        [Fact]
        public void OverlayDecompressImportAndSave()
        {
            // A 3000-byte overlay made from the seed-3 text.
            byte[] overlay = Code(3, 3000), arm9;
            string path = Temp(".nds"), import = Temp(".bin");
            File.WriteAllBytes(path, Rom(overlay, out arm9));

            OverlayEditor editor = new OverlayEditor(path);
            Show(editor);
            // Column 6 is the compressed flag and column 5 the stored size. Button 0 decompresses
            // the selected overlay and button 4 saves.
            Assert.Equal("True", Cell(editor, 0, 6));
            Assert.True(int.Parse(Cell(editor, 0, 5)) < overlay.Length);
            ((ListView)editor.Controls[0]).Items[0].Selected = true;
            Click(editor, 0);
            Assert.Equal("False", Cell(editor, 0, 6));
            Assert.Equal(overlay.Length.ToString(), Cell(editor, 0, 5));
            Click(editor, 4);
            editor.Close();

            // The decompressed overlay no longer fits before file 1, so it moves to the end.
            byte[] rom = File.ReadAllBytes(path);
            // File 0's new start is a multiple of 0x200. The ROM size follows the grown image, the
            // overlay's 0x1C field is cleared, file 1 is intact, and the header CRC over bytes 0
            // to 0x15D is correct.
            int start = Read(rom, FatAt);
            Assert.Equal(overlay, rom.Skip(start).Take(Read(rom, FatAt + 4) - start).ToArray());
            Assert.Equal(0, start % 0x200);
            Assert.Equal(rom.Length, Read(rom, 0x80));
            Assert.Equal(0, Read(rom, OvtAt + 0x1C));
            Assert.Equal(NextFile, rom.Skip(Read(rom, FatAt + 8)).Take(NextFile.Length).ToArray());
            Assert.Equal(Crc16(rom, 0, 0x15E), BitConverter.ToUInt16(rom, 0x15E));

            // An imported overlay is stored uncompressed with its length as the RAM size; a
            // smaller one stays in place.
            byte[] small = Code(5, 100);
            // 100 bytes, smaller than the decompressed overlay's new place.
            File.WriteAllBytes(import, small);
            editor = new OverlayEditor(path);
            Show(editor);
            ((ListView)editor.Controls[0]).Items[0].Selected = true;
            // Answer comes first because button 3 opens a modal file dialog and blocks until the
            // timer answers it.
            Answer(import);
            Click(editor, 3);
            Click(editor, 4);
            editor.Close();
            rom = File.ReadAllBytes(path);
            // The import keeps the same start, the file table end becomes start + 100, and the RAM
            // size at +8 becomes 100.
            Assert.Equal(start, Read(rom, FatAt));
            Assert.Equal(start + small.Length, Read(rom, FatAt + 4));
            Assert.Equal(small, rom.Skip(start).Take(small.Length).ToArray());
            Assert.Equal(small.Length, Read(rom, OvtAt + 8));
        }

        [Fact]
        public void Arm9CompressSaveAndDecompress()
        {
            byte[] arm9;
            string path = Temp(".nds");
            File.WriteAllBytes(path, Rom(Code(3, 3000), out arm9));

            // Row 4 column 1 is the compressed flag. Button 1 compresses and button 4 saves.
            Arm9Editor editor = new Arm9Editor(path);
            Show(editor);
            Assert.Equal("False", Cell(editor, 4, 1));
            Click(editor, 1);
            Assert.Equal("True", Cell(editor, 4, 1));
            Click(editor, 4);
            editor.Close();

            // Compressed, it fits where it was; the start-up part and the SDK footer stay.
            byte[] rom = File.ReadAllBytes(path);
            // The ARM9 stays at 0x4000 with a smaller size and its first 0x800 bytes unpacked. The
            // field at 0x800 + 0x14 now holds 0x2000000 plus the packed size, and 0x800 follows
            // four bytes past the new end.
            int size = Read(rom, 0x2C);
            Assert.Equal(Arm9At, Read(rom, 0x20));
            Assert.True(size < Arm9Size);
            Assert.Equal(arm9.Take(0x800).ToArray(), rom.Skip(Arm9At).Take(0x800).ToArray());
            Assert.Equal(0x2000000 + size, Read(rom, Arm9At + 0x800 + 0x14));
            Assert.Equal(0x800, Read(rom, Arm9At + size + 4));

            editor = new Arm9Editor(path);
            Show(editor);
            Assert.Equal("True", Cell(editor, 4, 1));
            Click(editor, 0);
            // Button 0 decompresses, and row 3 shows the full 0x5000 bytes again.
            Assert.Equal(Arm9Size + " bytes", Cell(editor, 3, 1));
            Click(editor, 4);
            editor.Close();

            // Decompressed, it is larger than its old place and moves to the end, with its footer.
            rom = File.ReadAllBytes(path);
            // Decompressed, the ARM9 now starts after the banner. Its bytes match the original,
            // and 0x800 sits at offset + 0x5000 + 4.
            int offset = Read(rom, 0x20);
            Assert.True(offset > BannerAt);
            Assert.Equal(arm9, rom.Skip(offset).Take(Read(rom, 0x2C)).ToArray());
            Assert.Equal(0x800, Read(rom, offset + Arm9Size + 4));
            Assert.Equal(Crc16(rom, 0, 0x15E), BitConverter.ToUInt16(rom, 0x15E));
        }

        static Control Find(Control form, string name)
        {
            return Descendants(form).First(c => c.Name == name);
        }

        [Fact]
        public void BannerEditorWritesCheckedBannerWithTheOptionsSet()
        {
            byte[] arm9;
            string path = Temp(".nds");
            File.WriteAllBytes(path, Rom(Code(3, 3000), out arm9));

            // Sets the four option boxes and presses the options form's fifth control before the
            // banner editor is opened.
            Dravatia.Options options = new Dravatia.Options();
            Show(options);
            ((CheckBox)options.Controls[0]).Checked = true;
            ((CheckBox)options.Controls[1]).Checked = false;
            ((CheckBox)options.Controls[2]).Checked = true;
            ((CheckBox)options.Controls[3]).Checked = false;
            ((Button)options.Controls[4]).PerformClick();

            Dravatia.DravaTia banner = new Dravatia.DravaTia();
            Show(banner);
            // button1_Click loads a ROM through the answered file dialog and fills the title,
            // embedded title and CRC fields from it.
            Answer(path);
            banner.button1_Click(null, EventArgs.Empty);
            Assert.Equal("OLD TITLE", Find(banner, "RomTitle").Text.TrimEnd('\0'));
            Assert.Equal("Old title", Find(banner, "EmbTitle").Text.TrimEnd('\0'));
            // The built ROM has no valid CRCs, so the CRC field shows False.
            Assert.Equal("False", Find(banner, "CRC").Text);

            Find(banner, "EditEmbedTitle").Text = "New title";
            Find(banner, "EditCountryCode").Text = "NEWC";
            // Answer(null) closes the dialog that applying with button2 shows.
            Answer(null);
            ((Button)Find(banner, "button2")).PerformClick();
            Assert.Equal("True", Find(banner, "CRC").Text);
            Assert.Equal("NEWC", Find(banner, "CountryCode").Text);
            banner.Close();

            byte[] rom = File.ReadAllBytes(path);
            // The banner CRC at +2 covers banner bytes 32 to 2111. The new title lands in the
            // second slot as 9 UTF-16 characters, 18 bytes. Both header CRCs at 0x15C and 0x15E
            // are recomputed, and byte 0x12 is cleared.
            Assert.Equal(Crc16(rom, BannerAt + 32, 2080), BitConverter.ToUInt16(rom, BannerAt + 2));
            Assert.Equal("New title", Encoding.Unicode.GetString(rom, BannerAt + 576 + 256, 18));
            Assert.Equal(Crc16(rom, 0xC0, 156), BitConverter.ToUInt16(rom, 0x15C));
            Assert.Equal(Crc16(rom, 0, 0x15E), BitConverter.ToUInt16(rom, 0x15E));
            Assert.Equal(0, rom[0x12]);
        }

        [Fact]
        public void BannerEditorTakesHomebrewFromEachRomAndKeepsItOnAFailedApply()
        {
            byte[] arm9;
            string normal = Temp(".nds"), homebrew = Temp(".nds"), image = Temp(".png");
            File.WriteAllBytes(normal, Rom(Code(3, 3000), out arm9));
            byte[] rom = Rom(Code(3, 3000), out arm9);
            // Offset 833 is 576 + 256 + 1, the high byte of the second slot's first character 'O',
            // which makes the UTF-16 unit 0xDC4F.
            rom[BannerAt + 833] = 0xDC; // a lone surrogate in the English title
            File.WriteAllBytes(homebrew, rom);
            // A default 32 × 32 bitmap, whose pixel format is 32 bits per pixel.
            new Bitmap(32, 32).Save(image, ImageFormat.Png);

            Dravatia.DravaTia banner = new Dravatia.DravaTia();
            Show(banner);
            CheckBox box = (CheckBox)Find(banner, "checkBox1");
            // Loading the homebrew ROM shows one message box after the file dialog. checkBox1
            // follows whichever ROM was loaded last.
            Answer(homebrew, 1);
            banner.button1_Click(null, EventArgs.Empty);
            Assert.True(box.Checked);
            Answer(normal);
            banner.button1_Click(null, EventArgs.Empty);
            Assert.False(box.Checked);

            // An image without 16 colours is refused and the homebrew ROM is left as it was.
            Answer(homebrew, 1);
            // The image is refused, so applying leaves the homebrew file byte for byte as built.
            banner.button1_Click(null, EventArgs.Empty);
            Answer(image);
            ((Button)Find(banner, "button3")).PerformClick();
            Answer(null);
            ((Button)Find(banner, "button2")).PerformClick();
            Assert.True(box.Checked);
            Assert.Equal(rom, File.ReadAllBytes(homebrew));
            banner.Close();
        }

        [Fact]
        public void BannerEditorRefusesImagesItCannotUse()
        {
            byte[] arm9;
            string path = Temp(".nds"), text = Temp(".txt"), small = Temp(".png");
            byte[] rom = Rom(Code(3, 3000), out arm9);
            File.WriteAllBytes(path, rom);
            File.WriteAllText(text, "not an image");
            // A 16 × 16 image that, like the text file, must leave the ROM unchanged.
            new Bitmap(16, 16, PixelFormat.Format4bppIndexed).Save(small, ImageFormat.Png);

            Dravatia.DravaTia banner = new Dravatia.DravaTia();
            Show(banner);
            Answer(path);
            banner.button1_Click(null, EventArgs.Empty);
            Answer(small);
            ((Button)Find(banner, "button3")).PerformClick();
            Answer(null);
            ((Button)Find(banner, "button2")).PerformClick();
            // The 16 × 16 image is refused, and applying leaves every byte of the ROM as built.
            Assert.Equal(rom, File.ReadAllBytes(path));

            // A file that is not an image is refused by either control, and applying keeps the icon.
            Answer(text, 1);
            ((Button)Find(banner, "button3")).PerformClick();
            Answer(null);
            ((Button)Find(banner, "button2")).PerformClick();
            // After the text file was refused by button3, applying keeps the 544 icon bytes from
            // banner offset 32.
            Assert.Equal(rom.Skip(BannerAt + 32).Take(544), File.ReadAllBytes(path).Skip(BannerAt + 32).Take(544));
            // The bitmap menu item also shows a dialog and then one box for the text file.
            Answer(text, 1);
            ((ToolStripMenuItem)typeof(Dravatia.DravaTia).GetField("selectBitmapToolStripMenuItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(banner)).PerformClick();
            banner.Close();
        }

        [Fact]
        public void BannerEditorReadsARomHeldOpenAndCutsAccentedTitlesToTheirFields()
        {
            byte[] arm9;
            string path = Temp(".nds");
            File.WriteAllBytes(path, Rom(Code(3, 3000), out arm9));

            Dravatia.DravaTia banner = new Dravatia.DravaTia();
            Show(banner);
            // The ROM is held open for reading, with read sharing, while the banner editor loads
            // it.
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Answer(path);
                banner.button1_Click(null, EventArgs.Empty);
            }
            Assert.Equal("OLD TITLE", Find(banner, "RomTitle").Text.TrimEnd('\0'));

            // The seven accented letters come back as five in the title field after applying, and
            // the two-letter code comes back as ÅBX.
            Find(banner, "EditRomTitle").Text = "ÉÉÉÉÉÉÉ";
            Find(banner, "EditCountryCode").Text = "ÅB";
            Answer(null);
            ((Button)Find(banner, "button2")).PerformClick();
            Assert.Equal("ÉÉÉÉÉ", Find(banner, "RomTitle").Text.TrimEnd('\0'));
            Assert.Equal("ÅBX", Find(banner, "CountryCode").Text);
            banner.Close();
        }

        [Fact]
        public void HexEditorSavesAnEditedByte()
        {
            // 34 bytes fill two rows of 16 and a third row of 2.
            string path = Temp(".bin");
            byte[] data = Encoding.ASCII.GetBytes("0123456789abcdefHello, hex editor!");
            File.WriteAllBytes(path, data);

            HexEditor editor = new HexEditor(path);
            Show(editor);
            DataGridView grid = (DataGridView)editor.Controls[0];
            Assert.Equal(3, grid.RowCount);
            // Column 0 is the eight-digit hex offset, columns 1 to 16 the bytes and column 17 the
            // text. Row 2 fills only columns 1 and 2.
            Assert.Equal("00000010", grid.Rows[1].Cells[0].Value);
            Assert.Equal("48", grid.Rows[1].Cells[1].Value);
            Assert.Equal("Hello, hex edito", grid.Rows[1].Cells[17].Value);
            Assert.Null(grid.Rows[2].Cells[3].Value);

            // A hex byte is taken; text that is not hex leaves the byte.
            grid.CurrentCell = grid.Rows[1].Cells[1];
            // "6a" replaces 'H' (0x48) with 0x6A, 'j'. "zz" is not hex, so 'e' stays, as the text
            // column shows.
            grid.BeginEdit(true);
            grid.EditingControl.Text = "6a";
            grid.EndEdit();
            grid.CurrentCell = grid.Rows[1].Cells[2];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "zz";
            grid.EndEdit();
            Assert.Equal("jello, hex edito", grid.Rows[1].Cells[17].Value);
            // Button 0 saves, and only byte 16 differs from the original data.
            Click(editor, 0);
            editor.Close();

            data[16] = 0x6A;
            Assert.Equal(data, File.ReadAllBytes(path));
        }
    }
}
