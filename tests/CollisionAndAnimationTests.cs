/*
 * Exercises course-editor conversions and editors end to end through temporary files. OBJ geometry
 * is converted to KCL collision and read back by the collision viewer, an IMD model has its
 * texture coordinates adjusted in place, and texture-pattern and texture-SRT animations are
 * written, opened in their editor forms, changed through the controls and read back. Every file
 * lives in one shared folder under the system temp path under fixed names, so each run overwrites
 * the previous one. The editor tests drive Windows Forms directly: they show a form, pump messages
 * with Application.DoEvents, find controls by their designer names, and click the first tool strip
 * button, whose effect is then checked by reading the file back with the library reader.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MKDS_Course_Editor.NSBTA;
using MKDS_Course_Editor.NSBTP;
using Xunit;

namespace Tests
{
    public class CollisionAndAnimationTests
    {
        /// <summary>
        /// Returns a path in the shared test folder, creating the folder if it is missing; the same
        /// name always maps to the same file, so callers overwrite earlier output.
        /// </summary>
        static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "collision_animation_tests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void ObjConvertsToKclThatTheViewerReadsBack()
        {
            // A floor quad (road) split into two triangles, a wall (type 3) and a far ramp.
            string obj = Temp("course.obj"), kclPath = Temp("course.kcl");
            // Six vertices. The quad 1 4 3 2 is expected to be fanned from its first corner into
            // (1,4,3) and (1,3,2). The wall face uses v/vt/vn triples, where only the position
            // index matters here. The face f -3 -1 -4 counts back from the sixth vertex, giving
            // vertices 4, 6 and 3 (the far ramp).
            File.WriteAllText(obj, "v -50 0 -50\nv 50 0 -50\nv 50 0 50\nv -50 0 50\nv -50 20 -50\nv 250 10 300\n"
                + "usemtl 0000\nf 1 4 3 2\nusemtl 0300\nf 1/1/1 2/2/2 5/5/5\nf -3 -1 -4\n");
            new MKDS_Course_Editor.KCL.Obj2Kcl().ConvertToKcl(obj, kclPath);

            var viewer = new MKDS_Course_Editor.kcl(kclPath);
            viewer.Show();
            Application.DoEvents();
            // One row per expected triangle, holding nine coordinates in corner order.
            float[][] expected = {
                new float[] { -50, 0, -50, -50, 0, 50, 50, 0, 50 },
                new float[] { -50, 0, -50, 50, 0, 50, 50, 0, -50 },
                new float[] { -50, 0, -50, 50, 0, -50, -50, 20, -50 },
                new float[] { -50, 0, 50, 250, 10, 300, 50, 0, 50 } };
            Assert.Equal(4, viewer.Planes.Count);
            // Each expected triangle must match some plane with every coordinate within 0.25, so
            // the order of the planes is not checked.
            foreach (float[] t in expected)
                Assert.Contains(viewer.Planes, p => new[] { p.X1, p.Y1, p.Z1, p.X2, p.Y2, p.Z2, p.X3, p.Y3, p.Z3 }
                    .Zip(t, (a, b) => System.Math.Abs(a - b)).Max() < 0.25f);
            // Materials 0000 and 0300 must give exactly two distinct marker colours across the
            // four planes.
            Assert.Equal(2, viewer.Planes.Select(p => p.MarkerColor).Distinct().Count());
            // Every triangle is reachable through the octree.
            Assert.Equal(new ushort[] { 1, 2, 3, 4 }, viewer.Octree.SelectMany(l => l).Distinct().OrderBy(i => i));
            viewer.Close();
        }

        [Fact]
        public void CrowdedCubesSplitUntilEveryLeafIsSmall()
        {
            // 200 small triangles on a 40x40 floor and one far away, so the root cubes are large:
            // far more triangles than one cube may list.
            var obj = new System.Text.StringBuilder("v 400 0 0\nv 400 0 4\nv 404 0 0\nf -3 -2 -1\n");
            // Grid vertex (x, z) sits 4 units apart, filling 0..40 on both axes, and gets index
            // x*11 + z + 4, after the three vertices of the far triangle.
            for (int x = 0; x <= 10; x++)
                for (int z = 0; z <= 10; z++) obj.Append("v " + x * 4 + " 0 " + z * 4 + "\n");
            for (int x = 0; x < 10; x++)
                for (int z = 0; z < 10; z++)
                {
                    // For cell (x, z), a+1 is (x, z+1), a+11 is (x+1, z) and a+12 is (x+1, z+1).
                    // Cell (0,0) gives faces 4 5 16 and 4 16 15, so 100 cells make 200 triangles.
                    int a = x * 11 + z + 4;
                    obj.Append("f " + a + " " + (a + 1) + " " + (a + 12) + "\nf " + a + " " + (a + 12) + " " + (a + 11) + "\n");
                }
            File.WriteAllText(Temp("grid.obj"), obj.ToString());
            new MKDS_Course_Editor.KCL.Obj2Kcl().ConvertToKcl(Temp("grid.obj"), Temp("grid.kcl"));

            // Opened as the main window opens an LZ77-compressed collision file.
            var lz77 = new libWiiSharp.Lz77();
            // The KCL is overwritten with its LZ77-compressed form, so the header check below sees
            // the 0x10 type byte.
            File.WriteAllBytes(Temp("grid.kcl"), lz77.Compress(File.ReadAllBytes(Temp("grid.kcl"))));
            Assert.True(libWiiSharp.Lz77.IsLz77Compressed(Temp("grid.kcl")));
            // The decompressed bytes go to the stream overload. The expected 201 planes are the
            // 200 grid triangles plus the far one.
            var viewer = new MKDS_Course_Editor.kcl(new MemoryStream(lz77.Decompress(File.ReadAllBytes(Temp("grid.kcl")))), true);
            Assert.Equal(201, viewer.Planes.Count);
            Assert.Equal(201, viewer.Octree.SelectMany(l => l).Distinct().Count());
            // No leaf may list more than 32 triangles, which the crowded floor can only meet if
            // its cubes were split.
            Assert.All(viewer.Octree, l => Assert.True(l.Length <= 32));
        }

        [Fact]
        public void FixUVMovesCoordinatesByWholeRepeats()
        {
            string imd = Temp("model.imd");
            // A 32x16 texture with s repeating and t clamped; the triangle's s values lie far from
            // zero.
            File.WriteAllText(imd, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<imd version=\"1.6.0\"><body>"
                + "<tex_image_array size=\"1\"><tex_image index=\"0\" name=\"t\" width=\"32\" height=\"16\" /></tex_image_array>"
                + "<material_array size=\"1\"><material index=\"0\" name=\"m\" tex_image_idx=\"0\" tex_tiling=\"repeat clamp\" /></material_array>"
                + "<polygon_array size=\"1\"><polygon index=\"0\" name=\"p\"><mtx_prim index=\"0\"><primitive_array size=\"1\">"
                + "<primitive index=\"0\" type=\"triangles\" vertex_size=\"3\"><tex st=\"3000.000000 -40.000000\" /><pos_xyz xyz=\"0 0 0\" />"
                + "<tex st=\"3010.500000 -20.000000\" /><pos_xyz xyz=\"1 0 0\" /><tex st=\"-3000.000000 8.000000\" /><pos_xyz xyz=\"0 0 1\" />"
                + "</primitive></primitive_array></mtx_prim></polygon></polygon_array>"
                + "<node_array size=\"1\"><node index=\"0\" name=\"n\"><display index=\"0\" material=\"0\" polygon=\"0\" priority=\"0\" /></node></node_array>"
                + "</body></imd>");
            MKDS_Course_Editor.NitroIntermediate.Helper.FixUV(imd);
            var st = new System.Xml.XmlDocument();
            st.Load(imd);
            // Every s is shifted by the same 3008, which is 94 times the width of 32 (3000 to
            // 6008, 3010.5 to 6018.5, -3000 to 8), so the triangle keeps its shape. Every t, on
            // the clamped axis, is unchanged.
            Assert.Equal(new[] { "6008.000000 -40.000000", "6018.500000 -20.000000", "8.000000 8.000000" },
                st.GetElementsByTagName("tex").Cast<System.Xml.XmlElement>().Select(e => e.GetAttribute("st")));
        }

        static T Find<T>(Control form, string name) where T : Control
        {
            // Searches all nested controls by name and casts the first match. A missing name
            // throws IndexOutOfRangeException and a wrong type throws InvalidCastException.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>A model with the textured materials "red" and "blue" (8x8 direct colour).</summary>
        static string Model()
        {
            // Each colour is saved as an 8x8 PNG beside the MTL, which names the image by file
            // name only.
            foreach (string c in new[] { "red", "blue" })
                using (Bitmap b = new Bitmap(8, 8))
                {
                    using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.FromName(c));
                    b.Save(Temp(c + ".png"));
                }
            File.WriteAllText(Temp("m.mtl"), "newmtl red\nmap_Kd red.png\nnewmtl blue\nmap_Kd blue.png\n");
            // Two triangles over the same three vertices, one per material, with the blue one in
            // reversed winding.
            File.WriteAllText(Temp("m.obj"), "mtllib m.mtl\nv 0 0 0\nv 1 0 0\nv 0 1 0\nvt 0 0\nvt 1 0\nvt 0 1\n"
                + "usemtl red\nf 1/1 2/2 3/3\nusemtl blue\nf 1/1 3/3 2/2\n");
            new MKDS_Course_Editor.NSBMD.Obj2Nsbmd().Convert(Temp("m.obj"), Temp("m.nsbmd"));
            return Temp("m.nsbmd");
        }

        [Fact]
        public void WizardAnimationOpensInEditorWithItsFrames()
        {
            string model = Model(), nsbtp = Temp("m.nsbtp");
            var wizard = new Wizard();
            wizard.Show();
            // Both textures of the model are listed and checked, and numericUpDown1 is set to 5,
            // before the animation is saved.
            wizard.LoadTextures(model);
            var textures = Find<CheckedListBox>(wizard, "checkedListBox1");
            textures.SetItemChecked(0, true);
            textures.SetItemChecked(1, true);
            Find<NumericUpDown>(wizard, "numericUpDown1").Value = 5;
            wizard.Save(nsbtp);

            var editor = new NSBTP_Edit(nsbtp, model);
            editor.Show();
            Application.DoEvents();
            var frames = Find<ListViewFrameControl>(editor, "listViewFrameControl1");
            // The frame list holds keys at 0 and 5, and frame 0 shows the red texture. The length
            // of 10 asserted below matches two checked textures times 5.
            Assert.Equal(new[] { "0", "5" }, frames.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)Find<PictureBox>(editor, "pictureBox1").Image).GetPixel(4, 4).ToArgb());

            // The second frame moves to frame 7 and shows red too.
            frames.SelectedIndices.Clear();
            // Key 1 is selected before the combo box and frame are set, so the edit applies to
            // that key; the clicked button's result is checked by the reads below.
            frames.SelectedIndices.Add(1);
            Find<ComboBox>(editor, "comboBox1").SelectedItem = "red";
            Find<NumericUpDown>(editor, "numericUpDown1").Value = 7;
            ((ToolStrip)editor.Controls.Find("toolStrip1", true)[0]).Items[0].PerformClick();
            editor.Close();
            var anim = NSBTP.Read(nsbtp).Animations.Single();
            Assert.Equal(10, anim.Frames);
            // The keys come back at frames 0 and 7, and both name the red texture through the
            // animation's texture table.
            Assert.Equal(new[] { 0, 7 }, anim.Materials.Single().Keys.Select(k => k.Frame));
            Assert.Equal(new[] { "red", "red" }, anim.Materials.Single().Keys.Select(k => anim.Textures[k.Texture]));
        }

        [Fact]
        public void NsbtaEditorSavesKeysThatReadBack()
        {
            string model = Model(), nsbta = Temp("m.nsbta");
            // One material, blue, with three values per track. The editor's list is expected to
            // show scaleT (1, 2, 4) in its third column.
            var f = new NSBTA.NSBTA_File { Name = "anim" };
            f.MAT.num_objs = 1;
            f.MAT.frames = 3;
            f.MAT.names = new[] { "blue" };
            f.MAT.scaleS = new[] { new float[] { 1, 1, 1 } };
            f.MAT.scaleT = new[] { new float[] { 1, 2, 4 } };
            f.MAT.rotate = new[] { new float[] { 0, 0.5f, 1 } };
            f.MAT.transS = new[] { new float[] { 0, 0, 0 } };
            f.MAT.transT = new[] { new float[] { 0.25f, 0.5f, 0.75f } };
            NSBTA.Write(f, nsbta);

            var editor = new MKDS_Course_Editor.NSBTA_editor(nsbta, model);
            editor.Show();
            Application.DoEvents();
            var rows = Find<ListView>(editor, "listView1");
            Assert.Equal(new[] { "1", "2", "4" }, rows.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
            // Row 1 is the second frame. The read-back shows that numericUpDown1 edits its scale
            // S, which becomes 1, 2.5, 1, while scaleT stays 1, 2, 4.
            rows.Items[1].Selected = true;
            Find<NumericUpDown>(editor, "numericUpDown1").Value = 2.5m;
            ((ToolStrip)editor.Controls.Find("toolStrip1", true)[0]).Items[0].PerformClick();
            editor.Close();

            var m = NSBTA.Read(nsbta).MAT;
            Assert.Equal(new[] { "blue" }, m.names);
            Assert.Equal(new float[] { 1, 2.5f, 1 }, m.scaleS[0]);
            Assert.Equal(new float[] { 1, 2, 4 }, m.scaleT[0]);
            // Rotation of frame 1 is compared to three decimal places only, unlike the exact float
            // comparisons around it.
            Assert.Equal(0.5, m.rotate[0][1], 3);
            Assert.Equal(new float[] { 0.25f, 0.5f, 0.75f }, m.transT[0]);
        }
    }
}
