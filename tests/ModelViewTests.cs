using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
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
        /// An HBDF/MDLF file: a TEXS block with one 8 x 8 direct-colour blue texture, an object
        /// section with no polygon block, then an object whose command list draws a small triangle
        /// in a corner and, in a second batch, a triangle around the origin.
        /// </summary>
        static string BlueTriangleMdlf()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("HBDF")); w.Write(0);
            w.Write(Encoding.ASCII.GetBytes("MDLF")); w.Write(new byte[44]);
            w.Write((short)2); w.Write((short)0);
            // TEXS: one image record, and room for one palette (format 7 needs none).
            w.Write(Encoding.ASCII.GetBytes("TEXS")); w.Write(180); w.Write((short)1); w.Write((short)1); w.Write(1);
            w.Write(Encoding.ASCII.GetBytes("IMGO")); w.Write(172); w.Write(Encoding.ASCII.GetBytes("NAME")); w.Write(4); w.Write(Encoding.ASCII.GetBytes("blue"));
            w.Write(7); w.Write((short)8); w.Write((short)8); w.Write((short)0); w.Write((byte)0); w.Write((byte)0);
            w.Write(128); w.Write(0); w.Write(0);
            for (int i = 0; i < 64; i++) w.Write((ushort)0xFC00);
            w.Write(Encoding.ASCII.GetBytes("OBJO")); w.Write(48); w.Write(new byte[48]);
            // BEGIN_VTXS (triangles), three VTX_16, END_VTXS, then the same again.
            int[] xy = { -4096, -4096, -3072, -4096, -4096, -3072, -4096, -4096, 4096, -4096, 0, 4096 };
            w.Write(Encoding.ASCII.GetBytes("OBJO")); w.Write(156); w.Write(new byte[48]); w.Write(0); w.Write(32 + 68);
            w.Write(new byte[30]); w.Write((short)68);
            Action<int> vtx = i => { w.Write((ushort)xy[i * 2]); w.Write((ushort)xy[i * 2 + 1]); w.Write(0); };
            w.Write(new byte[] { 0x40, 0x23, 0x23, 0x23 }); w.Write(0);
            vtx(0); vtx(1); vtx(2);
            w.Write(new byte[] { 0x41, 0x40, 0x23, 0x23 }); w.Write(0);
            vtx(3); vtx(4);
            w.Write(new byte[] { 0x23, 0x41, 0, 0 });
            vtx(5);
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

        /// <summary>
        /// A model file with one model name and no other names, then its command list: MTX_RESTORE 0,
        /// MTX_TRANS (0, 2, 0), MTX_SCALE 0.5, COLOR (31, 15, 0); NORMAL (-0.5, 0.25, 0.5), TEXCOORD
        /// (2.5, -1.25), BEGIN_VTXS triangles, VTX_16 (-0.5, 0.25, 0.125); in the next word VTX_DIFF
        /// (1/16, -1/32, 0), VTX_10 (0.5, -0.5, 0) and END_VTXS.
        /// </summary>
        static string SceneModel()
        {
            byte[] head = new byte[220];
            Encoding.ASCII.GetBytes("BMD0").CopyTo(head, 0);
            Encoding.ASCII.GetBytes("MDL0").CopyTo(head, 20);
            head[12] = 16; head[16] = 20; head[29] = 1; head[52] = (byte)'m'; head[76] = 132;
            int[] list = { 0x201B1C14, 0, 0, 0x2000, 0, 0x800, 0x800, 0x800, 15 << 5 | 31,
                0x23402221, 0x300 | 128 << 10 | 256 << 20, unchecked((int)0xFFEC0028), 0, 0x0400F800, 512,
                0x00412428, 256 | 0x380 << 10, 32 | 0x3E0 << 10 };
            string path = Path.Combine(Path.GetTempPath(), "modelview_" + Guid.NewGuid().ToString("N") + ".nsbmd");
            File.WriteAllBytes(path, head.Concat(list.SelectMany(BitConverter.GetBytes)).ToArray());
            return path;
        }

        [Fact]
        public void SceneReplayDecodesCommandList()
        {
            using (Form f = new Form())
            {
                Tao.Platform.Windows.SimpleOpenGlControl view = new Tao.Platform.Windows.SimpleOpenGlControl();
                f.Controls.Add(view);
                f.Show();
                view.InitializeContexts();
                GL.MatrixMode(MatrixMode.Projection); GL.LoadIdentity();
                GL.MatrixMode(MatrixMode.Modelview); GL.LoadIdentity();
                GL.Viewport(0, 0, 2, 2);
                // The vertices come back from GL in window coordinates, each x, y, z, colour, texture coordinate.
                float[] fb = new float[64];
                GCHandle pin = GCHandle.Alloc(fb, GCHandleType.Pinned);
                GL.FeedbackBuffer(fb.Length, FeedbackType.Gl3DColorTexture, fb);
                GL.RenderMode(RenderingMode.Feedback);
                // Each name read is shown in a message box.
                Timer close = new Timer { Interval = 100 };
                close.Tick += delegate { Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal)?.Close(); };
                close.Start();
                Type t = typeof(HBDF_MDLF).Assembly.GetType("MKDS_Course_Editor.nsbmd2");
                t.GetMethod("load").Invoke(Activator.CreateInstance(t), new object[] { SceneModel(), new SharpGL.SceneGraph.Scene() });
                close.Dispose();
                int n = GL.RenderMode(RenderingMode.Render);
                pin.Free();
                float[] normal = new float[4];
                GL.GetFloat(GetPName.CurrentNormal, normal);
                Assert.Equal(new[] { -0.5f, 0.25f, 0.5f }, normal.Take(3));
                // Scaled by 0.5: (-0.25, 0.125, 0.0625), (-0.21875, 0.109375, 0.0625), (0.25, -0.25, 0).
                float[][] v = { new[] { 0.75f, 1.125f, 0.53125f }, new[] { 0.78125f, 1.109375f, 0.53125f }, new[] { 1.25f, 0.75f, 0.5f } };
                float[] expected = new float[] { (int)All.PolygonToken, 3 }.Concat(v.SelectMany(p => p.Concat(new[] { 1, 15 / 31f, 0, 1, 2.5f, -1.25f, 0, 1 }))).ToArray();
                Assert.Equal(expected.Length, n);
                for (int i = 0; i < n; i++)
                    Assert.True(Math.Abs(expected[i] - fb[i]) < 1e-4, i + ": " + string.Join(" ", fb.Take(n)));
            }
        }
    }
}
