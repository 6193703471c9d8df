/*
 * Builds small textured squares from a generated PNG, MTL and OBJ converted to a model file, draws
 * them in real OpenGL views, and reads back single pixels. One test writes and rereads a two-frame
 * texture-translation animation, then steps it through the renderer's per-material frame counters.
 * The other opens two model viewers and checks that each keeps drawing its own texture.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LibNDSFormats.NSBMD;
using MKDS_Course_Editor.NSBMD;
using OpenTK.Graphics.OpenGL;
using Tao.OpenGl;
using Tao.Platform.Windows;
using Xunit;
using NSBTA = MKDS_Course_Editor.NSBTA.NSBTA;
using NSBCA_File = MKDS_Course_Editor.NSBCA.NSBCA.NSBCA_File;
using NSBTP_File = MKDS_Course_Editor.NSBTP.NSBTP.NSBTP_File;

namespace Tests
{
    public class TextureAnimationTests
    {
        /// <summary>
        /// A 2 x 2 square from -1 to 1, with material "tex": an 8 x 8 texture whose left half is one
        /// colour and right half another, converted to a .nsbmd.
        /// </summary>
        static string Square(Color left, Color right)
        {
            // Each square gets its own folder, since the file names inside are fixed and the MTL
            // names t.png relatively.
            string dir = Path.Combine(Path.GetTempPath(), "texanim_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (Bitmap b = new Bitmap(8, 8))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    // Clearing to the right colour and then filling columns 0 to 3 leaves the left
                    // half in the other colour.
                    g.Clear(right);
                    using (Brush br = new SolidBrush(left))
                        g.FillRectangle(br, 0, 0, 4, 8);
                }
                b.Save(Path.Combine(dir, "t.png"));
            }
            File.WriteAllText(Path.Combine(dir, "t.mtl"), "newmtl tex\nKd 1 1 1\nmap_Kd t.png\n");
            // One quad whose UVs run 0 to 1 across its corners, so S spans the whole texture from
            // left to right.
            File.WriteAllText(Path.Combine(dir, "sq.obj"), "mtllib t.mtl\nv -1 -1 0\nv 1 -1 0\nv 1 1 0\nv -1 1 0\n" +
                "vt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\nusemtl tex\nf 1/1 2/2 3/3 4/4\n");
            string path = Path.Combine(dir, "sq.nsbmd");
            new Obj2Nsbmd().Convert(Path.Combine(dir, "sq.obj"), path);
            return path;
        }

        static Color Pixel(byte[] px)
        {
            // Takes red, green and blue from an RGBA read and ignores alpha.
            return Color.FromArgb(px[0], px[1], px[2]);
        }

        [Fact]
        public void AnimatedFrameShiftsTexture()
        {
            string model = Square(Color.Red, Color.Blue);
            // Two frames: still, then moved by half the texture along S.
            NSBTA.NSBTA_File written = new NSBTA.NSBTA_File { Name = "sq" };
            written.MAT = new NSBTA.MAT_
            {
                num_objs = 1, frames = 2, names = new[] { "tex" },
                scaleS = new[] { new float[] { 1, 1 } }, scaleT = new[] { new float[] { 1, 1 } },
                rotate = new[] { new float[] { 0, 0 } }, transS = new[] { new float[] { 0, 0.5f } }, transT = new[] { new float[] { 0, 0 } },
            };
            // Writing and rereading means the renderer gets the animation as parsed from the file.
            string bta = Path.ChangeExtension(model, ".nsbta");
            NSBTA.Write(written, bta);
            NSBTA.NSBTA_File ani = NSBTA.Read(bta);

            Nsbmd file = NsbmdLoader.LoadNsbmd(File.OpenRead(model));
            file.MatchTextures();
            NsbmdGlRenderer renderer = new NsbmdGlRenderer { Model = file.models[0] };
            // Five frame counters, each with one slot per animated material. RenderModel advances
            // them while animating.
            int[][] frames = new int[5][];
            for (int i = 0; i < 5; i++)
                frames[i] = new int[ani.MAT.num_objs];

            using (Form f = new Form { ClientSize = new Size(64, 64) })
            {
                SimpleOpenGlControl view = new SimpleOpenGlControl { Dock = DockStyle.Fill };
                f.Controls.Add(view);
                view.InitializeContexts();
                // Turns texturing on for the context the control has just created.
                Gl.glEnable(Gl.GL_TEXTURE_2D);
                bool anim = false;
                byte[] px = new byte[4];
                // The square fills the view; a quarter across shows S = 0.25 of the texture.
                view.Paint += (s, e) =>
                {
                    Gl.glViewport(0, 0, view.Width, view.Height);
                    Gl.glClear(Gl.GL_COLOR_BUFFER_BIT);
                    renderer.RenderModel("", ani, frames[0], frames[1], frames[2], frames[3], frames[4], new NSBCA_File(), anim, -1, 0, 0, 0, 0, 0, new NSBTP_File(), file);
                    // Window coordinates start at the bottom left, and the pixel is read inside
                    // the same paint, right after rendering.
                    GL.ReadPixels(view.Width / 4, view.Height / 2, 1, 1, PixelFormat.Rgba, PixelType.UnsignedByte, px);
                };
                f.Show();
                Application.DoEvents();
                // Refresh paints synchronously, so px holds the new pixel when it returns. With
                // animation off, repeated paints stay on frame 0 and show red.
                view.Refresh();
                Assert.Equal(Color.FromArgb(255, 0, 0), Pixel(px));
                view.Refresh();
                Assert.Equal(Color.FromArgb(255, 0, 0), Pixel(px));

                anim = true;
                view.Refresh();
                // The first animated paint already draws frame 1. S of 0.25 moved by 0.5 lands at
                // 0.75 in either direction once wrapped, inside the blue half, and every counter
                // then reads 1.
                Assert.Equal(Color.FromArgb(0, 0, 255), Pixel(px));
                Assert.Equal(new[] { 1, 1, 1, 1, 1 }, Array.ConvertAll(frames, a => a[0]));
                // The next animated frame wraps back to frame 0.
                view.Refresh();
                Assert.Equal(Color.FromArgb(255, 0, 0), Pixel(px));
                Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Array.ConvertAll(frames, a => a[0]));
            }
        }

        static Color Centre(Form f)
        {
            // Handlers run in subscription order, so this temporary one reads the centre pixel
            // after the viewer's own drawing and then detaches.
            Control view = f.Controls[0];
            byte[] px = new byte[4];
            PaintEventHandler read = (s, e) => GL.ReadPixels(view.Width / 2, view.Height / 2, 1, 1, PixelFormat.Rgba, PixelType.UnsignedByte, px);
            view.Paint += read;
            view.Refresh();
            view.Paint -= read;
            return Pixel(px);
        }

        [Fact]
        public void TwoViewersKeepTheirOwnTextures()
        {
            // Red is checked again once blue is open, so the second viewer must not replace the
            // first one's texture.
            using (nsbmd red = new nsbmd(Square(Color.Red, Color.Red)))
            {
                red.Show();
                Application.DoEvents();
                Assert.Equal(Color.FromArgb(255, 0, 0), Centre(red));
                using (nsbmd blue = new nsbmd(Square(Color.Blue, Color.Blue)))
                {
                    blue.Show();
                    Application.DoEvents();
                    Assert.Equal(Color.FromArgb(0, 0, 255), Centre(blue));
                    Assert.Equal(Color.FromArgb(255, 0, 0), Centre(red));
                }
            }
        }
    }
}
