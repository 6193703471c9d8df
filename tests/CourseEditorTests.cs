/*
 * Builds small course files in fresh temp folders, opens the editor forms on them and checks both
 * what the forms show and what they save. Model, Nkm and Rom produce the inputs: a model converted
 * from an OBJ of quads, a course map, and a ROM file holding compressed NARCs. The course test
 * opens that ROM through CourseSelector, takes the CourseEditor it leaves open, and reads rendered
 * pixels back with Find to compare where things are drawn. It reaches private fields and protected
 * handlers through reflection. The table-editor tests share EditAndSave and compare the saved
 * bytes against expected bytes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor;
using MKDS_Course_Editor.MKDSEditor;
using MKDS_Course_Editor.NSBMD;
using NSMBe4;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace Tests
{
    public class CourseEditorTests
    {
        static string NewDir()
        {
            // A GUID in the name keeps each call's folder apart from every other test's; nothing
            // deletes these folders.
            string dir = Path.Combine(Path.GetTempPath(), "course_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Converts an OBJ of flat quads (corners x0 y0 x1 y1 at depth z, one material each) to dir/name.
        /// </summary>
        static void Model(string dir, string name, params object[] quads)
        {
            StringBuilder obj = new StringBuilder("mtllib m.mtl\n"), mtl = new StringBuilder();
            // quads comes in groups of six: the Kd colour text, then x0, y0, x1, y1, z. For
            // example, "1 0 0", 96, 46, 104, 54, -199.5 gives a red 8x8 square centred on (100,
            // 50).
            for (int q = 0; q < quads.Length; q += 6)
            {
                float x0 = Convert.ToSingle(quads[q + 1]), y0 = Convert.ToSingle(quads[q + 2]), x1 = Convert.ToSingle(quads[q + 3]), y1 = Convert.ToSingle(quads[q + 4]), z = Convert.ToSingle(quads[q + 5]);
                // Materials are named after the group's start index (m0, m6, ...), so the first
                // quad's material is m0, the name the course's texture animation targets.
                mtl.Append("newmtl m" + q + "\nKd " + quads[q] + "\n");
                // Face indices -4..-1 count back from the last vertex written, so each quad uses
                // its own four corners whatever came before.
                obj.Append($"v {x0} {y0} {z}\nv {x1} {y0} {z}\nv {x1} {y1} {z}\nv {x0} {y1} {z}\nusemtl m{q}\nf -4 -3 -2 -1\n");
            }
            File.WriteAllText(Path.Combine(dir, "m.mtl"), mtl.ToString());
            File.WriteAllText(Path.Combine(dir, "m.obj"), obj.ToString());
            new Obj2Nsbmd().Convert(Path.Combine(dir, "m.obj"), Path.Combine(dir, name));
        }

        /// <summary>
        /// An NKM holding an OBJI section, one item box (6500) at (x, y, z), stored scale 1, not a
        /// time-trial object, and a CAME section of one camera with 1, 2 and 3 after its first position.
        /// </summary>
        static byte[] Nkm(float x, float y, float z)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // The OBJI section written next takes 4 + 4 + 36 + 24 = 68 bytes, so 0 and 68 are
            // where OBJI and CAME begin after the 16 header bytes.
            w.Write(Encoding.ASCII.GetBytes("NKMD")); w.Write((short)0x25); w.Write((short)16); w.Write(0); w.Write(68);
            w.Write(Encoding.ASCII.GetBytes("OBJI")); w.Write(1);
            // Position, rotation and scale are written as value times 4096, truncated. For
            // example, z = -196 is stored as -802816.
            foreach (float f in new[] { x, y, z, 0, 0, 0, 1, 1, 1 }) w.Write((int)(f * 4096));
            // The object id bytes 0x65 0x00 are what the tree later lists as "6500". They are
            // followed by route -1, 16 setting bytes and a final zero int.
            w.Write(new byte[] { 0x65, 0x00 }); w.Write((short)-1); w.Write(new byte[16]); w.Write(0);
            w.Write(Encoding.ASCII.GetBytes("CAME")); w.Write(1);
            // These are twelve values of which the 4th to 6th are 1, 2 and 3; the test reads them
            // back as Zero1..Zero3. The 28 zero bytes fill the rest of the entry.
            foreach (float f in new[] { 0, 0, 0, 1, 2, 3, 0, 0, 0, 0, 0, 0 }) w.Write((int)(f * 4096));
            w.Write(new byte[28]);
            return ms.ToArray();
        }

        /// <summary>
        /// A ROM (header, file names, allocation table) with /data/Course/test.carc and
        /// /data/Main/MapObj.carc, each a folder packed as a NARC and LZ77-compressed.
        /// </summary>
        static string Rom(string course, string mapObj)
        {
            string dir = NewDir();
            List<byte[]> files = new List<byte[]>();
            foreach (string folder in new[] { course, mapObj })
            {
                // Both folders go through the same a.narc path; it is read back and compressed
                // before the next pack overwrites it.
                narc.pack(folder, Path.Combine(dir, "a.narc"));
                files.Add(ROM.LZ77_Compress(File.ReadAllBytes(Path.Combine(dir, "a.narc")), true));
            }
            // These are the name subtables. A length byte with 0x80 set marks a folder and is
            // followed by its id (0xF001 for data, 0xF002 and 0xF003 for Course and Main); a zero
            // byte ends each list.
            byte[][] subs = {
                Bytes(0x84, "data", 0x01, 0xF0, 0), Bytes(0x86, "Course", 0x02, 0xF0, 0x84, "Main", 0x03, 0xF0, 0),
                Bytes(9, "test.carc", 0), Bytes(11, "MapObj.carc", 0) };
            MemoryStream fnt = new MemoryStream();
            BinaryWriter w = new BinaryWriter(fnt);
            // The main table has four 8-byte entries, so the first subtable starts at 32. Each
            // entry holds its subtable offset, first file id and parent; the root entry's parent
            // field holds the folder count 4.
            int sub = 32;
            ushort[] first = { 0, 0, 0, 1 }, parent = { 4, 0xF000, 0xF001, 0xF001 };
            for (int i = 0; i < 4; i++) { w.Write(sub); w.Write(first[i]); w.Write(parent[i]); sub += subs[i].Length; }
            foreach (byte[] s in subs) w.Write(s);

            MemoryStream rom = new MemoryStream();
            w = new BinaryWriter(rom);
            // The FAT follows the name table directly; it is 16 bytes, a start and end offset for
            // each of the two files, and the file data comes after it.
            uint fntOffset = 0x200, fatOffset = fntOffset + (uint)fnt.Length, data = fatOffset + 16;
            // The header words at 0x40 give the name table's offset and size, then the FAT's
            // offset and size.
            rom.Position = 0x40;
            w.Write(fntOffset); w.Write((uint)fnt.Length); w.Write(fatOffset); w.Write(16u);
            rom.Position = fntOffset;
            w.Write(fnt.ToArray());
            // File 1's start equals file 0's end, so the two files are stored back to back.
            w.Write(data); w.Write(data + (uint)files[0].Length); w.Write(data + (uint)files[0].Length); w.Write(data + (uint)(files[0].Length + files[1].Length));
            w.Write(files[0]); w.Write(files[1]);
            File.WriteAllBytes(Path.Combine(dir, "game.nds"), rom.ToArray());
            return Path.Combine(dir, "game.nds");
        }

        static byte[] Bytes(params object[] parts)
        {
            List<byte> bytes = new List<byte>();
            foreach (object p in parts)
            {
                // Numbers must fit in a byte, or Convert.ToByte throws.
                if (p is string s) bytes.AddRange(Encoding.ASCII.GetBytes(s));
                else bytes.Add(Convert.ToByte(p));
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Repaints the view and returns the middle of the pixels of the given colour (red or blue), in
        /// the control's coordinates.
        /// </summary>
        static PointF Find(Control view, bool red)
        {
            byte[] px = new byte[view.Width * view.Height * 4];
            PaintEventHandler read = (s, e) => GL.ReadPixels(0, 0, view.Width, view.Height, OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte, px);
            // The handler is attached last and only for this one Refresh, which paints
            // synchronously, so ReadPixels runs inside the paint after the handlers already
            // attached have drawn.
            view.Paint += read;
            view.Refresh();
            view.Paint -= read;
            float sx = 0, sy = 0; int n = 0;
            for (int i = 0; i < px.Length; i += 4)
                if ((red ? px[i] : px[i + 2]) > 200 && px[i + 1] < 60 && (red ? px[i + 2] : px[i]) < 60)
                {
                    // GL rows count from the bottom, so the row is flipped. Pixel i/4 lies in row
                    // i/4/Width, giving y = Height - 1 - row in control coordinates.
                    sx += i / 4 % view.Width; sy += view.Height - 1 - i / 4 / view.Width; n++;
                }
            Assert.True(n > 0, red ? "no red" : "no blue");
            return new PointF(sx / n, sy / n);
        }

        /// <summary>
        /// A course 800 units wide, 200 in front of the camera, with a red mark at (100, 50); the item
        /// box (a blue square, 8 wide at the stored scale 1, which item boxes divide by 32) stands
        /// just in front of the mark. The course model is scaled by 64, the box by 1.
        /// </summary>
        [Fact]
        public void SelectorOpensRomCourseWithObjectOnItsPointAndClickSelectsIt()
        {
            string course = NewDir(), mapObj = NewDir(), models = NewDir();
            // This is a grey 800x800 quad at z -200, with the red 8x8 mark half a unit in front of
            // it.
            Model(models, "course_model.nsbmd", "0.5 0.5 0.5", -400, -400, 400, 400, -200, "1 0 0", 96, 46, 104, 54, -199.5);
            Model(models, "itembox.nsbmd", "0 0 1", -4, -4, 4, 4, 0);
            File.Copy(Path.Combine(models, "course_model.nsbmd"), Path.Combine(course, "course_model.nsbmd"));
            File.Copy(Path.Combine(models, "itembox.nsbmd"), Path.Combine(mapObj, "itembox.nsbmd"));
            // The item box stands at z -196, in front of the red mark at -199.5.
            File.WriteAllBytes(Path.Combine(course, "course_map.nkm"), Nkm(100, 50, -196));
            // A texture animation of the course's grey material, long enough not to wrap while shown.
            float[][] still = { new float[1000] }, one = { Enumerable.Repeat(1f, 1000).ToArray() };
            // Scales of one with zero rotation and translation leave the texture unchanged. 1000
            // frames keep the counters from wrapping during the 300 ms wait.
            MKDS_Course_Editor.NSBTA.NSBTA.Write(new MKDS_Course_Editor.NSBTA.NSBTA.NSBTA_File { Name = "course_model", MAT = new MKDS_Course_Editor.NSBTA.NSBTA.MAT_ {
                num_objs = 1, frames = 1000, names = new[] { "m0" }, scaleS = one, scaleT = one, rotate = still, transS = still, transT = still } },
                Path.Combine(course, "course_model.nsbta"));

            // These camera values are static, so they are reset here to keep other tests from
            // changing the view.
            CourseEditor.X = CourseEditor.Y = CourseEditor.ang = CourseEditor.dist = CourseEditor.elev = 0;
            // Disposing the selector after button1 leaves the CourseEditor it opened on screen.
            using (CourseSelector s = new CourseSelector(Rom(course, mapObj)))
            {
                s.Show();
                ListBox list = (ListBox)s.Controls.Find("listBox1", true)[0];
                Assert.Equal(new object[] { "test" }, list.Items.Cast<object>());
                list.SelectedIndex = 0;
                ((Button)s.Controls.Find("button1", true)[0]).PerformClick();
            }
            using (CourseEditor f = Application.OpenForms.OfType<CourseEditor>().Single())
            {
                // The editor's timer advances the course's texture animation while it is shown.
                for (System.Diagnostics.Stopwatch w = System.Diagnostics.Stopwatch.StartNew(); w.ElapsedMilliseconds < 300; System.Threading.Thread.Sleep(10))
                    Application.DoEvents();
                // aniframeS is private; a first counter above zero shows the timer has already
                // drawn with animation.
                Assert.True(((List<int[]>)typeof(CourseEditor).GetField("aniframeS", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f))[0][0] > 0);
                Assert.Equal(new[] { "6500" }, ((TreeView)f.Controls.Find("treeView1", true)[0]).Nodes.Cast<TreeNode>().Select(n => n.Text));
                nkm.CAMe came = ((nkm.nkmFile)typeof(CourseEditor).GetField("m", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).CAME.Items[0];
                Assert.Equal(new[] { 1f, 2f, 3f }, new[] { came.Zero1, came.Zero2, came.Zero3 });
                Control view = f.Controls.Find("simpleOpenGlControl1", true)[0];
                ToolStripButton timeTrials = (ToolStripButton)((ToolStrip)f.Controls.Find("toolStrip1", true)[0]).Items[0];
                // With Time Trials on, the box (no time-trial object) is hidden and the mark shows.
                timeTrials.PerformClick();
                // The first click hides the box so the red mark beneath it can be found; the
                // second click shows the box again.
                PointF mark = Find(view, true);
                timeTrials.PerformClick();
                PointF box = Find(view, false);
                // The box must land within 3 pixels of the mark on both axes.
                Assert.True(Math.Abs(mark.X - box.X) < 3 && Math.Abs(mark.Y - box.Y) < 3, mark + " " + box);

                PropertyGrid grid = (PropertyGrid)f.Controls.Find("propertyGrid1", true)[0];
                MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
                // A click on the course beside the box selects nothing; one on the box selects it.
                mouseUp.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
                // Point (10, 10) lies on the grey course, far from the box, so nothing is
                // selected.
                Assert.Null(grid.SelectedObject);
                mouseUp.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)box.X, (int)box.Y, 0) });
                // 100 is the x position written into the NKM.
                Assert.Equal(100f, grid.SelectedObject.GetType().GetProperty("X").GetValue(grid.SelectedObject));

                // The box's tree node selects the box, entry 1 after the course model.
                TreeView tree = (TreeView)f.Controls.Find("treeView1", true)[0];
                typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] {
                    new TreeNodeMouseClickEventArgs(tree.Nodes[0], MouseButtons.Left, 1, 0, 0) });
                // The box's node selects entry 1, so the private selected field holds 1.
                Assert.Equal(1, typeof(CourseEditor).GetField("selected", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
            }
        }

        /// <summary>
        /// Shows the editor, sets one cell, clicks Save and returns the cells of the first column
        /// shown before the edit.
        /// </summary>
        static object[] EditAndSave(Form f, int row, int column, object value)
        {
            f.Show();
            // DoEvents lets the form finish loading and fill the grid before it is read.
            Application.DoEvents();
            DataGridView grid = (DataGridView)f.Controls.Find("dataGridView1", true)[0];
            // The cells of the edited column are captured before the edit.
            object[] shown = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value).ToArray();
            // The value is passed as text, which the editor converts on save.
            grid.Rows[row].Cells[column].Value = value;
            ((ToolStrip)f.Controls.Find("toolStrip1", true)[0]).Items[0].PerformClick();
            return shown;
        }

        [Fact]
        public void StaffGhostTimeEditsATime()
        {
            string path = Path.Combine(NewDir(), "staff_ghost_time.bin");
            // These are two little-endian uints, 10000 and 20000. Setting row 1 to 70000 (0x11170)
            // should store 70 11 01 00.
            File.WriteAllBytes(path, Bytes(0x10, 0x27, 0, 0, 0x20, 0x4E, 0, 0));
            using (StaffGhostTime f = new StaffGhostTime(path))
                Assert.Equal(new object[] { 10000u, 20000u }, EditAndSave(f, 1, 1, "70000"));
            Assert.Equal(Bytes(0x10, 0x27, 0, 0, 0x70, 0x11, 1, 0), File.ReadAllBytes(path));
        }

        [Fact]
        public void KartOffsetDataEditsAnOffsetAndKeepsTheRest()
        {
            string path = Path.Combine(NewDir(), "kartoffsetdata.bin");
            // The first int 0x1800 over 4096 shows as 1.5. -0.25 times 4096 is -1024, stored as 00
            // FC FF FF; the other bytes stay unchanged.
            File.WriteAllBytes(path, Bytes(0, 0x18, 0, 0, 0, 0, 0, 0, 0, 0xF0, 0xFF, 0xFF, 7, 9));
            using (MKDS_Course_Editor.kartoffsetdata.kartoffsetdata f = new MKDS_Course_Editor.kartoffsetdata.kartoffsetdata(path))
                Assert.Equal(new object[] { 1.5f }, EditAndSave(f, 0, 0, "-0.25"));
            Assert.Equal(Bytes(0, 0xFC, 0xFF, 0xFF, 0, 0, 0, 0, 0, 0xF0, 0xFF, 0xFF, 7, 9), File.ReadAllBytes(path));
        }

        [Fact]
        public void MissionEditsAValue()
        {
            string path = Path.Combine(NewDir(), "test.mr");
            // These are ints 1 and -2, then a lone byte. 300 is stored as 2C 01 00 00, and the
            // trailing 5 must survive.
            File.WriteAllBytes(path, Bytes(1, 0, 0, 0, 0xFE, 0xFF, 0xFF, 0xFF, 5));
            using (mission f = new mission(path))
                Assert.Equal(new object[] { 1, -2 }, EditAndSave(f, 1, 1, "300"));
            Assert.Equal(Bytes(1, 0, 0, 0, 0x2C, 1, 0, 0, 5), File.ReadAllBytes(path));
        }

        /// <summary>
        /// MESGbmg1 with INF1 (two entries of 8 bytes: text offset, attribute), DAT1 ("Hi" and a
        /// colour escape between "A" and "B") and a MID1 section that is kept as it is.
        /// </summary>
        [Fact]
        public void BmgEditsAMessageAndKeepsEscapesAndSections()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms, Encoding.Unicode);
            // The header holds the magic, a size of 0, 3 sections and the byte 2, padded to 32
            // bytes. The writer's Encoding.Unicode writes chars as UTF-16LE.
            w.Write(Encoding.ASCII.GetBytes("MESGbmg1")); w.Write(0); w.Write(3); w.Write((byte)2); w.Write(new byte[15]);
            w.Write(Encoding.ASCII.GetBytes("INF1")); w.Write(32); w.Write((short)2); w.Write((short)8); w.Write(0);
            // DAT1 starts with a zero char, so "Hi" is at offset 2. "Hi" and its terminator end at
            // 8, where the second message starts; 7 and 9 are the attributes.
            w.Write(2); w.Write(7); w.Write(8); w.Write(9);
            w.Write(Encoding.ASCII.GetBytes("DAT1")); w.Write(32);
            w.Write((short)0); w.Write("Hi".ToCharArray()); w.Write((short)0);
            // The 0x1A escape is followed by bytes 6, 0, 0, 3, which the grid shows as {06000003}.
            w.Write('A'); w.Write((short)0x1A); w.Write(new byte[] { 6, 0, 0, 3 }); w.Write('B'); w.Write((short)0); w.Write(0);
            w.Write(Encoding.ASCII.GetBytes("MID1")); w.Write(16); w.Write(0x12345678); w.Write(0);
            byte[] file = ms.ToArray();
            string path = Path.Combine(NewDir(), "test.bmg");
            File.WriteAllBytes(path, file);

            byte[] saved;
            using (bmg f = new bmg(path))
            {
                Assert.Equal(new object[] { "Hi", "A{06000003}B" }, EditAndSave(f, 0, 1, "Hello"));
                // file_ holds the bytes the form built on save; they must match the file written.
                saved = f.file_;
            }
            Assert.Equal(saved, File.ReadAllBytes(path));
            // The size at offset 8 must become the real file length after the message grows.
            Assert.Equal(saved.Length, BitConverter.ToInt32(saved, 8));
            // MID1, the last 16 bytes, must come through unchanged.
            Assert.Equal(file.Skip(file.Length - 16), saved.Skip(saved.Length - 16));
            // Reopening the saved file checks that the new text and the escape read back.
            using (bmg f = new bmg(path))
            {
                f.Show();
                DataGridView grid = (DataGridView)f.Controls.Find("dataGridView1", true)[0];
                Assert.Equal(new object[] { "Hello", "A{06000003}B" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
            }
        }
    }
}
