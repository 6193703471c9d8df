using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MKDS_Course_Editor;
using MKDS_Course_Editor.NSBMD;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace Tests
{
    public class ModelViewTests
    {
        /// <summary>
        /// A 2 x 2 square facing the viewer, textured in one blue, converted to a .nsbmd.
        /// </summary>
        static string BlueSquare()
        {
            string dir = Path.Combine(Path.GetTempPath(), "modelview_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (Bitmap b = new Bitmap(8, 8))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.Clear(Color.Blue);
                b.Save(Path.Combine(dir, "t.png"));
            }
            File.WriteAllText(Path.Combine(dir, "t.mtl"), "newmtl tex\nKd 1 1 1\nmap_Kd t.png\n");
            File.WriteAllText(Path.Combine(dir, "sq.obj"), "mtllib t.mtl\nv -1 -1 0\nv 1 -1 0\nv 1 1 0\nv -1 1 0\n" +
                "vt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\nusemtl tex\nf 1/1 2/2 3/3 4/4\n");
            string path = Path.Combine(dir, "sq.nsbmd");
            new Obj2Nsbmd().Convert(Path.Combine(dir, "sq.obj"), path);
            return path;
        }

        /// <summary>
        /// Repaints the view and reads the pixel in its middle (or dx to the right of it) back from
        /// OpenGL once the form has drawn, before the buffers are swapped.
        /// </summary>
        static Color Centre(Form f, int dx = 0)
        {
            Control view = f.Controls[0];
            byte[] px = new byte[4];
            PaintEventHandler read = (s, e) => GL.ReadPixels(view.Width / 2 + dx, view.Height / 2, 1, 1, PixelFormat.Rgba, PixelType.UnsignedByte, px);
            view.Paint += read;
            view.Refresh();
            view.Paint -= read;
            return Color.FromArgb(px[0], px[1], px[2]);
        }

        [Fact]
        public void ViewerDrawsTexturedModel()
        {
            using (nsbmd f = new nsbmd(BlueSquare()))
            {
                f.Show();
                Application.DoEvents();
                Color c = Centre(f);
                Assert.True(c.B > 200 && c.R < 40 && c.G < 40, c.ToString());
            }
        }

        [Fact]
        public void LookAtTurnsViewToPoint()
        {
            using (nsbmd f = new nsbmd(File.ReadAllBytes(BlueSquare())))
            {
                f.Show();
                Application.DoEvents();
                Assert.Equal(Color.Blue.B, Centre(f).B);
                // Beside the square only the background shows.
                f.lookAt(5, 0, 0);
                Assert.Equal(Color.FromArgb(51, 51, 51), Centre(f));
                f.lookAt(0.5, 0.5, 0);
                Assert.Equal(Color.Blue.B, Centre(f).B);
            }
        }

        [Fact]
        public void MinusKeyZoomsOut()
        {
            using (nsbmd f = new nsbmd(BlueSquare()))
            {
                f.Show();
                Application.DoEvents();
                Assert.Equal(Color.Blue.B, Centre(f, 60).B);
                MethodInfo key = typeof(nsbmd).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
                for (int i = 0; i < 10; i++)
                    Assert.True((bool)key.Invoke(f, new object[] { new Message(), Keys.Subtract }));
                // Farther away, the square no longer reaches 60 pixels right of the middle.
                Assert.Equal(Color.FromArgb(51, 51, 51), Centre(f, 60));
                Assert.Equal(Color.Blue.B, Centre(f).B);
            }
        }

        /// <summary>
        /// An HBDF/MDLF file: a TEXS block with one 8 x 8 direct-colour blue texture, then one
        /// object whose command list draws a triangle around the origin.
        /// </summary>
        static string BlueTriangleMdlf()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("HBDF")); w.Write(0);
            w.Write(Encoding.ASCII.GetBytes("MDLF")); w.Write(new byte[44]);
            w.Write((short)1); w.Write((short)0);
            // TEXS: one image record, and room for one palette (format 7 needs none).
            w.Write(Encoding.ASCII.GetBytes("TEXS")); w.Write(180); w.Write((short)1); w.Write((short)1); w.Write(1);
            w.Write(Encoding.ASCII.GetBytes("IMGO")); w.Write(172); w.Write(Encoding.ASCII.GetBytes("NAME")); w.Write(4); w.Write(Encoding.ASCII.GetBytes("blue"));
            w.Write(7); w.Write((short)8); w.Write((short)8); w.Write((short)0); w.Write((byte)0); w.Write((byte)0);
            w.Write(128); w.Write(0); w.Write(0);
            for (int i = 0; i < 64; i++) w.Write((ushort)0xFC00);
            // BEGIN_VTXS (triangles), three VTX_16, END_VTXS.
            int[] xy = { -4096, -4096, 4096, -4096, 0, 4096 };
            w.Write(Encoding.ASCII.GetBytes("OBJO")); w.Write(124); w.Write(new byte[48]); w.Write(0); w.Write(32 + 36);
            w.Write(new byte[30]); w.Write((short)36);
            w.Write(new byte[] { 0x40, 0x23, 0x23, 0x23 }); w.Write(0);
            for (int i = 0; i < 3; i++) { w.Write((ushort)xy[i * 2]); w.Write((ushort)xy[i * 2 + 1]); w.Write(0); }
            w.Write(new byte[] { 0x41, 0, 0, 0 });
            string path = Path.Combine(Path.GetTempPath(), "modelview_" + Guid.NewGuid().ToString("N") + ".bin");
            File.WriteAllBytes(path, ms.ToArray());
            return path;
        }

        [Fact]
        public void MdlfViewerDrawsTexturedObject()
        {
            using (HBDF_MDLF f = new HBDF_MDLF(BlueTriangleMdlf()))
            {
                f.Show();
                Application.DoEvents();
                Color c = Centre(f);
                Assert.True(c.B > 200 && c.R < 40 && c.G < 40, c.ToString());
            }
        }
    }
}
