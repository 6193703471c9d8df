/*
 * Loads a model file, centres the view on the box around its transformed vertices, uploads its
 * textures once the GL context exists, and on each paint draws the scene's shapes in immediate
 * mode. Texture i lives under GL name i + 1 in both Load and Paint, and keys reach the camera
 * before normal form handling.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OpenTK;
using Tao.OpenGl;
using MKDS_Course_Editor.GCN.BMD;
using MKDS_Course_Editor.NSBMD;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Shows a J3D model (.bmd) in a 3D view: its shapes in the scene's order, each vertex moved by
    /// its joint or envelope, with its material's texture.
    /// </summary>
    public partial class bmd_view : Form
    {
        BMD model;
        ViewCamera camera;
        Vector3 centre;

        public bmd_view(string path)
        {
            InitializeComponent();
            simpleOpenGlControl1.InitializeContexts();
            model = BMD.loadBmd(path);
            Text = Path.GetFileName(path);
            // Starting min at the largest float and max at the smallest lets the first vertex set
            // both bounds.
            Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
            foreach (var shape in model.Shapes)
                foreach (BMD.Primitive p in shape)
                    foreach (BMD.Vertex v in p.Vertices)
                    {
                        Vector3 t = model.Transform(v);
                        min = Vector3.ComponentMin(min, t);
                        max = Vector3.ComponentMax(max, t);
                    }
            centre = (min + max) / 2;
            // The camera's size argument is 1.2 times the box diagonal, at least 1: a 3 by 4 by 0
            // box gives 6, and a single point gives 1.
            camera = new ViewCamera(simpleOpenGlControl1, Math.Max(1, 1.2f * (max - min).Length));
        }

        private void bmd_view_Load(object sender, EventArgs e)
        {
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glEnable(Gl.GL_ALPHA_TEST);
            // Alpha test drops fully transparent fragments before depth is written, and blending
            // mixes the rest by source alpha.
            Gl.glAlphaFunc(Gl.GL_GREATER, 0.0f);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glClearColor(0.2f, 0.2f, 0.2f, 1.0f);
            // Wrap values 0, 1 and 2 pick clamp, repeat and mirrored repeat; anything larger is
            // treated as 2.
            int[] wrap = { Gl.GL_CLAMP_TO_EDGE, Gl.GL_REPEAT, Gl.GL_MIRRORED_REPEAT };
            for (int i = 0; i < model.Textures.Count; i++)
            {
                Bitmap b = model.Textures[i].Image;
                BitmapData data = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] rgba = new byte[b.Width * b.Height * 4];
                for (int y = 0; y < b.Height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, rgba, y * b.Width * 4, b.Width * 4);
                b.UnlockBits(data);
                // BGRA in memory to RGBA.
                for (int p = 0; p < rgba.Length; p += 4)
                {
                    byte t = rgba[p];
                    rgba[p] = rgba[p + 2];
                    rgba[p + 2] = t;
                }
                // Offset by one so no texture uses name 0, which is the default texture.
                Gl.glBindTexture(Gl.GL_TEXTURE_2D, i + 1);
                Gl.glTexImage2D(Gl.GL_TEXTURE_2D, 0, Gl.GL_RGBA, b.Width, b.Height, 0, Gl.GL_RGBA, Gl.GL_UNSIGNED_BYTE, rgba);
                Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_NEAREST);
                Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_NEAREST);
                Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_S, wrap[Math.Min(2, model.Textures[i].WrapS)]);
                Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_T, wrap[Math.Min(2, model.Textures[i].WrapT)]);
            }
        }

        private void simpleOpenGlControl1_Paint(object sender, PaintEventArgs e)
        {
            camera.Apply();
            Gl.glTranslatef(-centre.X, -centre.Y, -centre.Z);
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            foreach (int[] node in model.Scene)
            {
                if (node[0] >= model.Shapes.Count) continue;
                // node[1] goes through MaterialRemap to a material; a negative or out-of-range
                // entry, or a texture index outside the list, draws the shape untextured.
                int texture = node[1] < 0 || node[1] >= model.MaterialRemap.Length ? -1 : model.Materials[model.MaterialRemap[node[1]]].Texture;
                if (texture >= 0 && texture < model.Textures.Count)
                {
                    Gl.glEnable(Gl.GL_TEXTURE_2D);
                    Gl.glBindTexture(Gl.GL_TEXTURE_2D, texture + 1);
                }
                else Gl.glDisable(Gl.GL_TEXTURE_2D);
                foreach (BMD.Primitive p in model.Shapes[node[0]])
                {
                    Gl.glBegin(p.Mode);
                    foreach (BMD.Vertex v in p.Vertices)
                    {
                        // A negative colour index means none, so white is used, leaving texture
                        // colours unchanged under the default modulate mode.
                        Color c = v.Color >= 0 ? model.Colors[v.Color] : Color.White;
                        Gl.glColor4f(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f);
                        if (v.TexCoord >= 0) Gl.glTexCoord2f(model.TexCoords[v.TexCoord][0], model.TexCoords[v.TexCoord][1]);
                        // This is the same transform used for the bounds in the constructor, so
                        // the centre matches what is drawn.
                        Vector3 t = model.Transform(v);
                        Gl.glVertex3fv(new float[] { t.X, t.Y, t.Z });
                    }
                    Gl.glEnd();
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return camera.Key(keyData) || base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
