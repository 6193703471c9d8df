/*
 * Builds small NKM course files byte by byte in fresh temporary folders, opens each one in the nkm
 * editor form and works its list views, property grids, tool-strip buttons and map control,
 * reading their private fields by reflection. The entry bytes come from E, Section and PathEntry,
 * and Nkm puts the header and offset table in front of them. Open shows the form and pumps
 * messages before any control is read. Each test then checks that a change reaches three places
 * together: the parsed section items under m, the rows of the matching list view and the map's
 * marker lists. The last test also converts a textured OBJ square into a model, so that the GL
 * preview windows have something to draw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor;
using MKDS_Course_Editor.NSBMD;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace Tests
{
    public class NkmEditorTests
    {
        /// <summary>
        /// One entry: floats as 20.12 fixed point, other values as their own little-endian bytes.
        /// </summary>
        static byte[] E(params object[] values)
        {
            // The loop writes values in argument order with no padding or alignment, so a caller
            // lays out an entry field by field in the order the format reads them.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            foreach (object v in values)
            {
                // A float is scaled by 4096 and truncated to int, so 1f is written as 4096, 0.5f
                // as 2048 and 90f as 368640. A value of any type not listed here must be a byte
                // array, or the cast throws.
                if (v is float f) w.Write((int)(f * 4096));
                else if (v is int i) w.Write(i);
                else if (v is short s) w.Write(s);
                else if (v is byte b) w.Write(b);
                else if (v is sbyte sb) w.Write(sb);
                else w.Write((byte[])v);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Zero-filled bytes for the fields the tests leave at zero.
        /// </summary>
        static byte[] B(int n) { return new byte[n]; }

        /// <summary>
        /// A section is its four ASCII letters, then the entry count as a little-endian int, then
        /// the entries back to back. For example, CPAT with one PathEntry takes 4 + 4 + 12 = 20
        /// bytes.
        /// </summary>
        static byte[] Section(string id, params byte[][] entries)
        {
            return Encoding.ASCII.GetBytes(id).Concat(BitConverter.GetBytes(entries.Length)).Concat(entries.SelectMany(x => x)).ToArray();
        }

        /// <summary>
        /// A 12-byte entry: the two shorts, one sbyte 1, five sbytes -1 and a zero short. CPAT,
        /// IPAT and EPAT each get one with start 0 and length 1.
        /// </summary>
        static byte[] PathEntry(short start, short length) { return E(start, length, (sbyte)1, (sbyte)-1, (sbyte)-1, (sbyte)-1, (sbyte)-1, (sbyte)-1, (short)0); }

        /// <summary>
        /// A race course (EPOI/EPAT) or a battle course (MEPO/MEPA) with every other section. Route 0
        /// has 2 points far out on X, route 1 has 3 points on the Z axis; camera 1 follows route 1
        /// and looks at the origin. With a model, course_model.nsbmd is written beside it.
        /// </summary>
        static string Nkm(bool battle, bool model = false)
        {
            // Seventeen sections in the order of the Sections array. The battle flag puts either
            // EPOI/EPAT or MEPO/MEPA into the same two slots. POIT holds route 0's points at X 100
            // and route 1's points at Z 5, 6 and 7, which matches the PATH counts 2 and 3. STAG is
            // written without an entry count, only its id, the shorts 1 and 3 and eight zero
            // bytes. The two CAME entries differ in the first short after their 16 zero bytes, 0
            // and 1.
            var s = new List<byte[]>
            {
                Section("OBJI", E(1f, 2f, 3f, 0f, 90f, 0f, 1f, 1f, 1f, new byte[] { 1, 0 }, (short)-1, new byte[] { 0, 0, 0, 2 }, B(4), B(4), B(4), 1)),
                Section("PATH", E((byte)0, (byte)0, (short)2), E((byte)1, (byte)1, (short)3)),
                Section("POIT", E(100f, 0f, 0f, (short)0, (short)0, B(4)), E(100f, 0f, 1f, (short)1, (short)0, B(4)),
                    E(0f, 0f, 5f, (short)0, (short)0, B(4)), E(0f, 0f, 6f, (short)1, (short)0, B(4)), E(0f, 0f, 7f, (short)2, (short)0, B(4))),
                Encoding.ASCII.GetBytes("STAG").Concat(E((short)1, (short)3, B(8))).ToArray(),
                Section("KTPS", E(0.5f, 0.5f, 0f, 0f, 0f, 0f, B(2), (short)-1)),
                Section("KTPJ", E(1f, 2f, 3f, 0f, 0f, 0f, (short)0, (short)0, 7)),
                Section("KTP2", E(1f, 2f, 3f, 0f, 0f, 0f, B(2), (short)-1)),
                Section("KTPC", E(1f, 2f, 3f, 0f, 0f, 0f, B(2), (short)-1)),
                Section("KTPM", E(1f, 2f, 3f, 0f, 0f, 0f, B(2), (short)-1)),
                Section("CPOI", E(1f, 2f, 3f, 4f, 0f, 1f, B(4), B(4), (short)0, (short)-1)),
                Section("CPAT", PathEntry(0, 1)),
                Section("IPOI", E(1f, 2f, 3f, B(4), B(4))),
                Section("IPAT", PathEntry(0, 1)),
                battle ? Section("MEPO", E(1f, 2f, 3f, 10f, B(4), B(4))) : Section("EPOI", E(1f, 2f, 3f, 10f, B(4), B(4))),
                battle ? Section("MEPA", E(B(4), B(4), B(4), B(4), B(4))) : Section("EPAT", PathEntry(0, 1)),
                Section("AREA", E(1f, 2f, 3f, 1f, 1f, 1f, B(40), B(3), (sbyte)0, B(4))),
                Section("CAME", E(0f, 0f, 5f, 1f, 2f, 3f, 0f, 0f, 0f, 0f, 0f, 0f, B(16), (short)0, (short)0, (short)0, (short)0, (short)-1, B(2)),
                    E(0f, 0f, 5f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, B(16), (short)1, (short)0, (short)0, (short)0, (short)-1, B(2)))
            };
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // The header is NKMD, a zero short, then the header length 8 + 4 × 17 = 76, which
            // covers the fixed eight bytes plus one offset per section.
            w.Write(Encoding.ASCII.GetBytes("NKMD")); w.Write((short)0); w.Write((short)(8 + 4 * s.Count));
            // Offsets count from the end of the header. The first section is at 0, and each later
            // one starts where the previous one's bytes end. OBJI's single entry is 60 bytes, so
            // PATH's offset is 4 + 4 + 60 = 68.
            int offset = 0;
            foreach (byte[] x in s) { w.Write(offset); offset += x.Length; }
            // The section bytes follow the offset table in the same order as the offsets.
            foreach (byte[] x in s) w.Write(x);
            // Each call gets its own folder, so tests never share files. The model, when asked
            // for, is written beside course_map.nkm as course_model.nsbmd.
            string dir = Path.Combine(Path.GetTempPath(), "nkm_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "course_map.nkm"), ms.ToArray());
            if (model)
            {
                // A 2 x 2 blue square around the origin, facing +Z.
                using (Bitmap b = new Bitmap(8, 8))
                {
                    // An 8 × 8 texture filled with blue, saved as PNG for the material below.
                    using (Graphics g = Graphics.FromImage(b))
                        g.Clear(Color.Blue);
                    b.Save(Path.Combine(dir, "t.png"));
                }
                File.WriteAllText(Path.Combine(dir, "t.mtl"), "newmtl tex\nKd 1 1 1\nmap_Kd t.png\n");
                // OBJ indices start at 1, so the face line f 1/1 2/2 3/3 4/4 joins all four
                // vertices in order, each paired with its texture coordinate.
                File.WriteAllText(Path.Combine(dir, "sq.obj"), "mtllib t.mtl\nv -1 -1 0\nv 1 -1 0\nv 1 1 0\nv -1 1 0\n" +
                    "vt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\nusemtl tex\nf 1/1 2/2 3/3 4/4\n");
                // The converted square is what the model and camera previews in the last test are
                // expected to show as blue.
                new Obj2Nsbmd().Convert(Path.Combine(dir, "sq.obj"), Path.Combine(dir, "course_model.nsbmd"));
            }
            return Path.Combine(dir, "course_map.nkm");
        }

        static nkm Open(string path)
        {
            // DoEvents after Show handles the pending window messages before the test reads any
            // control.
            nkm f = new nkm(path);
            f.Show();
            Application.DoEvents();
            return f;
        }

        static object F(object o, string name)
        {
            // Reads an instance field by name, public or not. If no field has that name, GetField
            // returns null, GetValue then throws NullReferenceException, and the test fails.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        static T C<T>(nkm f, string name) { return (T)F(f, name); }

        /// <summary>
        /// m.&lt;section&gt;.Items of the open form.
        /// </summary>
        static IList Items(nkm f, string section) { return (IList)F(F(F(f, "m"), section), "Items"); }

        /// <summary>
        /// The map control keeps a list of drawn markers per section, in a field named after that
        /// section.
        /// </summary>
        static IList Map(nkm f, string section) { return (IList)F(F(f, "nkmEditorControl1"), section); }

        static void Select(nkm f, int list, int row)
        {
            // List and grid numbers are the Sections index plus one, so list 3 is POIT, list 6 is
            // KTPJ and list 19 is CAME.
            ListView lv = C<ListView>(f, "listView" + list);
            // The page holding the list becomes current first. A row of -1 only clears the
            // selection. DoEvents lets the selection events update the grid and buttons before the
            // caller looks at them.
            C<TabControl>(f, "tabControl1").SelectedTab = (TabPage)lv.Parent;
            lv.SelectedIndices.Clear();
            if (row >= 0)
                lv.Items[row].Selected = true;
            Application.DoEvents();
        }

        /// <summary>
        /// Moves the grid to another row, which stores its edits.
        /// </summary>
        static void Commit(PropertyGrid g)
        {
            // Moves to the first sibling of the selected grid row, or to the second if the first
            // is already selected, so the row needs at least two siblings.
            GridItemCollection items = g.SelectedGridItem.Parent.GridItems;
            g.SelectedGridItem = items[0] == g.SelectedGridItem ? items[1] : items[0];
        }

        /// <summary>
        /// PerformClick runs the button's handler at once, and DoEvents then handles any messages
        /// it queued.
        /// </summary>
        static void Click(nkm f, int button) { C<ToolStripButton>(f, "toolStripButton" + button).PerformClick(); Application.DoEvents(); }

        /// <summary>
        /// Index i names listView i + 1. All nineteen are listed, though a course file holds only
        /// one of the EPOI/EPAT and MEPO/MEPA pairs.
        /// </summary>
        static readonly string[] Sections = { "OBJI", "PATH", "POIT", "STAG", "KTPS", "KTPJ", "KTP2", "KTPC", "KTPM", "CPOI", "CPAT", "IPOI", "IPAT", "EPOI", "EPAT", "MEPO", "MEPA", "AREA", "CAME" };

        [Fact]
        public void OpensEverySectionWithItsTabsAndMap()
        {
            using (nkm f = Open(Nkm(false)))
            {
                // Expected rows in Sections order: 2 routes, 5 route points, 2 cameras, none for
                // MEPO and MEPA on a race course, and one for every other section.
                int[] rows = { 1, 2, 5, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 1, 2 };
                for (int i = 0; i < 19; i++)
                {
                    ListView lv = C<ListView>(f, "listView" + (i + 1));
                    Assert.True(rows[i] == lv.Items.Count, Sections[i]);
                    // Each row must carry exactly one sub-item per column.
                    foreach (ListViewItem r in lv.Items)
                        Assert.True(r.SubItems.Count == lv.Columns.Count, Sections[i]);
                }
                // OBJI column 1 shows X formatted in the current culture, hence 1f.ToString().
                // Column 10 shows the two ObjectID bytes in file order as hex, so { 1, 0 } reads
                // 0100.
                Assert.Equal(1f.ToString(), C<ListView>(f, "listView1").Items[0].SubItems[1].Text);
                Assert.Equal("0100", C<ListView>(f, "listView1").Items[0].SubItems[10].Text);
                // STAG column 1 shows its second short, 3. KTPJ column 9 shows the trailing int 7.
                // CAME columns 4 to 6 show the first camera's second float triple, 1, 2, 3.
                Assert.Equal("3", C<ListView>(f, "listView4").Items[0].SubItems[1].Text);
                Assert.Equal("7", C<ListView>(f, "listView6").Items[0].SubItems[9].Text);
                Assert.Equal(new[] { "1", "2", "3" }, new[] { 4, 5, 6 }.Select(i => C<ListView>(f, "listView19").Items[0].SubItems[i].Text));
                // A race course hides the battle pages; the map holds every drawn point.
                var tabs = C<TabControl>(f, "tabControl1").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
                // 17 pages remain. The MEPO and MEPA pages are absent, while EPOI and EPAT stay.
                Assert.Equal(17, tabs.Length);
                Assert.DoesNotContain("MEPO", tabs);
                Assert.Contains("EPAT", tabs);
                // Each checked section has as many map markers as it has list rows, including 5
                // for POIT and 2 for CAME.
                Assert.Equal(new[] { 1, 5, 1, 1, 1, 1, 1, 1, 1, 1, 2 }, new[] { "OBJI", "POIT", "KTPS", "KTPJ", "KTP2", "KTPC", "KTPM", "CPOI", "IPOI", "EPOI", "CAME" }.Select(x => Map(f, x).Count));
                // A fixed form size gives the map a known size and centre before it is drawn into
                // a bitmap.
                f.Size = new Size(1000, 560);
                Control map = C<Control>(f, "nkmEditorControl1");
                using (Bitmap b = new Bitmap(map.Width, map.Height))
                {
                    map.DrawToBitmap(b, new Rectangle(0, 0, map.Width, map.Height));
                    // The start point (no visible marker art) is a red dot at the map's middle.
                    Color c = b.GetPixel(map.Width / 2, map.Height / 2);
                    // Strong red with almost no green at the exact centre is the start-point dot
                    // at (0.5, 0.5, 0).
                    Assert.True(c.R > 200 && c.G < 50, c.ToString());
                }
                // Its bounds are the dot's too.
                Assert.Equal(48f, ((MKDS_Course_Editor.NKM.NkmObjiPoint)Map(f, "KTPS")[0]).GetMinX(1, 100));
            }
            // The same file as a battle course: MEPO and MEPA get one row each, STAG's second
            // column gets a new header, and the pages swap the other way round.
            using (nkm f = Open(Nkm(true)))
            {
                Assert.Single(C<ListView>(f, "listView16").Items);
                Assert.Single(C<ListView>(f, "listView17").Items);
                Assert.Equal("Nr of Seconds", C<ListView>(f, "listView4").Columns[1].Text);
                var tabs = C<TabControl>(f, "tabControl1").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
                Assert.DoesNotContain("EPOI", tabs);
                Assert.Contains("MEPA", tabs);
            }
        }

        [Fact]
        public void GridEditLandsInFileListAndMap()
        {
            using (nkm f = Open(Nkm(false)))
            {
                // Edits are made on the object the grid shows and are checked only after Commit
                // moves the grid to another row.
                PropertyGrid g = C<PropertyGrid>(f, "propertyGrid1");
                Select(f, 1, 0);
                var o = (nkm.NKMObject)g.SelectedObject;
                o.X = 12.5f;
                // Setting1 as the uint 0x1A becomes the bytes { 0, 0, 0, 0x1A }, and ObjectID
                // 0x0203 becomes { 2, 3 }, both high byte first. The list column then reads 0203.
                o.Setting1 = 0x1Au;
                o.ObjectID = (ushort)0x0203;
                Commit(g);
                var obj = (nkm.OBJi)Items(f, "OBJI")[0];
                Assert.Equal(12.5f, obj.TransX);
                Assert.Equal(new byte[] { 0, 0, 0, 0x1A }, obj.Setting1);
                Assert.Equal(new byte[] { 2, 3 }, obj.ObjectID);
                Assert.Equal("0203", C<ListView>(f, "listView1").Items[0].SubItems[10].Text);
                // The OBJI marker on the map follows the edited X as well.
                Assert.Equal(12.5f, ((MKDS_Course_Editor.NKM.NkmObjiPoint)Map(f, "OBJI")[0]).X);

                // The item point's index goes to its own column; the route point's number and the
                // battle path's values to the fields the two halves of their grid objects share.
                Select(f, 6, 0);
                // KTPJ has its own grid, propertyGrid6, which Commit must move rather than
                // propertyGrid1.
                var j = (nkm.KTPJObject)C<PropertyGrid>(f, "propertyGrid6").SelectedObject;
                j.Index = 9;
                Commit(C<PropertyGrid>(f, "propertyGrid6"));
                Assert.Equal("9", C<ListView>(f, "listView6").Items[0].SubItems[9].Text);
                Assert.Equal(9, ((nkm.KTPj)Items(f, "KTPJ")[0]).Index);
                // POIT row 1 is route 0's second point, read from the file with Nr 1.
                Select(f, 3, 1);
                PropertyGrid p = C<PropertyGrid>(f, "propertyGrid3");
                Assert.Equal((short)1, ((nkm.POITObject)p.SelectedObject).Nr);
                ((nkm.POITObject)p.SelectedObject).Nr = 4;
                Commit(p);
                Assert.Equal((short)4, ((nkm.POIt)Items(f, "POIT")[1]).Nr);
            }
        }

        [Fact]
        public void AddDeleteAndMoveKeepFileListAndMapAligned()
        {
            using (nkm f = Open(Nkm(false)))
            {
                // Section, list, add button, delete button.
                var add = new[] { ("PATH", 2, 11, 12), ("POIT", 3, 14, 15), ("KTPS", 5, 4, 5), ("KTPJ", 6, 13, 16), ("KTP2", 7, 22, 23), ("KTPC", 8, 24, 25), ("KTPM", 9, 26, 27),
                    ("CPOI", 10, 3, 8), ("CPAT", 11, 28, 29), ("IPOI", 12, 30, 31), ("IPAT", 13, 32, 33), ("EPOI", 14, 34, 35), ("EPAT", 15, 36, 37), ("AREA", 18, 42, 43), ("CAME", 19, 6, 7) };
                // Each pass adds one entry at the end and checks it in the file items, the list
                // view and, for point sections, the map. It then deletes row 0, so every section
                // ends at its old count with its first entry swapped for a new last one.
                foreach (var (sec, list, a, d) in add)
                {
                    ListView lv = C<ListView>(f, "listView" + list);
                    int n = lv.Items.Count;
                    // The new row is last, and its first column carries its 1-based number n + 1.
                    Click(f, a);
                    Assert.True(n + 1 == Items(f, sec).Count, sec);
                    Assert.Equal(n + 1, lv.Items.Count);
                    Assert.Equal((n + 1).ToString(), lv.Items[n].Text);
                    Assert.Equal(lv.Columns.Count, lv.Items[n].SubItems.Count);
                    // The new entry opens in its grid like one read from the file.
                    Select(f, list, n);
                    Assert.True(C<PropertyGrid>(f, "propertyGrid" + list).SelectedObject != null, sec);
                    Assert.True(C<ToolStripButton>(f, "toolStripButton" + d).Enabled, sec);
                    // Sections that define routes are left out of the map count check.
                    if (sec != "PATH" && sec != "CPAT" && sec != "IPAT" && sec != "EPAT" && sec != "MEPA")
                        Assert.Equal(n + 1, Map(f, sec).Count);
                    Select(f, list, 0);
                    Click(f, d);
                    Assert.Equal(n, Items(f, sec).Count);
                    Assert.Equal(n, lv.Items.Count);
                }
                // POIT lost its first point and gained a new one, so the map still holds 5
                // markers.
                Assert.Equal(5, Map(f, "POIT").Count);

                // Moving a route point up and a camera down moves it in all three.
                object poit = Items(f, "POIT")[2], mark = Map(f, "POIT")[2];
                // Because row 0 was deleted, POIT index 2 now holds the point read at Z 6. Button
                // 17 moves it up to index 1, and column 3 of row 1 then shows 6.
                Select(f, 3, 2);
                Click(f, 17);
                Assert.Same(poit, Items(f, "POIT")[1]);
                Assert.Same(mark, Map(f, "POIT")[1]);
                Assert.Equal(6f.ToString(), C<ListView>(f, "listView3").Items[1].SubItems[3].Text);
                // CAME likewise lost its first camera, so index 0 is the one whose short after the
                // zero bytes is 1, shown in column 17. Button 10 moves it down to row 1.
                object came = Items(f, "CAME")[0], cmark = Map(f, "CAME")[0];
                Select(f, 19, 0);
                Click(f, 10);
                Assert.Same(came, Items(f, "CAME")[1]);
                Assert.Same(cmark, Map(f, "CAME")[1]);
                Assert.Equal("1", C<ListView>(f, "listView19").Items[1].SubItems[17].Text);
            }
        }

        [Fact]
        public void PasteAddsTheCopiedObject()
        {
            using (nkm f = Open(Nkm(false)))
            {
                // Buttons 20 and 21 copy the selected object and paste it, which appends a second
                // OBJI entry.
                Select(f, 1, 0);
                Click(f, 20);
                Click(f, 21);
                ListView lv = C<ListView>(f, "listView1");
                Assert.Equal(2, Items(f, "OBJI").Count);
                Assert.Equal(2, Map(f, "OBJI").Count);
                Assert.Equal("2", lv.Items[1].Text);
                // Columns 1 to 16 must match. Column 0 differs because it is the row number, 1 and
                // 2.
                for (int i = 1; i < 17; i++)
                    Assert.Equal(lv.Items[0].SubItems[i].Text, lv.Items[1].SubItems[i].Text);
                // Assert.Equal compares the two Setting1 arrays by their contents.
                Assert.Equal(((nkm.OBJi)Items(f, "OBJI")[0]).Setting1, ((nkm.OBJi)Items(f, "OBJI")[1]).Setting1);
            }
        }

        static Color Centre(Form f)
        {
            // The preview's first child control is its GL view.
            Control view = f.Controls[0];
            byte[] px = new byte[4];
            // The handler reads one RGBA pixel at the view's centre during the paint. Refresh
            // paints at once, and the handler is removed straight after. Alpha is dropped from the
            // result.
            PaintEventHandler read = (s, e) => GL.ReadPixels(view.Width / 2, view.Height / 2, 1, 1, PixelFormat.Rgba, PixelType.UnsignedByte, px);
            view.Paint += read;
            view.Refresh();
            view.Paint -= read;
            return Color.FromArgb(px[0], px[1], px[2]);
        }

        [Fact]
        public void StartPointViewAndCameraPreviewShowTheCourseModel()
        {
            using (nkm f = Open(Nkm(false, true)))
            {
                // Button 44 stays disabled until a KTPS row is selected. It then opens the model
                // view as a form owned by the editor.
                ToolStripButton view = C<ToolStripButton>(f, "toolStripButton44");
                Assert.False(view.Enabled);
                Select(f, 5, 0);
                Click(f, 44);
                Form model = f.OwnedForms.Single();
                // Once the view is open, its target times the model's scale equals the KTPS
                // position, and the centre pixel is the square's blue.
                Application.DoEvents();
                // The view turns around the start point (0.5, 0.5, 0), on the square.
                Assert.Equal(new[] { 0.5f, 0.5f, 0f }, ((float[])F(model, "target")).Select(x => x * ((LibNDSFormats.NSBMD.Nsbmd)F(model, "file")).models[0].modelScale));
                Assert.Equal(Color.Blue.B, Centre(model).B);
                model.Close();

                // Camera 2 follows route 1: from (0, 0, 5) it faces the square. Route 0 sees
                // it edge-on.
                Select(f, 19, 1);
                // Button 19 opens the preview for the selected camera. The second camera follows
                // route 1, whose 3 points become 3 eye positions.
                Click(f, 19);
                Form came = f.OwnedForms.OfType<nsbmd_came>().Single();
                Application.DoEvents();
                Assert.Equal(3, ((float[][])F(came, "eye")).Length);
                Color c = Centre(came);
                // A strongly blue centre means the square is seen from the front.
                Assert.True(c.B > 200 && c.R < 40, c.ToString());
                came.Close();
                // The first camera follows route 0 at X 100 with Z 0 and 1, in the square's own
                // plane, so the centre shows plain grey 51, 51, 51 instead of the square.
                Select(f, 19, 0);
                Click(f, 19);
                came = f.OwnedForms.OfType<nsbmd_came>().Single();
                Application.DoEvents();
                Assert.Equal(Color.FromArgb(51, 51, 51), Centre(came));
            }
        }
    }
}
