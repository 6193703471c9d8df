/*
 * Drives the font editor's forms and its font reader and writer on hand-built 2-bit fonts, and
 * checks the registry keys the association dialog writes. Each font test writes a file into a
 * fresh temporary directory and opens it in MainForm. It then works the controls through
 * reflection: Field reads private fields, and Raise fires protected On* handlers as a click or
 * mouse move would. Results are checked on the forms' bitmaps, or by reading the saved file back
 * with Font and comparing pixel alpha against Level. The registry test removes the keys in a
 * finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using MKDS_Course_Editor;
using NFTRedit;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit builds one instance per test, so each test gets its own directory, which Dispose
    /// removes with all its contents.
    /// </summary>
    public class FontAndDialogTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public FontAndDialogTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        static object Field(object o, string name)
        {
            // Reads a private instance field by name; a misspelt name makes GetField return null,
            // and the call then throws.
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static void Raise(Control c, string on, EventArgs e)
        {
            // Picks the protected handler whose single parameter is exactly the argument's runtime
            // type, so MouseEventArgs selects OnMouseDown or OnMouseMove and EventArgs.Empty
            // selects OnClick, and invokes it on the control.
            typeof(Control).GetMethod(on, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        // Glyph g's pixel (x, y) at 2 bits: every level appears, and the 6x5 tiles end mid-byte.
        static int Level(int g, int x, int y)
        {
            // Glyph 1 has level 1 at (0, 0) and level 3 at (2, 0); the tests compare alpha with
            // level * 85, so levels 0 to 3 read as 0, 85, 170 and 255.
            return (x + 2 * y + g) % 4;
        }

        /// <summary>
        /// A 2bpp font of three 6x5 glyphs for codes 'A' to 'C': header, FINF, CGLP, CWDH (25
        /// bytes padded to 28) and a layout 0 CMAP.
        /// </summary>
        static byte[] Nftr()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // The 32-bit field after the two 16-bit ones is the total length: 136 = header 16 +
            // FINF 28 + CGLP 40 + CWDH 28 + CMAP 24.
            w.Write(0x4E465452u); w.Write((ushort)0xFEFF); w.Write((ushort)0x0100); w.Write(136u); w.Write((ushort)16); w.Write((ushort)4);
            // The offsets 52, 92 and 120 point 8 bytes past the starts of CGLP (44), CWDH (84) and
            // CMAP (112), just after each section's tag and size.
            w.Write(0x46494E46u); w.Write(28u); w.Write(0x00120100u); w.Write(0x00070601u); w.Write(52u); w.Write(92u); w.Write(120u);
            // Width 6, height 5, 8 bytes a glyph: 30 pixels at 2 bits fill 7.5 bytes, so each tile
            // ends with four spare bits.
            w.Write(0x43474C50u); w.Write(40u); w.Write((byte)6); w.Write((byte)5); w.Write((ushort)8); w.Write((byte)4); w.Write((byte)6); w.Write((byte)2); w.Write((byte)0);
            for (int g = 0; g < 3; g++)
            {
                byte[] tile = new byte[8];
                // Pixels go row by row, four to a byte, the first in the top bits: p = 5 is (5, 0)
                // in byte 1 at shift 4, and p = 6 starts row 1 in that same byte at shift 2.
                for (int p = 0; p < 30; p++)
                    tile[p / 4] |= (byte)(Level(g, p % 6, p / 6) << (6 - 2 * (p % 4)));
                w.Write(tile);
            }
            w.Write(0x43574448u); w.Write(28u); w.Write((ushort)0); w.Write((ushort)2); w.Write(0u);
            // One triplet a glyph, whose first byte is the offset and last the advance (1 and 7
            // for 'A'), then three padding bytes.
            w.Write(new byte[] { 1, 5, 7, 0, 6, 6, 2, 3, 6, 0, 0, 0 });
            // Layout 0 maps the code range 'A' to 'C' onto glyphs 0 to 2 in order, which the
            // checks on 'B' and 'C' below rely on.
            w.Write(0x434D4150u); w.Write(24u); w.Write((ushort)'A'); w.Write((ushort)'C'); w.Write(0u); w.Write(0u); w.Write(0u);
            return ms.ToArray();
        }

        [Fact]
        public void NftrOpensInTheEditorAndAGlyphEditSavesAndReadsBack()
        {
            string path = Path.Combine(dir, "font.nftr");
            File.WriteAllBytes(path, Nftr());
            MainForm editor = new MainForm(path);
            editor.Show();
            Application.DoEvents();

            // Saved unchanged, the font comes out byte for byte.
            ((ToolStripMenuItem)Field(editor, "saveToolStripMenuItem")).PerformClick();
            // The writer must reproduce every field and padding byte for this to match.
            Assert.Equal(Nftr(), File.ReadAllBytes(path));

            // The dialog box draws 'A' at its offset of 1 and 'B' (offset 0) after A's advance of 7, twice the size.
            ((TextBox)Field(editor, "textBoxText")).Text = "AB";
            Bitmap box = (Bitmap)((PictureBox)Field(editor, "pictureBoxDialog")).Image;
            for (int g = 0; g < 2; g++)
                for (int y = 0; y < 5; y++)
                    for (int x = 0; x < 6; x++)
                    {
                        // Each glyph pixel becomes a 2 x 2 block, and +1 samples inside it; 'A'
                        // starts at its offset 1, 'B' at A's advance 7 plus its offset 0, so for g
                        // = 1, x = 0 the sample is at 2 * 7 + 1 = 15.
                        Color shown = box.GetPixel(2 * (7 * g + 1 - g + x) + 1, 2 * y + 1);
                        // Only the extreme levels are compared, as black and white; levels 1 and 2
                        // are not checked.
                        if (Level(g, x, y) == 3) Assert.Equal(Color.Black.ToArgb(), shown.ToArgb());
                        if (Level(g, x, y) == 0) Assert.Equal(Color.White.ToArgb(), shown.ToArgb());
                    }

            // In the character map with auto apply: pick B, draw one pixel, erase another, set its offset.
            ((ToolStripMenuItem)Field(editor, "autoApplyToolStripMenuItem")).PerformClick();
            ((ToolStripMenuItem)Field(editor, "characterMapToolStripMenuItem")).PerformClick();
            MapForm map = Application.OpenForms.OfType<MapForm>().Single();
            Application.DoEvents();
            Control grid = (Control)Field(map, "pictureBoxMap"), tile = (Control)Field(map, "panelTile");
            // A pointer x of 9 lands in the second grid cell, which the mapping box then shows as
            // 0042, the code of 'B'.
            Raise(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 7 + 2, 2, 0));
            Raise(grid, "OnClick", EventArgs.Empty);
            Assert.Equal("0042", ((TextBox)Field(map, "textBoxMapping")).Text);
            // The tile panel draws each glyph pixel 8 wide, so 8 * col + 3 hits column col: the
            // left button sets (0, 0) to level 3 and the right button clears (2, 0), as the reload
            // below shows.
            Raise(tile, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 8 * 0 + 3, 8 * 0 + 3, 0));
            Raise(tile, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 8 * 2 + 3, 8 * 0 + 3, 0));
            ((TextBox)Field(map, "textBoxOffset")).Text = "3";
            ((ToolStripMenuItem)Field(editor, "saveToolStripMenuItem")).PerformClick();
            // The save above ran while the map was still open, and the saved file already holds
            // its edits.
            map.Close();
            editor.Close();

            NFTRedit.Font back;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
                back = new NFTRedit.Font(reader);
            // Glyph 1's triplet {0, 6, 6} changed only in its first byte, to the typed offset 3;
            // glyph 0's is untouched.
            Assert.Equal(new byte[] { 3, 6, 6 }, back.Properties[1]);
            Assert.Equal(new byte[] { 1, 5, 7 }, back.Properties[0]);
            Character b = back.GetTileByCode('B');
            for (int y = 0; y < 5; y++)
                for (int x = 0; x < 6; x++)
                {
                    // Expected 'B': level 3 where the left button drew, 0 where the right button
                    // erased, the generated level elsewhere; 'C' must keep its levels.
                    int level = x == 0 && y == 0 ? 3 : x == 2 && y == 0 ? 0 : Level(1, x, y);
                    Assert.Equal(level * 85, b.Tile.GetPixel(x, y).A);
                    Assert.Equal(Level(2, x, y) * 85, back.GetTileByCode('C').Tile.GetPixel(x, y).A);
                }
        }

        /// <summary>
        /// The font with a layout 1 CMAP instead: 'C' shares glyph 0 with 'A', and no code maps to glyph 2.
        /// </summary>
        static byte[] SharedGlyphNftr()
        {
            MemoryStream ms = new MemoryStream();
            // Keeps the first 112 bytes, header through CWDH, and writes a new CMAP in place of
            // the old one.
            ms.Write(Nftr(), 0, 112);
            BinaryWriter w = new BinaryWriter(ms);
            // Size 28: 20 bytes of fields, the 1 after the code range selecting layout 1, then
            // four 16-bit glyph indexes for 'A', 'B', 'C' and one padding entry.
            w.Write(0x434D4150u); w.Write(28u); w.Write((ushort)'A'); w.Write((ushort)'C'); w.Write((ushort)1); w.Write((ushort)0); w.Write(0u);
            w.Write(new ushort[] { 0, 1, 0, 0 }.SelectMany(BitConverter.GetBytes).ToArray());
            byte[] data = ms.ToArray();
            // Byte 8 is the low byte of the header's 32-bit length, and 112 + 28 = 140 fits in it.
            data[8] = (byte)data.Length;
            return data;
        }

        [Fact]
        public void CharacterMapAppliesANegativeOffsetAndLeavesAnUnmappedTile()
        {
            string path = Path.Combine(dir, "font.nftr");
            byte[] data = SharedGlyphNftr();
            // CWDH starts at 84, plus 8 for tag and size and 8 for its fields: 100 is the first
            // byte of glyph 0's triplet, read as the signed offset.
            data[100] = 255; // glyph 0's offset: -1
            File.WriteAllBytes(path, data);
            // AutoApply is a static setting, so it is set explicitly rather than taken from
            // whatever an earlier test left.
            Utility.AutoApply = false;
            MainForm editor = new MainForm(path);
            editor.Show();
            ((ToolStripMenuItem)Field(editor, "characterMapToolStripMenuItem")).PerformClick();
            MapForm map = Application.OpenForms.OfType<MapForm>().Single();
            Application.DoEvents();
            Control grid = (Control)Field(map, "pictureBoxMap"), tile = (Control)Field(map, "panelTile");
            NFTRedit.Font font = (NFTRedit.Font)Field(editor, "font");
            Raise(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 2, 2, 0));
            Raise(grid, "OnClick", EventArgs.Empty);
            // The byte 255 is shown as -1, so the offset is read as signed.
            Assert.Equal("-1", ((TextBox)Field(map, "textBoxOffset")).Text);
            // A pixel drawn, then Apply: the offset goes back as it was.
            Raise(tile, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 3, 3, 0));
            Raise((Control)Field(map, "buttonApply"), "OnClick", EventArgs.Empty);
            // After Apply the triplet still holds 255: the signed offset survives the trip through
            // the text box.
            Assert.Equal(new byte[] { 255, 5, 7 }, font.Properties[0]);

            // Glyph 2 has no code, so it has no character to edit: a pixel drawn with auto apply leaves it.
            Utility.AutoApply = true;
            // x of 16 lands in the third cell, glyph 2, which the layout 1 table leaves without a
            // code.
            Raise(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 14 + 2, 2, 0));
            Raise(grid, "OnClick", EventArgs.Empty);
            Raise(tile, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 3, 3, 0));
            // Glyph 2 keeps level 2 (alpha 170) at (0, 0), where the same click set level 3 on 'B'
            // in the first test.
            Assert.Equal(Level(2, 0, 0) * 85, font.Tiles[2].GetPixel(0, 0).A);
            map.Close();
            editor.Close();
        }

        [Fact]
        public void FontWithCodesSharingAGlyphLoadsResizesAndSaves()
        {
            byte[] data = SharedGlyphNftr();
            NFTRedit.Font font = new NFTRedit.Font(new BinaryReader(new MemoryStream(data)));
            // 'A' and 'C' resolve to the same Character object, since both map to glyph 0.
            Assert.Same(font.GetTileByCode('A'), font.GetTileByCode('C'));
            // Grows the glyphs to 8 x 6; the old 6 x 5 pixels are checked below to stay at the top
            // left.
            font.ResizeTiles(8, 6);
            Assert.Equal(8, font.GetTileByCode('C').Tile.Width);
            MemoryStream saved = new MemoryStream();
            font.Save(new BinaryWriter(saved));
            NFTRedit.Font back = new NFTRedit.Font(new BinaryReader(new MemoryStream(saved.ToArray())));
            // The reloaded font's Length must equal the number of bytes Save wrote.
            Assert.Equal(saved.Length, back.Length);
            Assert.Equal(8, back.MaxWidth);
            for (int y = 0; y < 5; y++)
                for (int x = 0; x < 6; x++)
                    Assert.Equal(Level(0, x, y) * 85, back.GetTileByCode('C').Tile.GetPixel(x, y).A);
        }

        [Fact]
        public void AssociationsWritesTheKeysOfTheCheckedExtensions()
        {
            // Every extension from the resource starts checked; unchecking item 1 shows that an
            // unchecked extension gets no class key.
            string[] extensions = MKDS_Course_Editor.Properties.Resources.Extensions.Split(';');
            Associations assoc = new Associations();
            assoc.Show();
            Application.DoEvents();
            CheckedListBox list = (CheckedListBox)Field(assoc, "checkedListBox1");
            Assert.Equal(extensions.Length, list.CheckedItems.Count);
            list.SetItemChecked(1, false);
            ((Button)Field(assoc, "button1")).PerformClick();
            try
            {
                using (RegistryKey classes = Registry.CurrentUser.OpenSubKey("Software\\Classes"))
                {
                    // Keys go under HKEY_CURRENT_USER\Software\Classes: each extension key names
                    // the class "MKDS_Course_Editor" + extension, whose key holds the description
                    // and, for .nds, an open command quoting the executable path and %1.
                    Assert.Equal("MKDS_Course_Editor.nkm", classes.OpenSubKey(".nkm").GetValue(""));
                    Assert.Equal("NKM Course Data", classes.OpenSubKey("MKDS_Course_Editor.nkm").GetValue(""));
                    Assert.Equal("BNCL Layout", classes.OpenSubKey("MKDS_Course_Editor.bncl").GetValue(""));
                    Assert.Equal("\"" + Application.ExecutablePath + "\" \"%1\"",
                        classes.OpenSubKey("MKDS_Course_Editor.nds\\shell\\open\\command").GetValue(""));
                    Assert.Null(classes.OpenSubKey("MKDS_Course_Editor" + extensions[1]));
                }
            }
            finally
            {
                using (RegistryKey classes = Registry.CurrentUser.OpenSubKey("Software\\Classes", true))
                    foreach (string ext in extensions)
                    {
                        // Removes the keys of every extension, checked or not; the false argument
                        // keeps DeleteSubKeyTree from throwing on keys that were never written.
                        classes.DeleteSubKeyTree(ext, false);
                        classes.DeleteSubKeyTree("MKDS_Course_Editor" + ext, false);
                    }
            }
        }
    }
}
