/*
 * Drives the course editor's main window and its ROM browser end to end through their real menu
 * items, toolbar buttons, context menus and file dialogs, then checks tree contents, panel
 * controls and the bytes written to disk. Each test instance gets a fresh temporary folder, which
 * Dispose deletes. Non-public fields are reached by reflection. Answer must be called before the
 * click whose handler shows the dialog, because it arms a timer that fills the dialog in once the
 * dialog appears. Test archives come from the program's own narc.pack and are checked with
 * narc.unpack, and Rom lays two files out in a minimal ROM image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor;
using SharpNitroLib.NDS;
using Xunit;

namespace Tests
{
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, and xUnit creates one instance per test, so tests never share
        /// files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public MainWindowTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Reads an instance field, public or not, by name from the object's runtime type. A wrong
        /// name makes GetField return null, and the call then throws.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Answers the next showing of the file dialog as a user would: types the file's path in
        /// the name box of the file's folder and presses Open (or Save).
        /// </summary>
        static void Answer(FileDialog dialog, string file)
        {
            // Opens the dialog in the file's folder.
            dialog.InitialDirectory = Path.GetDirectoryName(file);
            // Depends on FileDialog having non-public fields with the names used below.
            Func<string, object> part = n => typeof(FileDialog).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
            // A Windows Forms timer ticks on the UI thread, so it keeps running while the dialog's
            // modal loop runs messages and can act on the open dialog.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                ComboBox name = (ComboBox)part("fileNameComboBox");
                // Until the name box sits on a visible form, each tick does nothing and the timer
                // keeps polling every 100 ms.
                if (name.FindForm() == null || !name.FindForm().Visible)
                    return;
                // The timer is stopped before answering, so one call answers exactly one dialog.
                timer.Stop();
                name.Text = file;
                ((Button)part("openSaveButton")).PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// Clicks a menu item or button found by field name, then runs pending messages so the
        /// handler's effects show before the next step.
        /// </summary>
        static void Click(Form f, string menuItem)
        {
            Field<ToolStripItem>(f, menuItem).PerformClick();
            Application.DoEvents();
        }

        /// <summary>A folder of files packed into a NARC by the program's own writer.</summary>
        byte[] Narc(params string[] files)
        {
            // Each call packs from its own GUID-named folder under dir, so several archives in one
            // test do not mix.
            string src = Path.Combine(dir, Guid.NewGuid().ToString());
            for (int i = 0; i < files.Length; i++)
            {
                // Names use backslashes as folder separators; they are turned into the platform's
                // separator here.
                string f = Path.Combine(src, files[i].Replace('\\', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(f));
                // Model files (.nsbmd) hold 40 zero bytes, LZ77-compressed. Any other file at
                // index i holds 6 + i bytes of value i, so the first file gets six zeros and the
                // second gets seven ones.
                File.WriteAllBytes(f, files[i].EndsWith(".nsbmd") ? NSMBe4.ROM.LZ77_FastCompress(new byte[40]) : Enumerable.Repeat((byte)i, 6 + i).ToArray());
            }
            narc.pack(src, src + ".narc");
            return File.ReadAllBytes(src + ".narc");
        }

        /// <summary>Unpacks archive bytes and returns the bytes of one of its files.</summary>
        byte[] Unpacked(byte[] archive, string file)
        {
            // The archive is written to a temporary file and unpacked into a folder named after it
            // with _unpack appended; the requested file is read from there.
            string n = Path.Combine(dir, Guid.NewGuid().ToString());
            File.WriteAllBytes(n, archive);
            narc.unpack(n, n + "_unpack");
            return File.ReadAllBytes(Path.Combine(n + "_unpack", file.Replace('\\', Path.DirectorySeparatorChar)));
        }

        /// <summary>
        /// Lists every node depth first as its full path and image index, such as
        /// "sub\\pal.nclr:7". FullPath joins names with the tree's path separator, which the
        /// expected strings give as a backslash.
        /// </summary>
        static List<string> Paths(TreeNodeCollection nodes)
        {
            List<string> paths = new List<string>();
            foreach (TreeNode n in nodes)
            {
                paths.Add(n.FullPath + ":" + n.ImageIndex);
                paths.AddRange(Paths(n.Nodes));
            }
            return paths;
        }

        /// <summary>
        /// A ROM with file 0 in the root and file 1 in the folder "data": header, file name table,
        /// allocation table, then the files 0x200-aligned.
        /// </summary>
        static byte[] Rom(byte[] a, byte[] b, string aName = "a.narc", string bName = "b.carc")
        {
            MemoryStream fnt = new MemoryStream();
            BinaryWriter w = new BinaryWriter(fnt);
            // Main table: the root's subtable is at 16, its first file ID is 0, and there are two
            // directories in all.
            w.Write(16); w.Write((ushort)0); w.Write((ushort)2);
            // The subdirectory's subtable follows the root's. The root's takes 1 + aName.Length
            // for the file entry, 7 for the "data" entry and 1 for the end byte, so for "a.narc"
            // the offset is 16 + 6 + 9 = 31. Its first file is 1 and its parent is the root.
            w.Write(16 + aName.Length + 9); w.Write((ushort)1); w.Write((ushort)0xF000);
            w.Write((byte)aName.Length); w.Write(Encoding.ASCII.GetBytes(aName));
            // 0x84 marks a directory entry with a four-character name, followed by its ID, 0xF001.
            w.Write((byte)0x84); w.Write(Encoding.ASCII.GetBytes("data")); w.Write((ushort)0xF001);
            w.Write((byte)0);
            w.Write((byte)bName.Length); w.Write(Encoding.ASCII.GetBytes(bName));
            w.Write((byte)0);
            // a starts at 0x400, and b starts at the next 0x200 boundary after a. For an a of
            // 0x250 bytes, (0x250 + 0x1FF) & ~0x1FF = 0x400, so b starts at 0x800.
            int aStart = 0x400, bStart = 0x400 + ((a.Length + 0x1FF) & ~0x1FF);
            byte[] rom = new byte[bStart + b.Length];
            // A twelve-character title, then the four-character game code.
            Encoding.ASCII.GetBytes("TESTROM     TEST").CopyTo(rom, 0);
            fnt.ToArray().CopyTo(rom, 0x200);
            // Header words at 0x40: the FNT at 0x200 and its length, then the FAT at 0x300 with 16
            // bytes. The FAT holds start and end offsets for file 0 (a) and file 1 (b).
            int[] header = { 0x200, (int)fnt.Length, 0x300, 16 }, fat = { aStart, aStart + a.Length, bStart, bStart + b.Length };
            for (int i = 0; i < 4; i++)
            {
                BitConverter.GetBytes(header[i]).CopyTo(rom, 0x40 + i * 4);
                BitConverter.GetBytes(fat[i]).CopyTo(rom, 0x300 + i * 4);
            }
            // The image length is also written at 0x80.
            BitConverter.GetBytes(rom.Length).CopyTo(rom, 0x80);
            a.CopyTo(rom, aStart);
            b.CopyTo(rom, bStart);
            return rom;
        }

        [Fact]
        public void MainWindowOpensWithTreeIconsAndOpenFilter()
        {
            using (Form1 f = new Form1())
            {
                f.Show();
                Application.DoEvents();
                // The tree's image list is expected to hold 15 icons.
                Assert.Equal(15, f.imageList1.Images.Count);
                // Filter strings alternate description and pattern, so odd indices hold patterns,
                // and indices 1 and 3 are the first two patterns.
                string[] filter = Field<OpenFileDialog>(f, "openFileDialog1").Filter.Split('|');
                // Archives first, in Save As's order; every type the Open menu handles is offered.
                Assert.Equal(new[] { "*.narc", "*.carc" }, new[] { filter[1], filter[3] });
                // Each extension must appear in some pattern. Patterns are split on ';' because
                // one entry can list several.
                foreach (string ext in "nds nkm swav swar strm kcl nsbmd nsbtx nsbtp nsbta bin sdat thp bmd bol bti tpl bmg sseq spa baa nclr".Split(' '))
                    Assert.Contains("*." + ext, filter.Where((p, i) => i % 2 == 1).SelectMany(p => p.Split(';')));
                // Save with nothing open has nothing to write.
                Click(f, "saveToolStripMenuItem");
            }
        }

        [Fact]
        public void CarcOpensIntoTreeAndSavesBack()
        {
            string carc = Path.Combine(dir, "course.carc"), replacement = Path.Combine(dir, "new.nclr");
            // The .carc here is an LZ77-compressed NARC holding a model and, in a subfolder, a
            // palette.
            File.WriteAllBytes(carc, NSMBe4.ROM.LZ77_FastCompress(Narc("course_model.nsbmd", "sub\\pal.nclr")));
            File.WriteAllBytes(replacement, new byte[] { 9, 8, 7 });
            using (Form1 f = new Form1())
            {
                f.Show();
                Answer(Field<OpenFileDialog>(f, "openFileDialog1"), carc);
                Click(f, "openToolStripMenuItem1");
                TreeView tree = Field<TreeView>(f, "treeView1");
                // Folders come first at each level, with icon 3. The palette uses icon 7 and the
                // model icon 2.
                Assert.Equal(new[] { "sub:3", "sub\\pal.nclr:7", "course_model.nsbmd:2" }, Paths(tree.Nodes));
                // The model node, Nodes[1], is drawn in blue.
                Assert.Equal(System.Drawing.Color.Blue, tree.Nodes[1].ForeColor);

                // Selects the palette, swaps in the three replacement bytes, then saves back over
                // course.carc.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Answer(Field<OpenFileDialog>(f, "openFileDialog13"), replacement);
                Click(f, "toolStripButton7");
                Click(f, "saveToolStripMenuItem");

                // Save As, Export File and Open Second File.
                Answer(Field<SaveFileDialog>(f, "saveFileDialog1"), Path.Combine(dir, "copy.narc"));
                Click(f, "saveAsToolStripMenuItem");
                Answer(Field<SaveFileDialog>(f, "saveFileDialog2"), Path.Combine(dir, "out.nclr"));
                Click(f, "toolStripButton3");
                Answer(Field<OpenFileDialog>(f, "openFileDialog2"), carc);
                Click(f, "openTextureToolStripMenuItem");
                // The second pane gets the same tree. It is sorted here because its order is not
                // checked.
                Assert.Equal(new[] { "course_model.nsbmd:2", "sub:3", "sub\\pal.nclr:7" }, Paths(Field<TreeView>(f, "treeView2").Nodes).OrderBy(p => p));
            }
            // Checked after the form is disposed: the exported palette, the palette inside the
            // Save As copy, and course.carc itself. course.carc must come back compressed, with
            // the new palette and the model unchanged.
            Assert.Equal(new byte[] { 9, 8, 7 }, File.ReadAllBytes(Path.Combine(dir, "out.nclr")));
            Assert.Equal(new byte[] { 9, 8, 7 }, Unpacked(File.ReadAllBytes(Path.Combine(dir, "copy.narc")), "sub\\pal.nclr"));
            byte[] saved = NSMBe4.ROM.LZ77_Decompress(File.ReadAllBytes(carc));
            Assert.Equal(new byte[] { 9, 8, 7 }, Unpacked(saved, "sub\\pal.nclr"));
            Assert.Equal(NSMBe4.ROM.LZ77_FastCompress(new byte[40]), Unpacked(saved, "course_model.nsbmd"));
        }

        [Fact]
        public void RomBrowserHandsNarcToFirstPaneAndSaveWritesRom()
        {
            string nds = Path.Combine(dir, "game.nds"), added = Path.Combine(dir, "added.nkm");
            // b is a compressed archive. The ROM's first file is an uncompressed NARC with a
            // nested folder.
            byte[] b = NSMBe4.ROM.LZ77_FastCompress(Narc("x.bin"));
            File.WriteAllBytes(nds, Rom(Narc("course_model.nsbmd", "sub\\deep\\pal.nclr"), b));
            File.WriteAllBytes(added, Enumerable.Repeat((byte)5, 600).ToArray());
            using (Form1 f = new Form1())
            {
                f.Show();
                Answer(Field<OpenFileDialog>(f, "openFileDialog1"), nds);
                Click(f, "openToolStripMenuItem1");
                // Opening a .nds shows the browser in f.dialog, whose first control is the ROM's
                // tree.
                TreeView romTree = (TreeView)f.dialog.Controls[0];
                // Icon 12 is for .narc, 13 for .carc and 3 for folders.
                Assert.Equal(new[] { "a.narc:12", "data:3", "data\\b.carc:13" }, Paths(romTree.Nodes));

                romTree.SelectedNode = romTree.Nodes[0];
                // The first context menu item opens the selected archive in the main window's
                // first pane.
                romTree.ContextMenuStrip.Items[0].PerformClick();
                TreeView tree = Field<TreeView>(f, "treeView1");
                Assert.Equal(new[] { "course_model.nsbmd:2", "sub:3", "sub\\deep:3", "sub\\deep\\pal.nclr:7" }, Paths(tree.Nodes).OrderBy(p => p));
                Assert.Equal(System.Drawing.Color.Blue, tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "course_model.nsbmd").ForeColor);

                // A file added to the archive makes it outgrow its place in the ROM.
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "course_model.nsbmd");
                // The file is added with the model node selected; the unpacking below finds
                // added.nkm at the archive's root.
                Answer(Field<OpenFileDialog>(f, "openFileDialog16"), added);
                Click(f, "toolStripButton6");
                // Save writes the grown archive back into game.nds.
                Click(f, "saveToolStripMenuItem");
                f.dialog.Close();
            }
            NDSRom rom = NDSRom.FromFile(nds);
            Assert.Equal(Enumerable.Repeat((byte)5, 600), Unpacked(rom.GetFileData("/a.narc"), "added.nkm"));
            Assert.Equal(NSMBe4.ROM.LZ77_FastCompress(new byte[40]), Unpacked(rom.GetFileData("/a.narc"), "course_model.nsbmd"));
            // b.carc must come back byte for byte even though a.narc grew.
            Assert.Equal(b, rom.GetFileData("/data/b.carc"));
        }

        [Fact]
        public void RomBrowserExtractsAndImportsFiles()
        {
            string nds = Path.Combine(dir, "game.nds"), extracted = Path.Combine(dir, "out.carc"), import = Path.Combine(dir, "in.carc");
            byte[] a = Narc("x.bin"), b = NSMBe4.ROM.LZ77_FastCompress(Narc("y.bin"));
            File.WriteAllBytes(nds, Rom(a, b));
            File.WriteAllBytes(import, new byte[] { 1, 2, 3 });
            using (Form1 f = new Form1())
            {
                // The browser is built directly on the ROM path, with the main window passed in.
                nds_rom browser = new nds_rom(nds, f, null);
                browser.Show();
                TreeView romTree = (TreeView)browser.Controls[0];
                // Selects data\\b.carc, the first child of the data folder.
                romTree.SelectedNode = romTree.Nodes[1].Nodes[0];
                Answer(Field<SaveFileDialog>(browser, "saveFileDialog1"), extracted);
                // Context item 2 extracts the selected file through saveFileDialog1. Item 3,
                // below, replaces it through openFileDialog1.
                romTree.ContextMenuStrip.Items[2].PerformClick();
                Assert.Equal(b, File.ReadAllBytes(extracted));

                Answer(Field<OpenFileDialog>(browser, "openFileDialog1"), import);
                romTree.ContextMenuStrip.Items[3].PerformClick();
                // Importing keeps the file's name in the ROM.
                Assert.Equal("b.carc", browser.getName(1));
                browser.Close();
            }
            NDSRom rom = NDSRom.FromFile(nds);
            // The ROM file on disk is rewritten: b.carc holds the three imported bytes, and a.narc
            // is unchanged.
            Assert.Equal(new byte[] { 1, 2, 3 }, rom.GetFileData("/data/b.carc"));
            Assert.Equal(a, rom.GetFileData("/a.narc"));
        }
   
        [Fact]
        public void RomBrowserHandsPaletteThenGraphicToThePanel()
        {
            string name = Path.Combine(dir, "pic"), nds = Path.Combine(dir, "game.nds");
            using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(16, 8))
            {
                picture.SetPixel(3, 3, System.Drawing.Color.Red);
                // Generates palette, graphic and screen files from a 16 by 8 bitmap with one red
                // pixel. The palette and the graphic become the ROM's two files.
                NSCR_Creator.Generate(picture, name + ".nclr", name + ".ncgr", name + ".nscr", false, null);
            }
            File.WriteAllBytes(nds, Rom(File.ReadAllBytes(name + ".nclr"), File.ReadAllBytes(name + ".ncgr"), "pic.nclr", "pic.ncgr"));
            using (Form1 f = new Form1())
            {
                nds_rom browser = new nds_rom(nds, f, null);
                f.Show();
                browser.Show(f);
                TreeView romTree = (TreeView)browser.Controls[0];
                Panel panel = Field<Panel>(f, "panel1");
                // A graphic before any palette shows nothing.
                romTree.SelectedNode = romTree.Nodes[1].Nodes[0];
                // Opening the graphic first adds no control to the panel.
                romTree.ContextMenuStrip.Items[0].PerformClick();
                Assert.Empty(panel.Controls);
                romTree.SelectedNode = romTree.Nodes[0];
                romTree.ContextMenuStrip.Items[0].PerformClick();
                // Once the palette is opened, the panel shows its view. The graphic opened next
                // then puts its own view at Controls[0].
                Assert.IsType<Tinke.iNCLR>(panel.Controls[0]);
                romTree.SelectedNode = romTree.Nodes[1].Nodes[0];
                romTree.ContextMenuStrip.Items[0].PerformClick();
                Assert.IsType<Tinke.iNCGR>(panel.Controls[0]);
                browser.Close();
            }
        }
   
        [Fact]
        public void SaveAsPacksTheFirstPaneAfterAClickInTheSecond()
        {
            string one = Path.Combine(dir, "one.narc"), two = Path.Combine(dir, "two.narc"), copy = Path.Combine(dir, "copy.carc");
            File.WriteAllBytes(one, Narc("a.bin"));
            File.WriteAllBytes(two, Narc("b.bin"));
            using (Form1 f = new Form1())
            {
                f.Show();
                Answer(Field<OpenFileDialog>(f, "openFileDialog1"), one);
                Click(f, "openToolStripMenuItem1");
                Answer(Field<OpenFileDialog>(f, "openFileDialog2"), two);
                Click(f, "openTextureToolStripMenuItem");
                TreeView second = Field<TreeView>(f, "treeView2");
                // Raises a left click on the second tree's first node through the protected
                // OnNodeMouseClick, as a user's click would.
                typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(second, new object[] { new TreeNodeMouseClickEventArgs(second.Nodes[0], MouseButtons.Left, 1, 0, 0) });
                // FilterIndex is 1-based, so 2 selects the dialog's second filter entry.
                Field<SaveFileDialog>(f, "saveFileDialog1").FilterIndex = 2;
                Answer(Field<SaveFileDialog>(f, "saveFileDialog1"), copy);
                Click(f, "saveAsToolStripMenuItem");
            }
            // The copy must be the first pane's archive, compressed. Its a.bin is the six zero
            // bytes that Narc writes for index 0.
            Assert.Equal(new byte[6], Unpacked(NSMBe4.ROM.LZ77_Decompress(File.ReadAllBytes(copy)), "a.bin"));
        }

        [Fact]
        public void FileWithoutExtensionOpensNothingInEitherPane()
        {
            string file = Path.Combine(dir, "README");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            using (Form1 f = new Form1())
            {
                f.Show();
                Answer(Field<OpenFileDialog>(f, "openFileDialog1"), file);
                Click(f, "openToolStripMenuItem1");
                Answer(Field<OpenFileDialog>(f, "openFileDialog2"), file);
                Click(f, "openTextureToolStripMenuItem");
                // Neither pane may add nodes for a file without an extension.
                Assert.Empty(Field<TreeView>(f, "treeView1").Nodes);
                Assert.Empty(Field<TreeView>(f, "treeView2").Nodes);
            }
        }

        [Fact]
        public void RawPaletteBinShowsItsColours()
        {
            string bin = Path.Combine(dir, "cupncl.bin");
            // Palette words in the NDS 15-bit format, with red in the low five bits, then green,
            // then blue. 0x001F is full red, 0x03E0 full green, 0x7C00 full blue and 0x7FFF all
            // three.
            ushort[] words = { 0x001F, 0x03E0, 0x7C00, 0x7FFF };
            File.WriteAllBytes(bin, words.SelectMany(BitConverter.GetBytes).ToArray());
            using (Form1 f = new Form1())
            {
                f.Show();
                Answer(Field<OpenFileDialog>(f, "openFileDialog1"), bin);
                Click(f, "openToolStripMenuItem1");
                // A channel value of 31 is scaled by 8 to 248 (0xF8), so red reads 0xFFF80000.
                // Sampling row 5 at x = 5, 15, 25 and 35 hits the centres of the four swatches. x
                // = 45 falls in the fifth slot, past the palette's end, and must read as
                // transparent black, ARGB 0.
                System.Drawing.Bitmap swatches = (System.Drawing.Bitmap)((PictureBox)Field<Panel>(f, "panel1").Controls[0]).Image;
                // 10-pixel swatches, 16 to a row, drawn up to the palette's end.
                Assert.Equal(new[] { 0xFFF80000, 0xFF00F800, 0xFF0000F8, 0xFFF8F8F8, 0u }, new[] { 5, 15, 25, 35, 45 }.Select(x => (uint)swatches.GetPixel(x, 5).ToArgb()));
            }
        }
    }
}
