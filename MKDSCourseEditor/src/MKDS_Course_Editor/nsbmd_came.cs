using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Tao.OpenGl;
using LibNDSFormats.NSBMD;
using NSBTA_File = MKDS_Course_Editor.NSBTA.NSBTA.NSBTA_File;
using NSBTP_File = MKDS_Course_Editor.NSBTP.NSBTP.NSBTP_File;
using NSBCA_File = MKDS_Course_Editor.NSBCA.NSBCA.NSBCA_File;

namespace MKDS_Course_Editor
{
    /// <summary>
    /// Plays a course camera over the course model: the camera goes from its first position along
    /// its route's points, or stays at its first position without a route, while the point it
    /// looks at goes from its second to its third position, all in the camera's animation length.
    /// </summary>
    public partial class nsbmd_came : Form
    {
        Nsbmd file;
        NsbmdGlRenderer renderer = new NsbmdGlRenderer();
        float[][] eye;
        float[] from, to;
        double seconds;
        /// <summary>
        /// The size of the model, in the units it is drawn in.
        /// </summary>
        float size;
        Stopwatch clock = new Stopwatch();

        /// <summary>
        /// Takes the camera's values from its CAME row (columns as the NKM editor fills them) and
        /// the route's from its POIT rows.
        /// </summary>
        public nsbmd_came(string nsbmdPath, ListViewItem came, ListViewItem[] route)
        {
            InitializeComponent();
            simpleOpenGlControl1.InitializeContexts();

            file = NsbmdLoader.LoadNsbmd(new MemoryStream(File.ReadAllBytes(nsbmdPath)));
            try { file.MatchTextures(); }
            catch { }
            renderer.Model = file.models[0];
            float[] box = file.models[0].BoundingBox;
            size = 2 * Math.Max(box[3], Math.Max(box[4], box[5])) * file.models[0].boundScale / file.models[0].modelScale;

            if (route.Length == 0)
                eye = new[] { Cells(came, 1) };
            else
                eye = Array.ConvertAll(route, r => Cells(r, 1));
            from = Cells(came, 7);
            to = Cells(came, 10);
            seconds = Convert.ToDouble(came.SubItems[20].Text);
            Text = "Camera " + came.Text;
            clock.Start();
        }

        /// <summary>
        /// Three cells from the given column on, as a point in the units the model is drawn in.
        /// </summary>
        float[] Cells(ListViewItem row, int column)
        {
            float[] p = new float[3];
            for (int i = 0; i < 3; i++)
                p[i] = Convert.ToSingle(row.SubItems[column + i].Text) / file.models[0].modelScale;
            return p;
        }

        static float[] Lerp(float[] a, float[] b, float t)
        {
            return new[] { a[0] + (b[0] - a[0]) * t, a[1] + (b[1] - a[1]) * t, a[2] + (b[2] - a[2]) * t };
        }

        /// <summary>
        /// The camera's position at t (0 to 1) along its points, each stretch taking equal time.
        /// </summary>
        float[] Eye(float t)
        {
            if (eye.Length == 1)
                return eye[0];
            float f = t * (eye.Length - 1);
            int i = Math.Min((int)f, eye.Length - 2);
            return Lerp(eye[i], eye[i + 1], f - i);
        }

        private void nsbmd_came_Load(object sender, EventArgs e)
        {
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glClearDepth(1.0f);
            Gl.glEnable(Gl.GL_ALPHA_TEST);
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glAlphaFunc(Gl.GL_GREATER, 0.0f);
            Gl.glClearColor(0.2f, 0.2f, 0.2f, 1.0f);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            simpleOpenGlControl1.Refresh();
        }

        private void simpleOpenGlControl1_Paint(object sender, PaintEventArgs e)
        {
            // The animation starts again once it is over.
            float t = seconds > 0 ? (float)(clock.Elapsed.TotalSeconds % seconds / seconds) : 0;
            float[] p = Eye(t), q = Lerp(from, to, t);
            double dx = q[0] - p[0], dy = q[1] - p[1], dz = q[2] - p[2];

            Gl.glViewport(0, 0, simpleOpenGlControl1.Width, simpleOpenGlControl1.Height);
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glLoadIdentity();
            Glu.gluPerspective(60, (float)simpleOpenGlControl1.Width / simpleOpenGlControl1.Height, size / 1000 + 0.01f, size * 10 + 100);
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glLoadIdentity();
            // Turns the look direction onto -Z: first about Y, then up or down about X.
            Gl.glRotatef((float)(-Math.Atan2(dy, Math.Sqrt(dx * dx + dz * dz)) * 180 / Math.PI), 1, 0, 0);
            Gl.glRotatef((float)(Math.Atan2(dx, -dz) * 180 / Math.PI), 0, 1, 0);
            Gl.glTranslatef(-p[0], -p[1], -p[2]);

            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            renderer.RenderModel("", new NSBTA_File(), new int[0], new int[0], new int[0], new int[0], new int[0], new NSBCA_File(), false, -1, 0, 0, 0, 0, 0, new NSBTP_File(), file);
        }
    }
}
