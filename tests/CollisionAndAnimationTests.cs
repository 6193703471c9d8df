using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class CollisionAndAnimationTests
    {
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
            File.WriteAllText(obj, "v -50 0 -50\nv 50 0 -50\nv 50 0 50\nv -50 0 50\nv -50 20 -50\nv 250 10 300\n"
                + "usemtl 0000\nf 1 4 3 2\nusemtl 0300\nf 1/1/1 2/2/2 5/5/5\nf -3 -1 -4\n");
            new MKDS_Course_Editor.KCL.Obj2Kcl().ConvertToKcl(obj, kclPath);

            var viewer = new MKDS_Course_Editor.kcl(kclPath);
            viewer.Show();
            Application.DoEvents();
            float[][] expected = {
                new float[] { -50, 0, -50, -50, 0, 50, 50, 0, 50 },
                new float[] { -50, 0, -50, 50, 0, 50, 50, 0, -50 },
                new float[] { -50, 0, -50, 50, 0, -50, -50, 20, -50 },
                new float[] { -50, 0, 50, 250, 10, 300, 50, 0, 50 } };
            Assert.Equal(4, viewer.Planes.Count);
            foreach (float[] t in expected)
                Assert.Contains(viewer.Planes, p => new[] { p.X1, p.Y1, p.Z1, p.X2, p.Y2, p.Z2, p.X3, p.Y3, p.Z3 }
                    .Zip(t, (a, b) => System.Math.Abs(a - b)).Max() < 0.25f);
            Assert.Equal(2, viewer.Planes.Select(p => p.MarkerColor).Distinct().Count());
            // Every triangle is reachable through the octree.
            Assert.Equal(new ushort[] { 1, 2, 3, 4 }, viewer.Octree.SelectMany(l => l).Distinct().OrderBy(i => i));
            viewer.Close();
        }

        [Fact]
        public void FixUVMovesCoordinatesByWholeRepeats()
        {
            string imd = Temp("model.imd");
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
            Assert.Equal(new[] { "6008.000000 -40.000000", "6018.500000 -20.000000", "8.000000 8.000000" },
                st.GetElementsByTagName("tex").Cast<System.Xml.XmlElement>().Select(e => e.GetAttribute("st")));
        }
    }
}
